/*
 * Centers a scroll view, by default the parent object, on a target: SetPosCenter sets the view's
 * local position to the negated target position and disables the component, while OnCenter only
 * stores the target and enables it.
 */
using UnityEngine;

public class CenterOnTarget : MonoBehaviour {

	public GameObject m_ScrollView;
	private Transform m_Target;

	public void OnCenter (Transform target)
	{
		if(m_ScrollView == null)
		{
			m_ScrollView = this.transform.parent.gameObject;
		}
		
		m_Target = target;
		enabled = true;
	}

	public void SetPosCenter (Transform target)
	{
		if(m_ScrollView == null)
		{
			m_ScrollView = this.transform.parent.gameObject;
		}
		
		m_Target = target;
		m_ScrollView.transform.localPosition = -m_Target.transform.localPosition;
		enabled = false;
	}
}
