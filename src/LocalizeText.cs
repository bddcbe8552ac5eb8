/*
 * Fills a tk2dTextMesh with the localized string for stringID, wrapped in an optional prefix and
 * postfix, and refreshes it whenever GameController reports a language change.
 */
using UnityEngine;
using System;
using System.Text;

public class LocalizeText : MonoBehaviour {
    public tk2dTextMesh targetText;
    public string stringID;
    public string prefix;
    public string postfix;
    
    private void Awake() {
        // Falls back to a text mesh on the same GameObject; if there is none, the language event
        // is not subscribed.
        if (targetText == null) {
            targetText = GetComponent<tk2dTextMesh>();
        }
        if (targetText != null) {
            Singleton<GameController>.instance.LanguageChangedDelegate += UpdateLanguage;
        }
    }
    private void Start() {
        UpdateLanguage(Singleton<LocalizationModel>.instance.currentLanguage);
    }
    private void OnDestroy() {
        if (Singleton<GameController>.instance != null) {
            Singleton<GameController>.instance.LanguageChangedDelegate -= UpdateLanguage;
        }
    }
    
    /// <summary>
    /// For example, prefix "- " and postfix ":" around "Score" give "- Score:"; a null or empty
    /// prefix or postfix is skipped.
    /// </summary>
    private void UpdateLanguage(Language language) {
        StringBuilder stringBuilder = new StringBuilder(Singleton<LocalizationModel>.instance.GetLocalizedString(stringID));
        if (!String.IsNullOrEmpty(prefix)) {
            stringBuilder.Insert(0, prefix);
        }
        if (!String.IsNullOrEmpty(postfix)) {
            stringBuilder.Append(postfix);            
        }
        Singleton<LocalizationModel>.instance.SetFont(targetText);
        targetText.text = stringBuilder.ToString();
    }
}
