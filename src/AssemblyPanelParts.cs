/*
 * Shows one required weapon part in the assembly panel: its icon, required count, owned count and
 * an OK or missing badge. Initialize reads the owned count once from WeaponModel. The parent panel
 * reads EnoughPart and MissingCount to choose between assemble and get-it-now.
 */
using UnityEngine;

public class AssemblyPanelParts : MonoBehaviour
{
    public WeaponPartID weaponPartID { get; private set; }

    public tk2dSprite partIcon;
    public tk2dTextMesh requiredCountText;
    public GameObject okBadge;
    public GameObject noBadge;
    public tk2dTextMesh ownedCountText;
    public int RequiredCount { get; private set; }
    public int OwnedCount { get; private set; }
    public bool EnoughPart
    {
        get
        {
            return OwnedCount >= RequiredCount;
        }
    }
    public int MissingCount
    {
        get
        {
            // Clamped at zero: required 3 and owned 1 gives 2, while required 3 and owned 5 gives
            // 0, not -2.
            return Mathf.Max(RequiredCount - OwnedCount, 0);
        }
    }
    public void Initialize(WeaponPart weaponPart)
    {
        // Subscribes once per row; the handler is removed again in OnDestroy.
        Singleton<GameController>.instance.LanguageChangedDelegate -= UpdateLanguage;
        Singleton<GameController>.instance.LanguageChangedDelegate += UpdateLanguage;
        weaponPartID = weaponPart.weaponPartID;
        partIcon.SetSprite("weaponPart" + weaponPart.weaponPartID);
        RequiredCount = weaponPart.weaponPartCount;
        OwnedCount = Singleton<WeaponModel>.instance.GetWeaponPartCount(weaponPart.weaponPartID);

        requiredCountText.text = RequiredCount.ToString();

        UpdateLanguage(Language.English);

        okBadge.SetActive(EnoughPart);
        noBadge.SetActive(!EnoughPart);
    }
    
    private void UpdateLanguage(Language iLanguage)
    {
        var localizationModel = Singleton<LocalizationModel>.instance;
        localizationModel.SetFont(ownedCountText, false);
        // Rebuilt on each language change from the OwnedCount cached at Initialize.
        ownedCountText.text = localizationModel.GetLocalizedString("OWNED") + " " + OwnedCount;
    }

    private void OnDestroy()
    {
        // Skips unsubscribing when no GameController instance exists.
        if (Singleton<GameController>.instance != null)
        {
            Singleton<GameController>.instance.LanguageChangedDelegate -= UpdateLanguage;
        }
    }
}
