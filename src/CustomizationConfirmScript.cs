using UnityEngine;

/// <summary>
/// Yes/no panel shown when the paint panel is left with an unbought paint previewed: Yes leaves the
/// paint panel without it, No stays on it.
/// </summary>
public class CustomizationConfirmScript : AlertPanelScript
{
	protected override void YesButtonHandler()
	{
		base.YesButtonHandler();
		Singleton<HUD>.instance.ForceHideCustomizationPanel();
	}
}
