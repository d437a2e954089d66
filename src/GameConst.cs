/*
 * Holds the tuning values the game shares: debug switches, hoop geometry, the guide-level layout,
 * animation timings, ball placement, and sound and effect names. Most members are compile-time
 * constants or static readonly values built when the class is first used. Static readonly fields
 * that read other fields depend on textual order. The hoop flag tables stay null until OnStart
 * runs InitHoopFlagArrays, which draws one random layout per set-item count for the rest of the
 * session.
 */
using UnityEngine;


public static class GameConst
{
	public static bool GAME_QUALITY_SETTING_ENABLE = true;

    public static bool GAME_SHOW_FPS = false;

    public static int DEBUG_LEVEL_MIN = -1;

    public static int DEBUG_LEVEL_MAX = -1;

    public static int DEBUG_BALL_SKIN_MIN = -1;

    public static int DEBUG_BALL_SKIN_MAX = -1;

    public static bool DEBUG_BALL_SHIELD_OPENED = false;

    public static bool HOOP_BREAK_DEBUG_LINE = false;

    // Helper values
    public static readonly Quaternion ROTATION_ZERO = Quaternion.Euler (0.0f, 0.0f, 0.0f);
    /// <summary>
    /// HOOP_Y_SPACE is a const, so this position gets y = -0.2 whatever the declaration order.
    /// </summary>
    public static readonly Vector3 GAME_BOX_DEFAULT_POS = new Vector3 (0.0f, GameConst.HOOP_Y_SPACE, 0.0f);

    // Game box const
    public const float GAME_BOX_ENTER_ANIM_FREEZE_TIME = 0.2f;
    public const int GAME_BOX_ENTER_ANIM_LIMIT_COUNT = 8;
    public const float GAME_BOX_ENTER_SPEED_Y = -10.0f;

    // Hoop const
    public static readonly Vector3 DISABLE_POSITION = new Vector3 (0.0f, 1000.0f, 0.0f);
    public const float HOOP_ANGLE_SPEED_BASE = 1.0f;
    public const float HOOP_FULL_BREAK_ANGLE_SPEED = -120.0f;

    public const float HOOP_START_POS_Y = -0.8f;
    public const float HOOP_Y_SPACE = -0.2f;
    /// <summary>
    /// 36 items of HOOP_ITEM_ANGLE_VALUE degrees each span exactly 360 degrees.
    /// HOOP_ITEM_COUNT_HALF (18) is the offset to the item on the opposite side of the ring.
    /// </summary>
    public const int HOOP_ITEM_COUNT = 36;
    public const int HOOP_ITEM_COUNT_HALF = GameConst.HOOP_ITEM_COUNT / 2;
    public const float HOOP_ITEM_ANGLE_VALUE = 10.0f;

    public const float HOOP_BREAK_ANGLE_CENTER = 90.0f;
    public const float HOOP_BREAK_ITEM_RANGE_MIN = -0.7f;
    public const float HOOP_BREAK_ITEM_RANGE_MAX = 0.7f;

    // Game happening consts
    public const float GAME_RESURRECT_TIME = 5f;
    public const float GAME_FAILED_WAIT_TIME = 1.5f;

    public const float DEFAULT_VIBRATE_TIME = 0.02f;

    // Guide consts
    public enum GUIDE_ST{
        START = 0,
        STEP_2,
        STEP_3,
        END
    }

    public const int GUIDE_MAX_LEVEL = 0;
    public const int GUIDE_LEVEL = 1;
    public const int GUIDE_LEVEL_COLOR_ID = 2;
    public const int GUIDE_LEVEL_HOOP_COUNT = 6;
    public const int GUIDE_LEVEL_ANGLE_SPEED = 50;
    /// <summary>
    /// The size expression makes the compiler require exactly HOOP_ITEM_COUNT initializers, so this
    /// table always matches the length of the generated flag arrays.
    /// </summary>
    public static readonly bool[] GUIDE_LEVEL_HOOP_FLAG = new bool[GameConst.HOOP_ITEM_COUNT] { 
        true, true, true, true, true, true, true, true, true, false,
        false, false, false, false, false, false, false, false, true, true,
        true, true, true, true, true, true, true, false, false, false,
        false, false, false, false, false, false, 
    };
    public static readonly Quaternion[] GUIDE_LEVEL_ROTATIONS = {
        Quaternion.Euler (0.0f, -65.0f, 0.0f),
        Quaternion.Euler (0.0f, 25.0f, 0.0f),
        Quaternion.Euler (0.0f, -65.0f, 0.0f),
    }; 
    public static readonly int GUIDE_LEVEL_ROTATIONS_MAX_IDX = GameConst.GUIDE_LEVEL_ROTATIONS.Length - 1;

    // Hoop anim consts
    public const float HOOP_BREAK_ANIM_SRC_TIME = 0.9f;
    public const float HOOP_BREAK_ANIM_SPEED = 0.7f;
    public const float HOOP_BREAK_ANIM_TIME = (GameConst.HOOP_BREAK_ANIM_SRC_TIME / GameConst.HOOP_BREAK_ANIM_SPEED);
    public const float HOOP_UPRISE_SPEED = 2.5f;
    public static readonly float HOOP_UPRISE_ONE_STEP_TIME = 0.08f;
    private static readonly dBreakAnimInfo[] HOOP_BREAK_ANIM_INFOS = new dBreakAnimInfo[] {
        new dBreakAnimInfo() { name = "break00", rotation = Quaternion.Euler( 0.0f, 135.0f, 0.0f ) },
        new dBreakAnimInfo() { name = "break01", rotation = Quaternion.Euler( 0.0f, 303.0f, 0.0f ) },
        new dBreakAnimInfo() { name = "break02", rotation = Quaternion.Euler( 0.0f, 220.0f, 0.0f ) },
    };
    /// <summary>
    /// Static initializers run in textual order, so this must stay below HOOP_BREAK_ANIM_INFOS or
    /// it would read a null array; GUIDE_LEVEL_ROTATIONS_MAX_IDX and SOUND_HOOP_BREAK_LAST_IDX
    /// follow the same rule.
    /// </summary>
    private static readonly int HOOP_BREAK_ROTATIONS_LEN = HOOP_BREAK_ANIM_INFOS.Length;
    /// <summary>
    /// Returns the whole entry, name and rotation; integer Random.Range excludes its upper bound,
    /// so the pick is index 0, 1 or 2.
    /// </summary>
    public static dBreakAnimInfo GetHoopBreakAnimRotation() {
        return HOOP_BREAK_ANIM_INFOS[ Random.Range( 0, HOOP_BREAK_ROTATIONS_LEN ) ];
    }

    /// <summary>
    /// CalcHoopFlagList hands these same instances to many hoops, so writing into one table changes
    /// it for every hoop that holds it.
    /// </summary>
    public static bool[][] HOOP_FLAG_ARRAYS;
    public static bool[] HOOP_FULL_FLAGS;
    /// <summary>
    /// Builds 19 tables, one for each i from 0 to 18. Table i has 2*i items set: a run of i items
    /// from a random start in 0..17, plus that run shifted by 18 to the opposite side. The start is
    /// drawn once per table. Example: i = 3 with start 16 sets 16, 17, 18 and, after the modulo
    /// wraps them, 34, 35 and 0.
    /// </summary>
    private static void InitHoopFlagArrays()
    {
        int arrayCount = GameConst.HOOP_ITEM_COUNT_HALF + 1;
        GameConst.HOOP_FLAG_ARRAYS = new bool[arrayCount][];
        {
            int startIdx, target;
            for (int i = 0; i < arrayCount; ++i) {
                GameConst.HOOP_FLAG_ARRAYS[i] = new bool[GameConst.HOOP_ITEM_COUNT];
                startIdx = Random.Range( 0, GameConst.HOOP_ITEM_COUNT_HALF );

                for (int j = 0; j < i; ++j) {
                    target = startIdx + j;

                    GameConst.HOOP_FLAG_ARRAYS[i][target % GameConst.HOOP_ITEM_COUNT] = true;
                    GameConst.HOOP_FLAG_ARRAYS[i][(target + GameConst.HOOP_ITEM_COUNT_HALF) % GameConst.HOOP_ITEM_COUNT] = true;
                }
            }
        }

        // Table 18 has all 36 items set whatever its start, because the run and its mirror
        // together cover the ring.
        GameConst.HOOP_FULL_FLAGS = GameConst.HOOP_FLAG_ARRAYS[GameConst.HOOP_ITEM_COUNT_HALF];
    }

    // Hoop color consts
    public const int COLOR_IDX_BREAKABLE = 0;
    public const int COLOR_IDX_UNBREAKABLE = 1;
    public const int COLOR_IDX_COUNT = 2;

    public static readonly Vector3 HOOP_ITEM_SCALE = new Vector3( 1.0f, 1.3f, 1.0f );

    // Ball skin index
    public const int BALL_SKIN_DEFAULT_KEY = 1;

    // Ball const
    public const float BALL_SPEED_Y_SHOOT = 3.0f;
    public const float BALL_ANIM_SPEED_BASE = 0.84f;
    public const float BALL_ROOT_Y_BASE = -0.655f;
    public const float BALL_POS_Y_MIN = 0.0f;
    public static readonly Vector3 BALL_VIEW_POS_BASE = new Vector3( 0.0f, BALL_ROOT_Y_BASE, -0.53f );
    /// <summary>
    /// Built from BALL_VIEW_POS_BASE, so it must stay declared below it; declared above, it would
    /// read a zero vector.
    /// </summary>
    public static readonly Vector3 BALL_EFFECT_POS_BASE = new Vector3( BALL_VIEW_POS_BASE.x, BALL_VIEW_POS_BASE.y + 0.347f, BALL_VIEW_POS_BASE.z - 0.274f );
    public static readonly Quaternion BALL_ROOT_ROTATION = Quaternion.Euler( 0.0f, 0.0f, 0.0f );

    // Sound consts
    public static readonly string[] SOUND_HOOP_BREAK = {
        "sound_hoop_break00",
        "sound_hoop_break01",
        "sound_hoop_break02",
        "sound_hoop_break02",
        "sound_hoop_break02",
        "sound_hoop_break03",
        "sound_hoop_break03",
        "sound_hoop_break04",
    };
    public static readonly int SOUND_HOOP_BREAK_LAST_IDX = GameConst.SOUND_HOOP_BREAK.Length - 1;
    /// <summary>
    /// Uses index count - 1, clamped to the table. A count of 0 or less gives the first name, 4
    /// gives index 3 ("sound_hoop_break02"), and 9 or more gives the last.
    /// </summary>
    public static string GetHoopBreakSoundName( int count ) {
        int idx = count - 1;
        if (idx < 0) {
            idx = 0;
        } else if (idx > GameConst.SOUND_HOOP_BREAK_LAST_IDX) {
            idx = GameConst.SOUND_HOOP_BREAK_LAST_IDX;
        }
        return GameConst.SOUND_HOOP_BREAK[idx];
    }

    // Effect names
    public const string EFFECT_NAME_BALL_SPLASH = "ball_splash";
    public const string EFFECT_NAME_BALL_STAMP = "ball_stamp";
    public const string EFFECT_NAME_BALL_SHIELD = "ball_shield";
    public const string EFFECT_NAME_GAME_WIN_00 = "game_win_00";
    public const string EFFECT_NAME_GAME_WIN_01 = "game_win_01";

    /// <summary>
    /// Must run before CalcHoopFlagList or any read of HOOP_FLAG_ARRAYS or HOOP_FULL_FLAGS, which
    /// are null until then; GameGlobal.Start calls it before starting its managers.
    /// </summary>
    public static void OnStart()
    {
        InitHoopFlagArrays();
    }

}
