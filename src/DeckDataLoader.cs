/*
 * Component whose Start and Update bodies are both empty.
 */
using UnityEngine;

public class DeckDataLoader : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update()
	{
	}
}
