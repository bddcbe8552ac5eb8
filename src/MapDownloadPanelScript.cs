/*
 * Alert panel offering to download a map. It shows the map's thumbnail, its three stage icons and
 * names, a description scaled to fit, and the trophies the map needs. InitializePanel stores the
 * map and sets the sprites. The UpdateLanguage override then fills the texts from the stored map,
 * so InitializePanel must come first.
 */
using UnityEngine;

public class MapDownloadPanelScript : AlertPanelScript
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
    public GameObject trophyCheck;

    public float maxTextHeight = 2.2f;

    private MapID mapID;



    public void InitializePanel(MapID mapID)
    {
        this.mapID = mapID;

        // The map number is the last digit of the id's value, with 0 read as 10, so values 12 and
        // 20 give maps 2 and 10.
        int mapNumber = (int)mapID % 10;
        if (mapNumber == 0)
        {
            mapNumber = 10;
        }

        string mapThumbnailName = "MapSelectorButtonMap" + mapNumber;
        mapThumbnail.SetSprite(mapThumbnailName);

        // Each map holds three stages: map 2 starts at stage 4 and shows stages 4, 5 and 6, while
        // map 10 shows 28, 29 and 30.
        int stageNumber = (mapNumber - 1) * 3 + 1;

        stage1Thumbnail.SetSprite("StageIconStage" + (stageNumber));
        stage2Thumbnail.SetSprite("StageIconStage" + (++stageNumber));
        stage3Thumbnail.SetSprite("StageIconStage" + (++stageNumber));
    }

    protected override void UpdateLanguage(Language language)
    {
        base.UpdateLanguage(language);

        Singleton<LocalizationModel>.instance.SetFont(mapTitle);
        Singleton<LocalizationModel>.instance.SetFont(mapDescription);
        Singleton<LocalizationModel>.instance.SetFont(stageTitle);
        Singleton<LocalizationModel>.instance.SetFont(stageNames);
        Singleton<LocalizationModel>.instance.SetFont(trophyText);

        SetTitle("DOWNLOAD_MAP");
        SetYesButtonText("DOWNLOAD");

        string tempString = Singleton<LocalizationModel>.instance.GetLocalizedString("DOWNLOAD_MAP_DESCRIPTION");

        // check for text overflow
        float descriptionHeight = mapDescription.GetEstimatedMeshBoundsForString(tempString).size.y;
        float descriptionScale = mapDescription.scale.x;
        // Shrinks the text in steps of 0.05 until its estimated height fits maxTextHeight or the
        // scale reaches 0.05. It starts from the current scale, so a shrink from an earlier call
        // carries into the next one.
        while (descriptionHeight > maxTextHeight && descriptionScale > 0.05f)
        {
            descriptionScale -= 0.05f;
            mapDescription.scale = new Vector3(descriptionScale, descriptionScale, descriptionScale);
            descriptionHeight = mapDescription.GetEstimatedMeshBoundsForString(tempString).size.y;
        }

        mapDescription.text = tempString;

        stageTitle.text = Singleton<LocalizationModel>.instance.GetLocalizedString("STAGES");

        int mapNumber = (int)mapID % 10;
        if (mapNumber == 0)
        {
            mapNumber = 10;
        }

        int stageNumber = (mapNumber - 1) * 3 + 1;

        // The map title reuses the first stage's name, and stageNames lists the three stage
        // descriptions, one per line.
        mapTitle.text = Singleton<LocalizationModel>.instance.GetLocalizedString("Stage" + stageNumber);
        tempString = Singleton<LocalizationModel>.instance.GetLocalizedString("Stage" + stageNumber + "_DESCRIPTION");
        tempString += System.Environment.NewLine;
        tempString += Singleton<LocalizationModel>.instance.GetLocalizedString("Stage" + ++stageNumber + "_DESCRIPTION");
        tempString += System.Environment.NewLine;
        tempString += Singleton<LocalizationModel>.instance.GetLocalizedString("Stage" + ++stageNumber + "_DESCRIPTION");
        stageNames.text = tempString;

        MapInfo mapInfo = Singleton<MapModel>.instance.GetMapInfo(mapID);

        // If there is no MapInfo for this map, the trophy text keeps its previous value.
        if (mapInfo != null)
        {
            this.trophyText.text = mapInfo.badgesRequired.ToString();
        }
    }

}
