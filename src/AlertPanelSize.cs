/// <summary>
/// Alert panel prefab size, in the case order of PanelModel.CreateAlertPanel.
/// </summary>
public enum AlertPanelSize
{
	Normal,
	Small,
	Big
}
