/*
 * Provides a clock that starts from an assigned time and advances with unscaled frame time. On
 * initialization it also seeds Unity's random generator from the system clock.
 */
using UnityEngine;

public class TimeManager : calvonor.SingletonMono<TimeManager>
{
	public System.DateTime now 
	{
		get
		{
		  System.DateTime result = m_Now.AddSeconds( m_T );
			return result;
		}
		set
		{
			m_Now = value;
			m_T = 0;
		}
	}
	
	protected override void initializeSingleton ()
	{
		base.initializeSingleton ();
		Random.seed = (int)( System.DateTime.Now.Ticks % int.MaxValue );
	}
		
	System.DateTime m_Now;
	double m_T;


  void Update()
  {
		m_T += Time.unscaledDeltaTime;
	}
}
