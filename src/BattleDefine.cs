/*
 * Shared battle constants and enums: grid and turn limits, mana bounds, skill timing codes,
 * movement and snap rates, result rates, colours and save checkpoints. The controller reads
 * several of them directly: FIELD_SIZE sizes the card position table, the skill timing codes
 * select passive skills, Result marks whether the battle has ended, and SavePoint decides what
 * save() writes and which phase a restore starts in. Every value is static readonly, so each one
 * is set once when the class is first used.
 */
using UnityEngine;

public static class BattleDefine
{
	/// <summary>
	/// Length of the controller's cardPos table, which holds enemy positions followed by player
	/// positions, so both decks together must not exist as more than this many characters.
	/// </summary>
	public static readonly int FIELD_SIZE                    = 12;
	public static readonly int LINE_CHARA_NUM                = 3;
	public static readonly int POSID_PLAYER_0                = 1;
	/// <summary>
	/// The turn thresholds rise in this order: ALERT_TURN 6, WARNING_TURN 8, PENALTY_TURN 10,
	/// TURN_MAX 15.
	/// </summary>
	public static readonly int TURN_MAX                      = 15;
	public static readonly int ALERT_TURN                    = 6;
	public static readonly int WARNING_TURN                  = 8;
	public static readonly int PENALTY_TURN                  = 10;
	public static readonly int INTERVAL_TURN                 = 2;
	public static readonly int PENALTY_RATE_MAX              = 51;
	public static readonly int PENALTY_RATE_MIN              = 30;
	public static readonly float SILENT_TIME                 = 5.0f;
	public static readonly int MANA_INITIAL                  = 1;
	public static readonly int MANA_ADD                      = 1;
	public static readonly int MANA_MAX                      = 15;
	public static readonly int ATTACK_MAX                    = 9999;
	/// <summary>
	/// Timing codes are compared with a skill's timing. The controller passes DEAD_SELF per dying
	/// actor and DEAD for every deck after deaths are shown.
	/// </summary>
	public static readonly int SKILL_TIMING_NORMAL           = 0;
	public static readonly int SKILL_TIMING_START_TURN       = 1;
	public static readonly int SKILL_TIMING_ATTACK           = 2;
	public static readonly int SKILL_TIMING_DEAD_SELF        = 3;
	public static readonly int SKILL_TIMING_DEAD             = 4;
	public static readonly int SKILL_TIMING_END_ACTION       = 5;
	public static readonly int SKILL_TIMING_ATTACK_END       = 6;
	public static readonly int AREA_COMPLETED_REWARD_ID      = 3010605;
	public static readonly int STAGE_STALEMATE_WIN_REWARD_ID = 5010001;
	public static readonly float DAMAGE_CORRECTION           = 0.1f;
	
	public static readonly float CHARA_MOVE_RATE             = 0.6f;
	public static readonly float APPROACH_MOVE_RATE          = 0.3f;
	public static readonly float APPROACH_DISTANCE           = 80.0f;
	public static readonly float APPROACH_ANGLE              = 30;
	public static readonly float ATTACK_MOVE_RATE            = 0.3f;
	public static readonly float ATTACK_DISTANCE             = 40;
	public static readonly float COOLDOWN_MOVE_RATE          = 0.2f;
	public static readonly float USE_SKILL_BONUS_RATE        = 0.05f;
	public static readonly float RESULT_WIN_RATE             = 1.0f;
	public static readonly float RESULT_LOSE_RATE            = 0.2f;
	public static readonly float RESULT_ESCAPE_RATE          = 0.2f;
	public static readonly float RESULT_DRAW_RATE            = 0.5f;
	/// <summary>
	/// Unity Color components are red, green, blue and alpha, each from 0 to 1.
	/// </summary>
	public static readonly Color PLAYER_COLOR                = new Color(1.0f, 0.0f, 0.0f, 1.0f);
	public static readonly Color ENEMY_COLOR                 = new Color(0.14117648f, 0.74509805f, 1.0f, 1.0f);
	public static readonly float HP_RATE_GREEN               = 0.5f;
	public static readonly float HP_RATE_YELLOW              = 0.3f;
	public static readonly float SNAP_IN_RATE                = 0.3f;
	public static readonly float SNAP_DRAG_RATE              = 0.6f;
	public static readonly float SNAP_DISTANCE               = 65.0f;
	public static readonly int DRAG_ITEM_DEPTH               = 45;
	public static readonly int USER_LEVEL_ACHIEVE            = 5;
	public static readonly int USER_LEVEL_PENALTY            = 15;
	public static readonly bool[] BATTLE_CHANGE_MOVES        = {true, true, true, true, false, true, false, true, false};
	public static readonly bool[] BATTLE_CHANGE_MOVES_ENEMY  = {false, true, false, true, false, true, true, true, true};
	public static readonly string SKILL_LWF_ROOT_PATH        = "Skill/LWF";
	public static readonly string ENCRYPT_KEY                = @"ENCRYPT_KEY_PLACEHOLDER";

    /// <summary>
    /// DEAD is the only condition that playConditionDead turns into a death effect.
    /// </summary>
    public enum Condition 
	{
		NONE,
		DEAD,
	}
	
	/// <summary>
	/// Numbering starts at 1, so M is 2 and L is 3, and 0 matches no member.
	/// </summary>
	public enum Range 
	{
		S = 1,
		M,
		L,
	}

	/// <summary>
	/// NONE means the battle is still running. isEndBattle treats every other value as finished.
	/// </summary>
	public enum Result 
	{ 
		NONE,
 		WIN,
 		LOSE,
 		DRAW,
 		ESCAPE,
	}
	
	public enum AchievementState
	{
		/// <summary>
		/// Explicitly 0, so a default-initialised value reads as not cleared.
		/// </summary>
		NOT_CLEAR = 0,
		NEW_CLEAR,
		PRE_CLEARED,
	}
	
	public enum AntiBody
	{
		NONE,
		ALL_ANTI,
		ANTI_INSTANT_DEATH
	}
	
	/// <summary>
	/// Stored in the save data as an int. On restore, START_TURN resumes in the select phase and
	/// any other stored value resumes in the attack phase.
	/// </summary>
	public enum SavePoint
	{
		NONE,
		START_GAME,
		START_TURN,
		SELECT_ACTION,
		/// <summary>
		/// The stage is chosen (BattleMapConfirmSally) and the enemy deck saved; no seed yet.
		/// save() has no case for this point: it stores only the state, random count and whatever
		/// was saved earlier.
		/// </summary>
		SELECT_GAME,
	}
}
