/*
 * Gates entry to the play scene behind a one-time privacy consent flag kept in PlayerPrefs. Awake
 * reads the flag. If consent is recorded, it hides the panel and loads the play scene after a
 * short delay; otherwise it calls ShowPrivacy after two seconds. ShowPrivacy fills the panel's
 * title, description and both button labels by switching on the device system language, then shows
 * the panel. It also wires the continue button to store the flag and load the scene, and the link
 * button to open the privacy URL held by ServerVarsModel. Both delayed calls go through Invoke
 * with the method name as a string, so renaming either method also means updating those strings.
 */
using UnityEngine;
using System;
using IxriDor.iOS;

public class LoadingScene : MonoBehaviour 
{
    /// <summary>
    /// Root of the consent dialog, turned on and off with SetActive to show or hide it as a whole.
    /// ShowPrivacy expects an AlertPanelScript component on it.
    /// </summary>
    public GameObject 			privacyPanelGO;
    /// <summary>
    /// Accept button; its click handler is attached at runtime in ShowPrivacy. The handler records
    /// consent and moves on to the play scene.
    /// </summary>
    public tk2dUIItem 			privacyContinueButton;
    /// <summary>
    /// Button that opens the privacy policy in the system browser; its handler is also attached in
    /// ShowPrivacy.
    /// </summary>
    public tk2dUIItem 			privacyLinkButton;
    /// <summary>
    /// The four labels are overwritten by ShowPrivacy for the system language. noButtonText gets
    /// the read-more label and yesButtonText gets the accept label.
    /// </summary>
    public UnityEngine.UI.Text 	title;
    public UnityEngine.UI.Text 	description;
    public UnityEngine.UI.Text 	yesButtonText;
    public UnityEngine.UI.Text 	noButtonText;
    /// <summary>
    /// PlayerPrefs key, and the value that means consent was given. Any other stored value makes
    /// Awake show the panel again.
    /// </summary>
    private string             PRIVACY_ACCEPTED_KEY = "privacyAccepted";
    private int                PRIVACY_ACCEPTED_VALUE = 1;

    private static System.Action bla;

    private void Awake()
    {
        // Clears the static applicationIsQuitting flag each time this scene wakes. A static field
        // keeps its last value across scene loads, so it is reset explicitly here.
        InstanceController.applicationIsQuitting = false;
        
        // GetInt returns the default 0 when the key has never been written, so a first launch
        // always takes the consent path.
        int privacyValue = PlayerPrefs.GetInt(PRIVACY_ACCEPTED_KEY, 0);
        if (privacyValue == PRIVACY_ACCEPTED_VALUE)
        {
            privacyPanelGO.SetActive(false);
            // Consent already recorded: the scene load is scheduled 0.1 s later by name through
            // Invoke, and the string must match LoadPlayScene exactly.
            Invoke("LoadPlayScene", 0.1f);
        }
        else
        {
            // Consent missing: the dialog is filled and shown two seconds later. The panel's state
            // in the meantime is whatever the scene was saved with.
            Invoke("ShowPrivacy", 2.0f);
        }
    }
    
    // -----------------------------------------------
    // ----------------------------------------
    // ---------- SHOW PRIVACY
    // ----------------------------------------
    // -----------------------------------------------
    private void ShowPrivacy()
    {
        AlertPanelScript privacyALert = privacyPanelGO.GetComponent<AlertPanelScript>();

        // ----------------------------------------
        // TITLE
        // ----------------------------------------
        string title = string.Empty;
        // Each label is picked by a switch on Application.systemLanguage, and any language without
        // a case falls to the English default. The local string title hides the field of the same
        // name and is reused for all four labels.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:                    title = "隱私政策"; break;
            case SystemLanguage.Japanese:                   title = "個人情報保護方針"; break;      
            case SystemLanguage.French:                     title = "Politique de confidentialité"; break;      
            case SystemLanguage.German:                     title = "Datenschutz-Bestimmungen"; break;      
            case SystemLanguage.Swedish:                    title = "Integritetspolicy"; break;      
            case SystemLanguage.Danish:                     title = "Fortrolighedspolitik"; break;      
            case SystemLanguage.Dutch:                      title = "Privacybeleid"; break;        
            case SystemLanguage.Spanish:                    title = "Política de privacidad"; break;        
            case SystemLanguage.Korean:                     title = "개인 정보 정책"; break;        
            case SystemLanguage.Russian:                    title = "политика конфиденциальности"; break;        
            case SystemLanguage.Italian:                    title = "Politica sulla Riservatezza"; break;        
            case SystemLanguage.Turkish:                    title = "Gizlilik Politikası"; break;        
            case SystemLanguage.Norwegian:                  title = "Personvernregler"; break;        
            case SystemLanguage.Portuguese:                 title = "Política de Privacidade"; break;
            default:                                        title = "Privacy Policy";break;
        }

        // The this qualifier is needed because the plain name title now means the local string,
        // which has no text property.
        this.title.text = title;


        // ----------------------------------------
        // Description
        // ----------------------------------------
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:                    title = "我已閱讀並接受Bluefin Studio隱私政策，服務條款和EULA。"; break;
            case SystemLanguage.Japanese:                   title = "私はBluefin Studioのプライバシーポリシー、利用規約、およびEULAを読み、同意します。"; break;      
            case SystemLanguage.French:                     title = "J'ai lu et j'accepte la politique de confidentialité de Bluefin Studio, les conditions d'utilisation et le CLUF."; break;      
            case SystemLanguage.German:                     title = "Ich habe die Datenschutzbestimmungen von Bluefin Studio, die Nutzungsbedingungen und die EULA gelesen und akzeptiere sie."; break;      
            case SystemLanguage.Swedish:                    title = "Jag har läst och accepterar Privacy Policy, användarvillkoren och EULA."; break;      
            case SystemLanguage.Danish:                     title = "Jeg har læst og accepteret Bluefin Studios dataindsamling, fortrolighedspolitik og vilkår for service"; break;      
            case SystemLanguage.Dutch:                      title = "Ik heb het Bluefin Studio Gegevensverzamelbeleid, Privacybeleid en de Servicevoorwaarden gelezen en geaccepteerd"; break;        
            case SystemLanguage.Spanish:                    title = "He leído y acepto la Política de privacidad de Bluefin Studio, los Términos del servicio y el EULA."; break;        
            case SystemLanguage.Korean:                     title = "본인은 Bluefin Studio 개인 정보 취급 방침, 서비스 약관 및 EULA를 읽고 동의합니다."; break;        
            case SystemLanguage.Russian:                    title = "Я прочитал и согласен с Политикой конфиденциальности, Пользовательским соглашением, Условиями обслуживания и Лицензионным соглашением Bluefin Studio."; break;        
            case SystemLanguage.Italian:                    title = "Ho letto e acconsento alle Norme sulla Raccolta Rati di Bluefin Studio, le Norme sulla Privacy e i Termini di Servizio."; break;        
            case SystemLanguage.Turkish:                    title = "Bluefin Studio Gizlilik Politikası'nı, Hizmet Şartlarını ve EULA'yı okudum ve kabul ediyorum."; break;        
            case SystemLanguage.Norwegian:                  title = "Jeg har lest og aksepterer Privacy Policy, vilkårene for bruk og EULA. "; break;        
            case SystemLanguage.Portuguese:                 title = "Li e aceito a Política de Privacidade do Bluefin Studio, os Termos de Serviço e o EULA."; break;
            // The English default is a longer notice about advertising identifiers and analytics
            // tracking, not a translation of the localized consent sentences, so the message
            // content varies by language.
            default:                                        title = "This game utilizes third party advertising and analytics services. These services require the use of an advertising identifier to show you ads. They also track in game behaviour so we can improve the game. For more information please read our privacy policy and be sure you agree to all policies before continuing.";break;
        }

        this.description.text = title;
        
        // ----------------------------------------
        // Read More
        // ----------------------------------------
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:                    title = "閱讀更多"; break;
            case SystemLanguage.Japanese:                   title = "続きを読む"; break;      
            case SystemLanguage.Swedish:                    title = "Läs mer"; break;
            case SystemLanguage.French:                     title = "Lire la suite"; break;      
            case SystemLanguage.German:                     title = "Weiterlesen"; break;      
            case SystemLanguage.Danish:                     title = "Læs mere"; break;      
            case SystemLanguage.Dutch:                      title = "Lees meer"; break;        
            case SystemLanguage.Spanish:                    title = "Lee mas"; break;        
            case SystemLanguage.Korean:                     title = "더 읽기"; break;        
            case SystemLanguage.Russian:                    title = "Прочитать больше"; break;        
            case SystemLanguage.Italian:                    title = "Leggi ancora"; break;        
            case SystemLanguage.Turkish:                    title = "Daha fazla oku"; break;        
            case SystemLanguage.Norwegian:                  title = "Les mer"; break;        
            case SystemLanguage.Portuguese:                 title = "Consulte Mais informação"; break;
            default:                                        title = "Read More";break;
        }

        // The read-more label goes on the no-button text, which pairs with the link button;
        // pressing that button does not decline or record anything.
        this.noButtonText.text = title;

        // ----------------------------------------
        // Accept
        // ----------------------------------------
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:                    title = "接受"; break;
            case SystemLanguage.Japanese:                   title = "同意する"; break;      
            case SystemLanguage.Swedish:                    title = "Acceptera"; break;
            case SystemLanguage.French:                     title = "Acceptez"; break;      
            case SystemLanguage.German:                     title = "Akzeptieren"; break;      
            case SystemLanguage.Danish:                     title = "Accepter"; break;      
            case SystemLanguage.Dutch:                      title = "Accepteren"; break;        
            case SystemLanguage.Spanish:                    title = "Aceptar"; break;        
            case SystemLanguage.Korean:                     title = "동의"; break;        
            case SystemLanguage.Russian:                    title = "принять"; break;        
            case SystemLanguage.Italian:                    title = "Accettare"; break;        
            case SystemLanguage.Turkish:                    title = "Kabul etmek"; break;        
            case SystemLanguage.Norwegian:                  title = "Aksepterer"; break;        
            case SystemLanguage.Portuguese:                 title = "Aceitar"; break;
            default:                                        title = "Accept";break;
        }

        // The accept label goes on the yes-button text, which pairs with the continue button.
        this.yesButtonText.text = title;

        // The panel is activated only after all four labels are set, so the scene's default label
        // text is never shown.
        privacyPanelGO.SetActive(true);

        // The click handler is added with +=; ShowPrivacy runs once per scene load from Awake, so
        // one handler is attached per load.
        privacyContinueButton.OnClick += delegate
        {
            PlayerPrefs.SetInt(PRIVACY_ACCEPTED_KEY, PRIVACY_ACCEPTED_VALUE);
            // Save writes PlayerPrefs to storage now rather than waiting for application quit, so
            // consent survives if the process is killed right after the click.
            PlayerPrefs.Save();
            privacyPanelGO.SetActive(false);
            // Hides the panel first, then loads the play scene 0.4 s later through the same
            // name-based Invoke.
            Invoke("LoadPlayScene", 0.4f);
        };

        privacyLinkButton.OnClick += delegate
        {
            // The link comes from ServerVarsModel.privacyURL. Opening it does not hide the panel,
            // so the player still has to press accept afterwards.
            Application.OpenURL(ServerVarsModel.privacyURL);
        };
    }

    // -----------------------------------------------
    // ----------------------------------------
    // ---------- LOAD SCENE
    // ----------------------------------------
    // -----------------------------------------------
    private void LoadPlayScene()
    {
        // Loads the scene named PlayScene, which must be in the build's scene list for the name
        // lookup to succeed.
        Application.LoadLevel("PlayScene");
    }
}
