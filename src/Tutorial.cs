//
// チュートリアルデータ
//
using UnityEngine;
using System.Xml.Serialization;

public class Tutorial
{
	public static int SEED_ID = 24000;
	/// <summary>
	/// Each State is one bit, so tutorialProgress holds several finished stages in one int, tested
	/// with &amp;.
	/// </summary>
	public enum State {
		CREATE		= 1 << 0,
		TUTORIAL	= 1 << 1,
		FARM_A		= 1 << 2,
		FARM_B		= 1 << 3,
		FARM_C		= 1 << 4,
		DECK		= 1 << 5,
		BATTLE		= 1 << 6,
		END			= 1 << 7,
		HYBRID		= 1 << 8,
	}
}
