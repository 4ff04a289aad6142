/*
 * Main layer of the attack cut-in. load loads the movie, centres it at half the GUI screen size
 * and writes the skill name and description into two text fields each. It uses the Player or the
 * Enemy field names according to m_IsPlayer.
 */
using UnityEngine;
using calvonor;
using calvonor.lwfEx;

public class BattleCutinAttackMain : LWFObjectEx {
	public bool m_IsPlayer;

	public void load(FixedSkillData.Param fixedSkill) {
		loadLWF();
		var position = SingletonMono<GlobalConfig>.instance.guiScreenHalf;
		moveToLwf(position.x, position.y);
		if (m_IsPlayer) {
			lwf.SetText("PlayerAttackCutinTitle1", fixedSkill.skillName);
			lwf.SetText("PlayerAttackCutinTitle2", fixedSkill.skillName);
			lwf.SetText("PlayerAttackCutinExplain1", fixedSkill.description);
			lwf.SetText("PlayerAttackCutinExplain2", fixedSkill.description);
		} else {
			lwf.SetText("EnemyAttackCutinTitle1", fixedSkill.skillName);
			lwf.SetText("EnemyAttackCutinTitle2", fixedSkill.skillName);
			lwf.SetText("EnemyAttackCutinExplain1", fixedSkill.description);
			lwf.SetText("EnemyAttackCutinExplain2", fixedSkill.description);
		}
	}

	public void play() {
		rootMovie.GotoAndPlay("start");
	}

	/// <summary>
	/// Called through SendMessage by BattleCutinAttack.runImple once playback ends; the per-run
	/// instance destroys itself.
	/// </summary>
	void finalize() {
		Destroy(gameObject);
	}
}
