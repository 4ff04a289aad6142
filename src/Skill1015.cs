/*
 * An attack-up passive that fires only on its own side's turn, only while the actor lives, and
 * only if every living member of its deck has card type 1.
 */
using System.Collections;

public class Skill1015 : SkillATUp
{
	public override bool isUsablePassive()
	{
		if (!this.actor.isAlive)
		{
			return false;
		}
		if (this.battleController.isTurnPlayer != this.actor.isPlayer)
		{
			return false;
		}
		for (int i = 0; i < this.actor.deck.charaList.Count; i++)
		{
			// Dead members are skipped, so they do not block the skill.
			if (this.actor.deck.charaList[i].isAlive)
			{
				if (this.actor.deck.charaList[i].cardEntity.type != 1)
				{
					return false;
				}
			}
		}
		return true;
	}

	protected override IEnumerator runImpl()
	{
		yield return base.StartCoroutine(base.runImpl());
		yield break;
	}
}
