using UnityEngine;

/// <summary>
/// Yes/no panel that confirms a customization; the caller sets its texts and button delegates.
/// </summary>
public class CustomizationConfirmScript : AlertPanelScript
{
}
