using UnityEngine;

/// <summary>
/// Shows the progress of a download and whether the player asked to cancel it. The owner polls
/// cancelPressed and destroys the panel.
/// </summary>
public class LoadingPanelScript : MonoBehaviour
{
	public tk2dUIItem cancelButton;
	public tk2dTextMesh progressText;

	public bool cancelPressed { get; private set; }

	void Start()
	{
		if (cancelButton != null)
		{
			cancelButton.OnClick += CancelButtonHandler;
		}
	}

	/// <summary>
	/// progress runs from 0 to 1 and is shown as a whole percentage.
	/// </summary>
	public void SetProgress(float progress)
	{
		if (progressText != null)
		{
			progressText.text = Mathf.FloorToInt(progress * 100f) + "%";
		}
	}

	private void CancelButtonHandler()
	{
		cancelPressed = true;
	}
}
