/*
 * One selectable row in the blood panel. A click forwards its BloodID to the owning panel, which
 * handles the highlight, pricing and purchase.
 */
using UnityEngine;

public class BloodCustomizationPanelListItem : MonoBehaviour
{
    public tk2dTextMesh nameText;
    public tk2dTextMesh unlockLevelText;
    public GameObject lockedSprite;
    public GameObject selectedSprite;
    public WeaponCustomizationSprite mainSprite;
    public UIButton clickAreaButton;

    private BloodCustomizationPanel ownerPanel;

    BloodID bloodID;

	public void Initialize(BloodID bloodID, BloodCustomizationPanel ownerPanel)
	{
        GetComponent<tk2dUIItem>().OnClick += ButtonClicked;
		this.bloodID = bloodID;
        this.ownerPanel = ownerPanel;
		// Rows start without a highlight, and the panel highlights the applied one after
		// initializing all rows.
		selectedSprite.SetActive(false);
	}

    public void SetSelected(bool selected)
    {
        selectedSprite.SetActive(selected);
    }

    void ButtonClicked()
    {
        ownerPanel.BloodSelected(bloodID);
    }
}
