/*
 * Holds an Inspector-assigned array of shaders on a component.
 */
using UnityEngine;

public class ShaderList : MonoBehaviour {
	public Shader[] list;
}
