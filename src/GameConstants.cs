/*
 * Holds the game's shared settings as members of one static class: server endpoints, the names of
 * server data files, resource folder paths, depth values, layer numbers, colors, level thresholds
 * and counts. The const members are fixed when the code is compiled, while the static fields are
 * set once when the class is first used and can still be reassigned at runtime by any caller. The
 * count fields are worked out from enum member names during that static setup, so they follow the
 * enums without manual edits.
 */
using UnityEngine;

public static class GameConstants
{
    public const string SERVER_API_VERSION = "1.0";
    public const string SERVER_URL = @"https://api.example";
    public const string TCP_SERVER = @"https://socket.example/socket.io/";
    public const string UDP_SERVER = "udp.example";
    public const int UDP_SERVER_PORT = 49200;

    /// <summary>
    /// The array is readonly only as a reference, so callers cannot swap the array but can still
    /// overwrite its entries, which changes them for every other reader.
    /// </summary>
    public static readonly string[] SERVER_INFO_FILES = { "WeaponInfo", "ServerVarsInfo", "StageInfo", "WeaponPartInfo",  
                                            "AssetBundleInfo", "BossInfo", "MapInfo",
                                            "BossCustomizationInfo", "ObjectiveInfo", "LevelInfo",
                                            "FairyInfo", "WeaponCustomizationInfo", "FinisherQTEDesign", "CrownBossRewardInfo"};

    public const string RESOURCE_PATH = @"gamedata/";
    public const string BOSS_INFO_DOC_PATH = @"Documents/";

    /// <summary>
    /// Const concatenation is done by the compiler, giving "Documents/BossCustomizationInfo", so
    /// editing BOSS_INFO_DOC_PATH moves every path built from it; callers in other assemblies keep
    /// the old value until they are rebuilt.
    /// </summary>
    public const string BOSS_CUSTOMIZATION_INFO = BOSS_INFO_DOC_PATH + "BossCustomizationInfo";
    public const string BOSS_CUSTOMIZATION_LAYOUT = BOSS_INFO_DOC_PATH + "BossCustomizationLayout";

    public const string STAGE_INFO = BOSS_INFO_DOC_PATH + "StageInfo";

	public const string WEAPON_CUSTOMIZATION_INFO = BOSS_INFO_DOC_PATH + "WeaponCustomizationInfo";

    public const string OBJECTIVE_INFO = BOSS_INFO_DOC_PATH + "ObjectiveInfo";

    public const string LOCALIZATION_INFO_FILE = BOSS_INFO_DOC_PATH + "LocalizationInfo";

    public const string HUD_PREFABS = @"Prefabs/HUD";

    public const string FONT_PATH = "Font/";
    public const string LWF_TEXTURES_PATH = @"Boss/BossSprites/";
    public const string LWF_BOSS_SHEET = @"LWFSprites/Boss/BossLWF_sheet.png";

    public const string COLLECTION_ICON_PATH = @"Collections/";
    public const string STAGE_COLLECTION_PATH = @"Collections/";
    public const string STAGE_PREFAB_PATH = @"Prefabs/Stages/";
    public const string MAP_PREFAB_PATH = @"Prefabs/Maps/";
    public const string BOSS_PREFAB_PATH = @"Prefabs/Boss/";
    
    public const float objectiveLoopMultiplier = 2f;
    public const float BOSS_DEFAULT_HP = 200.0f;

    public static float BOSS_DEFAULT_EXPRESSION_DUR = 8.0f;

    // Z values for various objects
    public const float BUBBLE_Z = -2.0f;
    public const float BOSS_Z = 0.0f;
    public const float DROPPED_ITEM_Z = 0.0f;
	public static float WOUND_Z = -0.13f;
    public const float ON_CAMERA_Z = -10.0f;
	public const int WEAPON_MAX_LEVEL = 2;
    public const float WEAPON_Z = 0.1f;
    public const float WEAPON_BACK_PS_Z = 1.0f;
    public const float WEAPON_FRONT_Z = -0.5f;
    public const float WEAPON_FRONT_PS_Z = -1.0f;
    public const float COIN_TO_DIAMOND = 0.01f;
    public const float GRAVITY_FORCE = 49.0f;
    public const float HUD_Z = 0.0f;
    public const float PANEL_BASE_Z = -75.0f;
    public static string EZ_TEXT_BOSS_TEXT = @"[#000000]";
    public static Vector3 POS_OFF_SCREEN = new Vector3(1000, 1000, 1000);
    public const float PANEL_DELTA_Z = 1.0f;
    public const float MAP_BASE_Z = -10.0f;
    public const float FRIEND_PANEL_Z = -20.0f;
    public const float CENTER_NOTIFICATION_Z = -80.0f;
    public const int LAYER_DEFAULT = 0;
    public const int LAYER_HUD = 8;
    public const int LAYER_FPS = 16;
    public const int XP_PER_BOSS_KILL = 15;

    // Rendering
    public const float MAIN_CAMERA_SIZE = 5.0f;
    public const float HUD_CAMERA_SIZE = 5.0f;
    // ViewPort minimum aspect ratio should maintain 13:9
    public const float MIN_ASPECT_RATIO = 1.43F;
    /// <summary>
    /// The 4.0f operand forces float division, giving about 1.333; written as 4/3 it would be
    /// integer division and store 1.
    /// </summary>
    public const float IPAD_ASPECT_RATIO = 4.0f/3;

    public static string SNAPSHOT_MUTE_SOUND = "Mute Sound";
    public static string SNAPSHOT_UNMUTE_SOUND = "Normal Sound";
    public static string SNAPSHOT_MUTE_AMBIENT_SOUND = "Mute Ambient";
    public static string SNAPSHOT_UNMUTE_AMBIENT_SOUND = "Normal Ambient";

    public static string TAG_BODY_PART = "BodyPart";
    public static string TAG_WALL = "Wall";
    /// <summary>
    /// Inverting a single shifted bit leaves all 32 bits set except bit 15, so this mask takes in
    /// every layer except layer 15.
    /// </summary>
    public static int MASK_NO_EXPLOSION = ~(1 << 15);
    /// <summary>
    /// GetNames counts names rather than distinct values, so two enum names sharing one value add
    /// two to the count.
    /// </summary>
    public static int BODY_PART_TYPE_COUNT = System.Enum.GetNames(typeof(BodyPartType)).Length;
    public static int WOUND_ID_COUNT = System.Enum.GetNames(typeof(WoundID)).Length;
	public static float GROUND_Y = -0.5f;
    public static float GROUND_Y_IPAD = -0.5f;
    public static float NARRATOR_Z = -31f;

    public static Color COLOR_BROWN = new Color(0.267f, 0.188f, 0.211f, 1f);
    public static Color COLOR_TEAL = new Color(0.223f, 0.533f, 0.6f, 1f);
    /// <summary>
    /// Each channel is divided by 255 to move a 0 to 255 byte value into the 0 to 1 range Unity
    /// colors use, for example 227/255 gives about 0.890.
    /// </summary>
    public static Color NOSE_COLOR_YELLOW = new Color(255f/255.0f, 227f/255.0f, 182f/255.0f, 1.0f);
    public static Color NOSE_COLOR_WHITE = new Color(253f/255.0f, 209f/255.0f, 193f/255.0f, 1.0f);
    public static Color NOSE_COLOR_DARK = new Color(193f/255.0f, 135f/255.0f, 103f/255.0f, 1.0f);
    public static Color NOSE_COLOR_ROBOT = new Color(177f/255.0f, 177f/255.0f, 177f/255.0f, 1.0f);
    public static Color NOSE_COLOR_PURPLE = new Color(159f/255.0f, 79f/255.0f, 157f/255.0f, 1.0f);
    public static Color NOSE_COLOR_PALE = new Color(223f/255.0f, 223f/255.0f, 223f/255.0f, 1.0f);
    public static Color NOSE_COLOR_FRANKENSTEIN = new Color(168f/255.0f, 200f/255.0f, 67f/255.0f, 1.0f);
    public static Color NOSE_COLOR_TAN = new Color(187f/255.0f, 142f/255.0f, 108f/255.0f, 1.0f);

    public static string COLOR_BROWN_HEX = "^C443036ff";
    public static string COLOR_TEAL_HEX = "^C398898ff";
    public static string COLOR_YELLOW_HEX = "^Cf6dd4eff";

    // Core Game Loop Levels.
	public static int LEVEL_UNLOCK_CROWN_BOSS = 10;
    public static int LEVEL_TO_VERIFY_FAV_MENU_USED = 2;
    public static int LEVEL_TO_VERIFY_BIRD_GAME_PLAYED = 8;
    public static int LEVEL_TO_VERIFY_RESET_BUTTON_USED = 6;
    public static int LEVEL_UNLOCK_WORKSHOP = 5; 
    public static int LEVEL_UNLOCK_MAP = 3; 
    public static int LEVEL_UNLOCK_OBJECTIVES = 4; 
    public static int LEVEL_UNLOCK_FAIRY = 3;
    public static int LEVEL_TO_VERIFY_ACCOUNT = 5;
    public static int NUMBER_OF_WEAPONS_TO_VERIFY_FAV_MENU_USED = 3;
    public static int KILLS_FOR_FINISHER = 7;

    /// <summary>
    /// The y value is float division, -5.0f/3.0f, about -1.667.
    /// </summary>
    public static Vector3 IPAD_STAGE_POS = new Vector3(0f, -5.0f / 3.0f, 0f);

    public static int RIP_TEXTURE_COUNT = 3;
    public static int WEAPON_PART_COUNT = System.Enum.GetNames(typeof(WeaponPartID)).Length;
	public static int MAX_DROPPED_DIAMOND_COUNT = 15;
	public static int MAX_DROPPED_HEART_COUNT = 15;
    public static int IAP_TYPE_COUNT = System.Enum.GetNames(typeof(IAPItem)).Length;
    public static float STARTER_PACK_AVAILABLE_HOURS = 24.0f;
    public static float BOSS_HEAL_SPEED_PER_SECOND = 0.75f;
    public static float TILT_THRESHOLD = 0.5f;

    /// <summary>
    /// The single member shares its name with an entry in SERVER_INFO_FILES, so ToString on it
    /// yields that same file name string.
    /// </summary>
    public enum INFO_DOC
    {
        ServerVarsInfo
    }
}
