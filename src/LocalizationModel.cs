/*
 * Keeps every localized string and font asset for the game in one singleton. Awake parses the
 * Localization info doc into a map from trimmed string ID to a per-language table. Lookups return
 * the current language's entry, or the ID itself when the ID is absent. SetLanguage updates
 * currentLanguage and notifies GameController's LanguageChangedDelegate. SetFont and
 * SetFontSpecial_FightText swap a tk2dTextMesh's font to match, rescaling its wrap width when it
 * moves into or out of the Chinese font. Fonts load lazily from Resources and are cached; in test
 * mode the backquote key cycles languages and missing-character logging turns on one second after
 * Start.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class LocalizationModel : Singleton<LocalizationModel>
{
    /// <summary>
    /// Each member name becomes part of the Resources path Font/Font{name}data in GetFontData, so
    /// renaming a member changes which asset it loads.
    /// </summary>
    public enum GHFont
    {
        RobotoWhite,
        CooperGoldCoin,
        CooperBlueDiamond,
        BlueDiamond,
        FightOutline,
        Chinese,
        Japanese,
        Korean,
    }

    /// <summary>
    /// The language used for lookups and font choice. It is set by SetLanguage or by the test-mode
    /// hotkey.
    /// </summary>
    public Language currentLanguage;
    private bool    isDoneWaitingToChangeLanguage = true;
    private bool    isPrevFontChinese;
    private bool    isPrevFontAsian;
    private float   testLanguageTimer;
    private bool    needToShowMissingCharError;

    private Vector3     POS_OFFSET_ASIAN   = new Vector3(0, -0.1f, 0);
    private float       SIZE_OFFSET_ASIAN  = 0.85f;
    /// <summary>
    /// Delay in seconds that WaitAndDoneChangingLanguage waits before recomputing the Asian-font
    /// flags.
    /// </summary>
    private float       WAIT_TO_SET_IS_ASIAN = 1.5f;
    
    /// <summary>
    /// Cache filled by GetFontData, holding one entry per GHFont after its first request.
    /// </summary>
    private Dictionary<GHFont, tk2dFontData>                    fontDataDict   = new Dictionary<GHFont, tk2dFontData>();
    /// <summary>
    /// Maps a trimmed string ID to its text per language, preallocated for 2000 IDs. Each inner
    /// table holds the 15 languages read during parsing.
    /// </summary>
    private Dictionary<string, Dictionary<Language, string>>    localizations  = new Dictionary<string, Dictionary<Language, string>>(2000);

    #region LOADING
    // -----------------------------------------------
    // ----------------------------------------
    // ---------- AWAKE START UPDATE
    // ----------------------------------------
    // -----------------------------------------------
    private void Awake()
    {
        // The table is fully built by the end of Awake, so scripts in the scene can look up
        // strings from their Start onward.
        base.Awake();
        ParseLocalizationInfoDoc();
    }

    private void Start()
    {
        // Missing-font logging is enabled only in test mode, one second after Start; until then
        // ShowMissingCharError stays silent.
        if (GameModel.isTestMode)
            StartCoroutine(EnableNeedToShowMissingCharError());
    }

    private void Update()
    {
        if (GameModel.isTestMode)
        {
            if (Input.GetKeyDown("`"))
            {
                // Steps through the enum by integer cast and wraps at 14: for example 14 + 1 = 15,
                // which is above 14, so it becomes 0. This relies on Language values running
                // without gaps from 0 to 14.
                int language = (int)currentLanguage;
                language ++;
                if (language > 14)
                    language = 0;

                currentLanguage = (Language)language;
                
                SetLanguage(currentLanguage);
                // Shows the active language name on the HUD while testing.
                Singleton<HUD>.instance.languageText.text = "TestMode: " + currentLanguage.ToString();
            }
        }
    }

    private IEnumerator EnableNeedToShowMissingCharError()
    {
        yield return new WaitForSeconds(1);
        if (GameModel.isTestMode)
            needToShowMissingCharError = true;
    }

    // -----------------------------------------------
    // ----------------------------------------
    // ---------- PARSE DOC
    // ----------------------------------------
    // -----------------------------------------------
    private void ParseLocalizationInfoDoc()
    {
        InfoDoc infoDoc = InfoDocs.GetInfoDoc("Localization");
        foreach (InfoDocRow row in infoDoc)
        {
            string key;
            // A row without a readable STRING_ID is logged and skipped, and the remaining rows are
            // still parsed.
            if (!row.TryGetCell("STRING_ID", out key))
            {
                Debug.LogError("STRING_ID parsing failed at " + row.GetCell<string>("STRING_ID"));
                continue;
            }

            // Keys are trimmed here but lookup IDs are not, so an ID passed with surrounding
            // spaces misses and comes back unchanged.
            key = key.Trim();

            Dictionary<Language, string> localization = new Dictionary<Language,string>(16);
            // Trim is called directly on each cell, so a null cell would throw and stop parsing of
            // all remaining rows.
            localization.Add(Language.English, row.GetCell<string>("English").Trim());
            localization.Add(Language.ChineseTrad, row.GetCell<string>("ChineseTrad").Trim());
            localization.Add(Language.ChineseSimp, row.GetCell<string>("ChineseSimp").Trim());
            localization.Add(Language.Japanese, row.GetCell<string>("Japanese").Trim());
            localization.Add(Language.Korean, row.GetCell<string>("Korean").Trim());


            // Europe Languages
            localization.Add(Language.Danish, row.GetCell<string>("Danish").Trim());
            localization.Add(Language.Dutch, row.GetCell<string>("Dutch").Trim());
            localization.Add(Language.French, row.GetCell<string>("French").Trim());
            localization.Add(Language.German, row.GetCell<string>("German").Trim());
            localization.Add(Language.Italian, row.GetCell<string>("Italian").Trim());
            localization.Add(Language.Norwegian, row.GetCell<string>("Norwegian").Trim());
            localization.Add(Language.Russian, row.GetCell<string>("Russian").Trim());
            localization.Add(Language.Spanish, row.GetCell<string>("Spanish").Trim());
            localization.Add(Language.Swedish, row.GetCell<string>("Swedish").Trim());
            localization.Add(Language.Turkish, row.GetCell<string>("Turkish").Trim());

            // The first row for a key wins; later duplicates are dropped and are logged only in
            // test mode.
            if (localizations.ContainsKey(key)) {
                if (GameModel.isTestMode)
                    Debug.LogError("Duplicated Localization Key:" + key);
            }
            else {
                localizations.Add(key, localization);
            }
        }
    }
    #endregion
    
    // -----------------------------------------------
    // ----------------------------------------
    // ---------- GET FONT DATA
    // ----------------------------------------
    // -----------------------------------------------
    public tk2dFontData GetFontData(GHFont iGHFont)
    {
        // Loads on the first request and serves from the cache afterwards; for example,
        // GHFont.Chinese loads Font/FontChinesedata.
        if (!fontDataDict.ContainsKey(iGHFont))
        {
            GameObject fontGO = Resources.Load("Font/Font" + iGHFont.ToString() + "data") as GameObject;
            // If the prefab is missing, the as-cast yields null and the GetComponent call throws.
            fontDataDict[iGHFont] = fontGO.GetComponent<tk2dFontData>();
        }
        return fontDataDict[iGHFont];
    }

    // -----------------------------------------------
    // ----------------------------------------
    // ---------- CHANGE LANGUAGE
    // ----------------------------------------
    // -----------------------------------------------
    public void SetLanguage(Language iLanguage)
    {
        // Assigned before the delegate fires, so subscribers already see the new language in
        // currentLanguage and in lookups.
        currentLanguage = iLanguage;

        // The delegate is null when nothing has subscribed, hence the check before invoking it.
        if (Singleton<GameController>.instance.LanguageChangedDelegate != null)
            Singleton<GameController>.instance.LanguageChangedDelegate(currentLanguage);

        SetIsPrevFontAsian(currentLanguage);
    }
    /// <summary>
    /// Waits WAIT_TO_SET_IS_ASIAN seconds, then recomputes the font flags and marks the language
    /// change as finished.
    /// </summary>
    private IEnumerator WaitAndDoneChangingLanguage()
    {
        yield return new WaitForSeconds(WAIT_TO_SET_IS_ASIAN);
        SetIsPrevFontAsian(currentLanguage);
        isDoneWaitingToChangeLanguage = true;
    }
    private void SetIsPrevFontAsian(Language iLanguage)
    {
        // Both Chinese variants, Japanese and Korean count as Asian; only the two Chinese variants
        // set isPrevFontChinese.
        if (iLanguage == Language.ChineseSimp || iLanguage == Language.ChineseTrad || iLanguage == Language.Japanese || iLanguage == Language.Korean)
        {
            isPrevFontAsian = true;
        }
        else
            isPrevFontAsian = false;

        isPrevFontChinese = iLanguage == Language.ChineseSimp || iLanguage == Language.ChineseTrad ? true : false;
    }

    // -----------------------------------------------
    // ----------------------------------------
    // ---------- GET LOCALIZED STRING
    // ----------------------------------------
    // -----------------------------------------------
    public string GetLocalizedString(string iStringID)
    {
        // A known ID returns the current language's text, or empty for a null entry. An unknown ID
        // returns the ID itself, so a missing key shows on screen as its key name.
        if (localizations.ContainsKey(iStringID))
        {
            // The inner lookup throws KeyNotFoundException if currentLanguage is not one of the 15
            // languages added during parsing.
            string toReturn = localizations[iStringID][currentLanguage];
            if (toReturn == null)
                toReturn = string.Empty;
            return toReturn;
        }

        return iStringID;
    }

    // -----------------------------------------------
    // ----------------------------------------
    // ---------- GET LOCALIZED STRING OF PARTICULAR LANGUAGE
    // ----------------------------------------
    // -----------------------------------------------
    public string GetLocalizedString(string iStringID, Language iLanguage)
    {
        // Same rules as the one-argument overload, but for a language given by the caller instead
        // of currentLanguage.
        if (localizations.ContainsKey(iStringID))
        {
            string toReturn = localizations[iStringID][iLanguage];
            if (toReturn == null)
                toReturn = string.Empty;
            return toReturn;
        }

        return iStringID;
    }

    // -----------------------------------------------
    // ----------------------------------------
    // ---------- DOES THE LOCALIZED STRING EXIST
    // ----------------------------------------
    // -----------------------------------------------
    public bool LocalizedStringExist(string iStringID)
    {
        // Checks presence only; an ID with an empty translation still counts as existing.
        return localizations.ContainsKey(iStringID);
    }

    // -----------------------------------------------
    // ----------------------------------------
    // ---------- SET FONT
    // ----------------------------------------
    // -----------------------------------------------
    public void SetFont(tk2dTextMesh iText, bool forceEnglish = false)
    {
        if(iText == null)
            return;

        bool wordwrapChanged = false;
        // Whether the mesh already uses the Chinese font decides if the wrap width must change.
        // This local hides the field of the same name.
        bool isPrevFontChinese = iText.font == GetFontData(GHFont.Chinese);
        tk2dFontData toSetFontData = null;

        // forceEnglish skips every Asian branch and falls through to RobotoWhite, while the
        // wrap-width rule below still goes by the language.
        Language toSetLanguage = currentLanguage;

        if (toSetLanguage == Language.Korean && !forceEnglish)
        {
            toSetFontData = GetFontData(GHFont.Korean);
            if (isPrevFontChinese)
                wordwrapChanged = true;
        }
        else if (toSetLanguage == Language.Japanese && !forceEnglish)
        {
            toSetFontData = GetFontData(GHFont.Japanese);
            if (isPrevFontChinese)
                wordwrapChanged = true;
        }
        else if ((toSetLanguage == Language.ChineseSimp || toSetLanguage == Language.ChineseTrad) && !forceEnglish)
        {
            toSetFontData = GetFontData(GHFont.Chinese);
            if (!isPrevFontChinese)
                wordwrapChanged = true;
        }
        else
        {
            toSetFontData = GetFontData(GHFont.RobotoWhite);
            if (isPrevFontChinese)
                wordwrapChanged = true;
        }


        // The wrap width is multiplied by 0.7 when the mesh switches to the Chinese font and
        // divided by 0.7 when it leaves it. For example, about 300 becomes about 210 and back
        // again; each result is truncated to int.
        if (toSetLanguage == Language.ChineseSimp || toSetLanguage == Language.ChineseTrad)
        {
            if (wordwrapChanged)
                iText.wordWrapWidth = (int)(iText.wordWrapWidth * 0.7f);
        }
        else
        {
            if (wordwrapChanged)
                iText.wordWrapWidth = (int)(iText.wordWrapWidth / 0.7f);
        }

        if (toSetFontData != null)
            iText.font = toSetFontData;
    }

    /// <summary>
    /// Same font selection and wrap-width rules as SetFont. The only difference is the non-Asian
    /// fallback, which uses FightOutline instead of RobotoWhite.
    /// </summary>
    public void SetFontSpecial_FightText(tk2dTextMesh iText, bool forceEnglish = false)
    {
        if(iText == null)
            return;

        bool wordwrapChanged = false;
        bool isPrevFontChinese = iText.font == GetFontData(GHFont.Chinese);
        tk2dFontData toSetFontData = null;

        Language toSetLanguage = currentLanguage;

        if (toSetLanguage == Language.Korean && !forceEnglish)
        {
            toSetFontData = GetFontData(GHFont.Korean);
            if (isPrevFontChinese)
                wordwrapChanged = true;
        }
        else if (toSetLanguage == Language.Japanese && !forceEnglish)
        {
            toSetFontData = GetFontData(GHFont.Japanese);
            if (isPrevFontChinese)
                wordwrapChanged = true;
        }
        else if ((toSetLanguage == Language.ChineseSimp || toSetLanguage == Language.ChineseTrad) && !forceEnglish)
        {
            toSetFontData = GetFontData(GHFont.Chinese);
            if (!isPrevFontChinese)
                wordwrapChanged = true;
        }
        else
        {
            toSetFontData = GetFontData(GHFont.FightOutline);
            if (isPrevFontChinese)
                wordwrapChanged = true;
        }


        if (toSetLanguage == Language.ChineseSimp || toSetLanguage == Language.ChineseTrad)
        {
            if (wordwrapChanged)
                iText.wordWrapWidth = (int)(iText.wordWrapWidth * 0.7f);
        }
        else
        {
            if (wordwrapChanged)
                iText.wordWrapWidth = (int)(iText.wordWrapWidth / 0.7f);
        }

        if (toSetFontData != null)
            iText.font = toSetFontData;
    }

    // -----------------------------------------------
    // ----------------------------------------
    // ---------- OTHER PUBLICS
    // ----------------------------------------
    // -----------------------------------------------
    public Language GetDefaultLanguage()
    {
        // Maps the device language to a game language, with English for anything unlisted;
        // SystemLanguage.Chinese maps to traditional Chinese. It also resets isPrevFontAsian to
        // false as a side effect.
        SystemLanguage sysLang = Application.systemLanguage;
        Language toReturn = Language.English;
        isPrevFontAsian = false;


        if (sysLang == SystemLanguage.Chinese) {
            toReturn = Language.ChineseTrad;
        }
        else if (sysLang == SystemLanguage.Japanese) {
            toReturn = Language.Japanese;
        }
        else if (sysLang == SystemLanguage.Swedish) {
            toReturn = Language.Swedish;
        }
        else if (sysLang == SystemLanguage.French) {
            toReturn = Language.French;
        }
        else if (sysLang == SystemLanguage.German) {
            toReturn = Language.German;
        }
        else if (sysLang == SystemLanguage.Spanish) {
            toReturn = Language.Spanish;
        }
        else if (sysLang == SystemLanguage.Korean) {
            toReturn = Language.Korean;
        }
        else if (sysLang == SystemLanguage.Russian) {
            toReturn = Language.Russian;
        }
        else if (sysLang == SystemLanguage.Italian) {
            toReturn = Language.Italian;
        }
        else if (sysLang == SystemLanguage.Danish) {
            toReturn = Language.Danish;
        }
        else if (sysLang == SystemLanguage.Dutch) {
            toReturn = Language.Dutch;
        }
        else if (sysLang == SystemLanguage.Turkish) {
            toReturn = Language.Turkish;
        }
        else if (sysLang == SystemLanguage.Norwegian) {
            toReturn = Language.Norwegian;
        }

        return toReturn;
    }

    // -----------------------------------------------
    // ----------------------------------------
    // ---------- PRIVATES
    // ----------------------------------------
    // -----------------------------------------------
    private Color GetColor(GHFont iGHFont)
    {
        Color toReturn = Color.white;

        if (iGHFont == GHFont.RobotoWhite)
            toReturn = Color.white;

        return toReturn;
    }

    public void ShowMissingCharError(string iString)
    {
        // Logs only after the test-mode coroutine has set the flag; otherwise the call does
        // nothing.
        if (needToShowMissingCharError)
        {
            Debug.LogError("Missing fonts for:" + iString);
        }
    }
}
