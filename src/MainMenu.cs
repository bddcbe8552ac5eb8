/*
 * Lays out the main menu's background, frame and tabs for iPad or other screens, and resizes the
 * frame for the weapon, boss and store panels. Start applies the device layout once. The public
 * Set…PanelLayout methods pick the iPad or the other variant of the serialized scales and fill
 * sizes on each call. Awake subscribes UpdateLanguage to language changes, which relabels and
 * refonts the three tabs.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

    [SerializeField] private    tk2dSprite          bg;
    [SerializeField] private    tk2dSprite          categoryBG;
    [SerializeField] private    tk2dSprite          menuBodyBorder;
    [SerializeField] private    tk2dSlicedSprite    menuBodyFill;
    
    /// <summary>
    /// Weapon and boss variants of scale and size; the categoryBG scales serve both device types,
    /// while the border and fill have separate iPad values below.
    /// </summary>
    [SerializeField] private    Vector3             categoryBGScaleWeapon;
    [SerializeField] private    Vector3             menuBodyBorderScaleWeapon;
    
    [SerializeField] private    Vector3             categoryBGScaleBoss;
    [SerializeField] private    Vector3             menuBodyBorderScaleBoss;
    
    [SerializeField] private    Vector2             menuBodyFillDimensionsWeapon;
    [SerializeField] private    Vector2             menuBodyFillDimensionsBoss;
    
    [SerializeField] private    Vector3             bgPosition;
    [SerializeField] private    Vector3             bgPositionIpad;
    [SerializeField] private    Vector3             bgScale;
    [SerializeField] private    Vector3             bgScaleIpad;
    
    [SerializeField] private    Vector3             menuBodyBorderPosition; 
    [SerializeField] private    Vector3             menuBodyBorderPositionIpad;
    
    [SerializeField] private    Vector3             menuBodyBorderScaleWeaponIpad;
    [SerializeField] private    Vector3             menuBodyBorderScaleBossIpad;
    
    [SerializeField] private    Vector2             menuBodyFillDimensionsWeaponIpad;
    [SerializeField] private    Vector2             menuBodyFillDimensionsBossIpad;

    public tk2dTextMesh         weaponTabText;
    public tk2dTextMesh         storeTabText;
    public tk2dTextMesh         bossTabText;

    /// <summary>
    /// Read-only layout values for scroll lists; the Vector2 viewable areas convert to Vector3 with
    /// z = 0.
    /// </summary>
    public readonly             Vector3 weaponScrollListPosition        = new Vector3(0f, -1.04f, -0.3f);
    public readonly             Vector3 weaponScrollListPositionIpad    = new Vector3(0f, -2.09f, -0.3f);
    public readonly             Vector3 weaponScrollListViewableArea    = new Vector2(7.0f, 7.0f);
    public readonly             Vector3 weaponScrollListViewableAreaIpad= new Vector2(7.0f, 8.88f);
    public readonly             Vector3 bossesScrollListPosition        = new Vector3(0f, -1.30f, -0.3f);
    public readonly             Vector3 bossesScrollListPositionIpad    = new Vector3(0f, -2.09f, -0.3f);

    public void Awake() {

        Singleton<GameController>.instance.LanguageChangedDelegate += UpdateLanguage;

    }

    private void Start() {
        SetIpadLayout();
    }

    private void SetIpadLayout() {
        
        // The iPad branch also moves the tabs and rescales their sprites; the other branch sets
        // only the background and border, leaving the tabs as placed in the scene.
        if (GameModel.IsIPad()) {

            bg.transform.localPosition = bgPositionIpad;
            bg.scale = bgScaleIpad;

            menuBodyBorder.transform.localPosition = menuBodyBorderPositionIpad;

            // Expects a child path Top/Tabs under this object; Transform.Find returns null if it
            // is missing.
            Transform tabsTransform = transform.Find("Top/Tabs");
            Vector3 pos;

            tk2dUIToggleControl[] tabs = tabsTransform.GetComponentsInChildren<tk2dUIToggleControl>();

            // Every toggle tab under Tabs gets local y = 0.67 and keeps its x and z.
            foreach(tk2dUIToggleControl tab in tabs) {
                pos = tab.transform.localPosition;
                pos.y = 0.67f;
                tab.transform.localPosition = pos;
            }

            // Passing true includes inactive sprites, so tab states hidden now are scaled too;
            // they take the same iPad scale as the background.
            tk2dSprite[] sprites = tabsTransform.GetComponentsInChildren<tk2dSprite>(true);            

            foreach(tk2dSprite sprite in sprites) {
                sprite.scale = bgScaleIpad;
            }

        }
        else {

            bg.transform.localPosition = bgPosition;
            bg.scale = bgScale;

            menuBodyBorder.transform.localPosition = menuBodyBorderPosition;

        }

    }


    public void SetWeaponPanelLayout() {

        if (GameModel.IsIPad()) {

            // Same category background scale as the other branch; only the border and fill differ
            // on iPad.
            categoryBG.scale = categoryBGScaleWeapon;            
            menuBodyBorder.scale = menuBodyBorderScaleWeaponIpad;
            menuBodyFill.dimensions = menuBodyFillDimensionsWeaponIpad;
            
        }
        else {

            categoryBG.scale = categoryBGScaleWeapon;
            menuBodyBorder.scale = menuBodyBorderScaleWeapon;
            menuBodyFill.dimensions = menuBodyFillDimensionsWeapon; 
            
        }

    }

    public void SetBossPanelLayout() {

        if (GameModel.IsIPad()) {

            // The boss scale for the category background is the same on both devices.
            categoryBG.scale = categoryBGScaleBoss;
            menuBodyBorder.scale = menuBodyBorderScaleBossIpad;
            menuBodyFill.dimensions = menuBodyFillDimensionsBossIpad;
            
        }
        else {

            categoryBG.scale = categoryBGScaleBoss;
            menuBodyBorder.scale = menuBodyBorderScaleBoss;
            menuBodyFill.dimensions = menuBodyFillDimensionsBoss;
            
        }

    }

    /// <summary>
    /// The store panel uses the weapon panel's frame sizes.
    /// </summary>
    public void SetStorePanelLayout() {

        SetWeaponPanelLayout();

    }

    #region Language
    /// <summary>
    /// Sets the font and text for all three tabs; the language argument is not read, and
    /// LocalizationModel's current state is used instead.
    /// </summary>
    private void UpdateLanguage(Language language) {
        LocalizationModel lm = Singleton<LocalizationModel>.instance;

        lm.SetFont(weaponTabText);
        weaponTabText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("WEAPON_TAB");
        lm.SetFont(bossTabText);
        bossTabText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("BOSS_TAB");
        lm.SetFont(storeTabText);
        storeTabText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("STORE_TAB");
    }
    #endregion
}
