/*
 * Moves the corner taker: KickTime starts a timed run-up that ends in a kick sound. Update then
 * waits one second, walks back for one more second facing the other way, and finally stops and
 * turns around. Both phases share the countdown m_fTimeToKick, which falls from the given time
 * past zero to -2.
 */
using UnityEngine;

public class CornerPlayer : MonoBehaviour {
	
	public Vector3 m_initPos;

	public Vector3 m_endPos;

	public Animator m_animator;
	float m_fTimeToKick;
	float m_fInitTimeToKick;
	bool m_bKicking;
	bool m_bAfterKick;
	// Use this for initialization
	void Start () {
		transform.rotation = Quaternion.FromToRotation (Vector3.forward, Vector3.left);
	}
	
	public void KickTime(float time)
	{
		m_animator.SetFloat ("Speed", 2f);
		transform.position = m_initPos;
		m_fInitTimeToKick = m_fTimeToKick = time;
		m_bKicking = true;
		Singleton<SoundsMgr>.Get().SoundEvent(SoundsMgr.e_SoundEvents.REFEREE);
	}
	void Update () {
		if (m_bKicking) {
			m_fTimeToKick-= Time.deltaTime;
			// The factor runs from 1 down to 0, so the taker moves from m_endPos to m_initPos.
			// With time 1, after 0.25 s the factor is 0.75, placing the taker three quarters of
			// the way toward m_endPos.
			transform.position = m_initPos + (m_endPos-m_initPos)*m_fTimeToKick/m_fInitTimeToKick;
			if (m_fTimeToKick <= 0)
			{
				m_bKicking = false;
				m_animator.SetFloat ("Speed", 0f);
				m_bAfterKick = true;
				Singleton<SoundsMgr>.Get().SoundEvent(SoundsMgr.e_SoundEvents.KICK);
			}
		}
		if (m_bAfterKick) {
			m_fTimeToKick-= Time.deltaTime;
			if (m_fTimeToKick < -1)
			{
				m_animator.SetFloat ("Speed", 2f);
				// Between -1 and -2 the factor -t-1 grows from 0 to 1, which carries the taker
				// from m_initPos back to m_endPos.
				transform.position = m_initPos + (m_endPos-m_initPos)*(-m_fTimeToKick-1f)/1f;
				transform.rotation = Quaternion.FromToRotation (Vector3.forward, Vector3.right);

				if (m_fTimeToKick < -2)
				{
					m_animator.SetFloat ("Speed", 0f);
					transform.position = m_endPos;
					m_bAfterKick = false;
					transform.rotation = Quaternion.FromToRotation (Vector3.forward, Vector3.left);
				}
			}
		}
	}
}
