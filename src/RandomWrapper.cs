/*
 * Wraps UnityEngine.Random so a sequence can be replayed. generate sets the seed and zeroes the
 * call count, and each Range call raises the count. restore reseeds with the initial seed and
 * draws that many values to return to the same position.
 */
using UnityEngine;

public class RandomWrapper : MonoBehaviour {
	
	public static int count {
		get {return m_Count;}
	}

	public static int initialSeed {
		get {return m_InitialSeed;}
		set {m_InitialSeed = value;}
	}

	public static int seed {
		get {return Random.seed;}
		// Reads and writes Unity's global seed, which any direct use of UnityEngine.Random also
		// advances without being counted here.
		set {Random.seed = value;}
	}

	public static int Range(int minValue, int maxValue)
	{
		m_Count++;
		return Random.Range(minValue, maxValue);
	}

	public static float Range(float minValue, float maxValue)
	{
		m_Count++;
		return Random.Range(minValue, maxValue);
	}

	public static void restore(int i_count, int i_initialSeed)
	{
		seed = i_initialSeed;
		m_InitialSeed = i_initialSeed;
		for (int i = 0; i<i_count; i++)
			Range (0, 1);
	}
	
	public static void generate(int seed)
	{
		initialSeed = seed;
		RandomWrapper.seed = seed;
		m_Count = 0;
	}

	private static int m_Count;
	private static int m_InitialSeed;
}
