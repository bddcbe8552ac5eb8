/*
 * Shows an in-app purchase offer for one IAPItem and starts its purchase on tap. Awake subscribes
 * to the price-loaded and language-changed events and wires the button. Start delays Initialize by
 * one second, and Initialize fills in the price, amount and label. SetIAPPrice rewrites the price
 * whenever IAPModel reports prices loaded, and OnDestroy removes both subscriptions.
 */
using UnityEngine;

public class IAPPurchaseButton : MonoBehaviour {

    public IAPItem iapItem;
    public tk2dTextMesh amountText;
    public tk2dTextMesh priceText;
    public tk2dTextMesh diamonds;
    public UIButton button;

    void Awake() {
        IAPModel.iAPLoadedDelegate += SetIAPPrice;
        Singleton<GameController>.instance.LanguageChangedDelegate += UpdateLanguage;
        button.AddInputDelegate(PurchaseButtonPressed);
    }

    void Start() {
        // Invoke calls Initialize by its name after one second, so renaming that method would
        // silently stop it from running.
        Invoke("Initialize",1);
    }

    void Initialize() {
        // Set IAP price
        priceText.text = Singleton<IAPModel>.instance.GetFormattedPrice(iapItem);
        // Set Item amount dependent on IAP budle item
        amountText.text = IAPModel.GetIAPAmount(iapItem).ToString();
        // Set Texts Localization
        UpdateLanguage(Language.English);
    }
    void SetIAPPrice() {
        priceText.text = Singleton<IAPModel>.instance.GetFormattedPrice(iapItem);
    }
    void PurchaseButtonPressed(ref POINTER_INFO ptr) {
        // Only a tap starts a purchase, and the item's ToString() is passed as the third argument.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            // Play Purchase Sound
            AudioController.instance.PlayUISound(SoundEnum.soundPurchase);
            Singleton<IAPModel>.instance.PurchaseIAP(iapItem, PurchaseType.Bank, iapItem.ToString());
        }
    }

    /// <summary>
    /// The language argument is not read; the font and text come from LocalizationModel's current
    /// state, so the Language.English passed by Initialize does not force English.
    /// </summary>
    void UpdateLanguage(Language iLanuage) {
        LocalizationModel lm = Singleton<LocalizationModel>.instance;
        lm.SetFont(diamonds);
        diamonds.text = lm.GetLocalizedString("DIAMONDS");
    }

    /// <summary>
    /// Unity never calls a method named Destroy by itself; OnDestroy calls it.
    /// </summary>
    void Destroy(){
        IAPModel.iAPLoadedDelegate -= SetIAPPrice;
        if (Singleton<GameController>.instance != null){
            Singleton<GameController>.instance.LanguageChangedDelegate -= UpdateLanguage;
        }
    }

    void OnDestroy(){
        Destroy();
    }

}
