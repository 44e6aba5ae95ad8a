/*
 * Holds shared game-wide values: map cell size, terrain land values and colours, relation colours
 * for nation popups, land-type groups, save and content paths, workshop labels, and the table of
 * which save versions each game version can load.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Constants
{
    public static readonly float MAP_CELL_SIZE = 0.05f;

    public static readonly Color UI_TRANSPARENT_BLACK_1 = new Color(0, 0, 0, 0.2f);
    public static readonly Color UI_TRANSPARENT_BLACK_2 = new Color(0, 0, 0, 0.8f);

    //Game mechanics
    public static readonly int DEFAULT_ALLIANCE_SIZE = 1;
    public static readonly float GAMETIME_MULTIPLIER = 3;

    public static readonly string FULL_VERSION_PRODUCT_ID = "com.melnevex.prod.territorial.play.full_version";

    //Strings
    public static readonly string PATH_CHARS = "!-_.*'()";
    public static readonly string NUMBER_CHARS = "0123456789";

    //Workshop
    public static readonly int MIN_LAND_COUNT_IN_MAP = 50;

    /// <summary>
    /// Built during static initialisation from MIN_LAND_COUNT_IN_MAP, which must stay declared
    /// above it. 50 * 1.1 truncates to 55, giving +55; declared below, the count would still read 0
    /// here.
    /// </summary>
    public static readonly string WORKSHOPITEM_SIZE_TEXT = "Map size: +" + ((int)(Constants.MIN_LAND_COUNT_IN_MAP * 1.1f)).ToString() + " land cells";
    public static readonly string WORKSHOPITEM_SCENARIO_TEXT = "Scenario";

    //Paths

    public static readonly string SAVE_PATH = "/game/json/save/saved";
    public static readonly string SCENARIO_PATH = "/game/json/scenario/start";
    public static readonly string MAP_PATH = "/./map/data";
    /// <summary>
    /// Two delivery paths: the current one, and an older layout without the leading folder.
    /// </summary>
    public static readonly string WORKSHOP_DELIVERY_PATH = "Territorial/_workshop/delivery/";
    public static readonly string WORKSHOP_DELIVERY_PATH_OLD = "_workshop/delivery/";

    //Colors
    public static readonly int BASE_LAND_VALUE = 1000;
    public static readonly int HILL_LAND_VALUE = 1500;
    public static readonly int DESERT_LAND_VALUE = 500;

    public static readonly Color MAP_LAND_COLOR = new Color(150f / 255f, 130f / 255f, 110f / 255f);
    public static readonly Color MAP_WATER_COLOR = new Color(178f / 255f, 215f / 255f, 233f / 255f); //deep water
    public static readonly Color MAP_WATER_COLOR_2 = new Color(108f / 255f, 163f / 255f, 201f / 255f);//shallow water

    /// <summary>
    /// CityLogic also uses this colour for every corner of the gold text gradient.
    /// </summary>
    public static readonly Color GOLD_TEXT_COLOR = new Color(255f/255f, 222f / 255f, 96f / 255f);

    /// <summary>
    /// Bottom bar options (1 on, 0 off) used while PlayerPrefs has no saved value, keyed by field name.
    /// </summary>
    public static readonly Dictionary<string, int> DEFAULT_TOGGLE_VALUES = new Dictionary<string, int>
    {
        { "do_diploView", 0 }, { "do_crossings", 0 }, { "do_terrain", 0 }, { "do_names", 1 }, { "do_cityNames", 1 },
        { "do_icons", 1 }, { "do_gold", 1 }, { "do_spritePopups", 1 }, { "do_hideBottomRow", 0 },
        { "pu_wars", 1 }, { "pu_alliances", 1 }, { "pu_puppets", 1 }, { "pu_cities", 1 }, { "pu_revolts", 1 },
        { "pu_defeats", 1 }, { "pu_donations", 1 },
    };

    public static readonly float COLOR_THRESHOLD = 0.3f;

    public static readonly Color WATER_COLOR = Color.blue;
    public static readonly Color LAND_COLOR = new Color(0.2f, 0.6f, 0.3f);
    /// <summary>
    /// Multiplying by 2.0 scales all channels, giving a green of 200/255.
    /// </summary>
    public static readonly Color HILL_COLOR = new Color(0, 100f / 255f, 0) * 2.0f;
    public static readonly Color DESERT_COLOR = new Color(255f / 255f, 218f / 255f, 128f / 255f);
    public static readonly Color MOUNTAIN_COLOR = new Color(139f / 255f, 69f / 255f, 19f / 255f);
    public static readonly Color CROSSING_COLOR = new Color(128.0f / 255.0f, 128.0f / 255.0f, 128.0f / 255.0f);

    //Colors for Nation pops
    public static readonly Color HOME_C = new Color(0.8f, 0.8f, 0.8f);
    public static readonly Color HOME_B = new Color(0.8f, 0.8f, 0.8f);

    /// <summary>
    /// Home and neutral share a light grey, ally is green, and enemy and revolt share red.
    /// </summary>
    public static readonly Color ALLY_C = new Color(0, 238f / 255f, 0);
    public static readonly Color ALLY_B = new Color(0, 238f / 255f, 0);

    public static readonly Color FRIEND_C = new Color(0, 90f / 255f, 156f / 255f);
    public static readonly Color FRIEND_B = new Color(0, 90f / 255f, 156f / 255f);

    public static readonly Color ENEMY_C = new Color(238f / 255f, 0, 0);
    public static readonly Color ENEMY_B = new Color(238f / 255f, 0, 0);

    public static readonly Color NEUTRAL_C = new Color(0.8f, 0.8f, 0.8f);
    public static readonly Color NEUTRAL_B = new Color(0.8f, 0.8f, 0.8f);

    public static readonly Color REVOLT_C = new Color(238f / 255f, 0, 0);
    public static readonly Color REVOLT_B = new Color(238f / 255f, 0, 0);

    public static readonly Color ORIGIN_C = new Color(251f / 255f, 165f / 255f, 40f / 255f);
    public static readonly Color ORIGIN_B = new Color(251f / 255f, 165f / 255f, 40f / 255f);

    public static readonly Color LIEGE_C = new Color(136f / 255f, 135f / 255f, 214f / 255f); // Violet
    public static readonly Color LIEGE_B = new Color(136f / 255f, 135f / 255f, 214f / 255f);

    public static readonly Color PUPPET_C = new Color(59f / 255f, 177f / 255f, 177f / 255f); //Teal
    public static readonly Color PUPPET_B = new Color(59f / 255f, 177f / 255f, 177f / 255f);

    /// <summary>
    /// Claimable terrain groups; CROSSING counts as terrain here.
    /// </summary>
    public static readonly List<LandTile.Type> LANDTYPES_TERRAIN = new List<LandTile.Type> { LandTile.Type.LAND, LandTile.Type.HILL, LandTile.Type.MOUNTAIN, LandTile.Type.DESERT, LandTile.Type.CROSSING };
    public static readonly List<LandTile.Type> LANDTYPES_WATER = new List<LandTile.Type> { LandTile.Type.WATER };
    public static readonly List<LandTile.Type> LANDTYPES_NON_LAND = new List<LandTile.Type> { LandTile.Type.WATER };
    public static readonly List<LandTile.Type> LANDTYPES_UNCLAIMABLE = new List<LandTile.Type> { LandTile.Type.WATER, LandTile.Type.CROSSING };

    /// <summary>
    /// The key is a game version and the value lists the save versions it accepts. Each list starts
    /// with the key and adds every earlier entry, so a new release needs its own row.
    /// </summary>
    public static Dictionary<string, string[]> compatibleGameVersionsForSave = new Dictionary<string, string[]>
        {
            {
            "1.1.0", new string[] { "1.1.0", "1.0.1" }
            },
            {
            "1.2.0", new string[] { "1.2.0", "1.1.0", "1.0.1" }
            },
            {
            "1.3.0", new string[] { "1.3.0", "1.2.0", "1.1.0", "1.0.1" }
        },
            {
            "1.3.1", new string[] { "1.3.1", "1.3.0", "1.2.0", "1.1.0", "1.0.1" }
        }
    };
}
