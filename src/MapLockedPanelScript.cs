/*
 * Alert panel telling the player that a map is still locked. It shows the map's thumbnail, stage
 * icons and names, and a description comparing required and owned trophies. InitializePanel keeps
 * the MapInfo and sets the sprites, and ignores a null MapInfo, leaving the panel as it was. The
 * UpdateLanguage override fills the texts only once a MapInfo has been stored.
 */
using UnityEngine;

public class MapLockedPanelScript : AlertPanelScript
{

    public tk2dSprite mapThumbnail;
    public tk2dSprite stage1Thumbnail;
    public tk2dSprite stage2Thumbnail;
    public tk2dSprite stage3Thumbnail;
    public tk2dTextMesh mapTitle;
    public tk2dTextMesh mapDescription;
    public tk2dTextMesh stageTitle;
    public tk2dTextMesh stageNames;
    public tk2dTextMesh trophyText;

    public float maxTextHeight = 1.5f;

    /// <summary>
    /// Set only by InitializePanel with a non-null MapInfo; while it is null, UpdateLanguage does
    /// only the base update.
    /// </summary>
    private MapInfo panelMapInfo;

    public void InitializePanel(MapInfo mapInfo)
    {
        if (mapInfo != null)
        {
            panelMapInfo = mapInfo;

            // Same numbering as the download panel: the map number is the id value's last digit
            // with 0 read as 10, and the first stage is (map - 1) * 3 + 1.
            int mapNumber = (int)mapInfo.mapID % 10;
            if (mapNumber == 0)
            {
                mapNumber = 10;
            }

            string mapThumbnailName = "MapSelectorButtonMap" + mapNumber;
            mapThumbnail.SetSprite(mapThumbnailName);

            int stageNumber = (mapNumber - 1) * 3 + 1;

            stage1Thumbnail.SetSprite("StageIconStage" + (stageNumber));
            stage2Thumbnail.SetSprite("StageIconStage" + (++stageNumber));
            stage3Thumbnail.SetSprite("StageIconStage" + (++stageNumber));
        }
    }

    protected override void UpdateLanguage(Language language)
    {
        base.UpdateLanguage(language);

        if (panelMapInfo != null)
        {
            Singleton<LocalizationModel>.instance.SetFont(mapTitle);
            Singleton<LocalizationModel>.instance.SetFont(mapDescription);
            Singleton<LocalizationModel>.instance.SetFont(stageTitle);
            Singleton<LocalizationModel>.instance.SetFont(stageNames);
            Singleton<LocalizationModel>.instance.SetFont(trophyText);

            SetTitle(Singleton<LocalizationModel>.instance.GetLocalizedString("LOCKED"));
            SetYesButtonText(Singleton<LocalizationModel>.instance.GetLocalizedString("PANEL_OKAY"));

            // "[XXX]" in the text becomes the required count, and an "(owned/required)" suffix
            // follows, so with 3 of 5 trophies it ends in " (3/5)". The ^C prefixes are tk2d
            // inline colour codes that give the suffix its own colour.
            string tempString = "^C000000ff" + Utils.ReplaceStringInString(Singleton<LocalizationModel>.instance.GetLocalizedString("LOCKED_MAP_DESCRIPTION"), "[XXX]", panelMapInfo.badgesRequired.ToString());
            tempString = tempString + " ^Cd1410Cff(" + Singleton<PlayerModel>.instance.bossTrophies + "/" + panelMapInfo.badgesRequired.ToString() + ")";

            // check for text overflow
            float descriptionHeight = mapDescription.GetEstimatedMeshBoundsForString(tempString).size.y;
            float descriptionScale = mapDescription.scale.x;
            // The height estimate includes the colour codes. The loop shrinks the text by 0.05
            // until its height fits maxTextHeight or the scale reaches 0.05, starting from the
            // current scale.
            while (descriptionHeight > maxTextHeight && descriptionScale > 0.05f)
            {
                descriptionScale -= 0.05f;
                mapDescription.scale = new Vector3(descriptionScale, descriptionScale, descriptionScale);
                descriptionHeight = mapDescription.GetEstimatedMeshBoundsForString(tempString).size.y;
            }

            mapDescription.text = tempString;

            stageTitle.text = Singleton<LocalizationModel>.instance.GetLocalizedString("STAGES");

            int mapNumber = (int)panelMapInfo.mapID % 10;
            if (mapNumber == 0)
            {
                mapNumber = 10;
            }

            int stageNumber = (mapNumber - 1) * 3 + 1;

            // The title is the first stage's name, and the three stage descriptions follow one per
            // line.
            mapTitle.text = Singleton<LocalizationModel>.instance.GetLocalizedString("Stage" + stageNumber);
            tempString = Singleton<LocalizationModel>.instance.GetLocalizedString("Stage" + stageNumber + "_DESCRIPTION");
            tempString += System.Environment.NewLine;
            tempString += Singleton<LocalizationModel>.instance.GetLocalizedString("Stage" + ++stageNumber + "_DESCRIPTION");
            tempString += System.Environment.NewLine;
            tempString += Singleton<LocalizationModel>.instance.GetLocalizedString("Stage" + ++stageNumber + "_DESCRIPTION");
            stageNames.text = tempString;

            trophyText.text = panelMapInfo.badgesRequired.ToString();
        }
    }

}
