/*
 * Fills in the localized title, description, speech bubble and retry / return-to-map button texts
 * of the failed boss battle panel whenever the language is applied, fitting each one to a maximum
 * width.
 */
using UnityEngine;

public class BossBattleFailedPanelScript : AlertPanelScript
{
    public tk2dTextMesh speechBubbleText;

    protected override void UpdateLanguage(Language language)
    {
        base.UpdateLanguage(language);

        SetTitle("BOSS_BATTLE_FAILED_TITLE");
        Utils.SizeTextToMaxWidth(title, 6);
        SetDescription("BOSS_BATTLE_FAILED_DESCRIPTION", true);

        // The font is set before the text, so the width fit measures with the right font.
        LocalizationModel.instance.SetFont(speechBubbleText, false);
        speechBubbleText.text = LocalizationModel.instance.GetLocalizedString("NICE_TRY");
        Utils.SizeTextToMaxWidth(speechBubbleText, 2.2f);

        SetYesButtonText(LocalizationModel.instance.GetLocalizedString("RETRY"));
        Utils.SizeTextToMaxWidth(yesButtonText, 4.4f);

        SetNoButtonText(LocalizationModel.instance.GetLocalizedString("RETURN_TO_MAP"));
        Utils.SizeTextToMaxWidth(noButtonText, 3.5f);
    }
}
