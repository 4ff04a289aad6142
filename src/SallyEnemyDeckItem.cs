/*
 * Enemy slot whose setupData overload, taking an enemy table row, does nothing.
 */
using UnityEngine;

public class SallyEnemyDeckItem : SallyDeckItem
{
	public void setupData( FixedEnemyTableData.Param i_CardData )
	{
	}
}
