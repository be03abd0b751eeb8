/*
 * Tracks the head transform around a header. InitKick stores the starting forward, rotation and
 * time, and EndKick turns the change in forward into a rotation. The getters derive a normalized
 * turn speed and a horizontal push from device acceleration.
 */
using UnityEngine;

public class HeadKickTrack : MonoBehaviour {
	public const float KICK_TIME = 0.35f;
	Vector3 m_accsTowardsGoal;
	Quaternion m_kickRotation;

	Vector3 m_initForward;
	bool m_bInKick;

	Quaternion[] m_lastRotations = new Quaternion[2];
	float[] m_fTimes = new float[2];
	
	
	public void InitKick()
	{
		m_initForward = transform.forward;
		m_bInKick = true;
		m_lastRotations[0] = m_lastRotations[1] = transform.rotation;
		m_fTimes[0] = m_fTimes[1] = Time.time;
	}
	public void EndKick()
	{
		m_kickRotation = Quaternion.FromToRotation(m_initForward, transform.forward);
		m_bInKick = false;
	}
	public Quaternion KickRotation()
	{
		return m_kickRotation;
				
	}
	
	public Vector3 GetAccKickVector()
	{
		Vector3 vecForward = transform.forward;
		vecForward.y = 0f;
		vecForward.Normalize();
		return vecForward*GetAccTowardsGoal();
	}
	
	public float GetNormalizedAngleSpeed()
	{
		float fDelta = Time.time - m_fTimes[1];
		
		
		// Degrees turned per second since InitKick, scaled so 200 deg/s or more gives 1. For
		// example, 50 degrees in 0.5 s gives 0.5.
		float fAngleSpeed = Quaternion.Angle(transform.rotation, m_lastRotations[1])/fDelta;
		return Mathf.Clamp(fAngleSpeed/200f, 0f, 1f);
		
	}
	
	float GetAccTowardsGoal()
	{
		
		Vector3 vecAccs = Input.acceleration;
		// Acceleration is rotated by the head rotation, negated and flattened, so its dot product
		// with the flattened forward measures the push along the facing direction.
		vecAccs = -1f*(transform.rotation*vecAccs);
		vecAccs.y = 0;

		Vector3 vecForward = transform.forward;
		vecForward.y = 0;

		return Vector3.Dot(vecAccs, vecForward);
	}


	public void Update()
	{
	}
}
