/*
 * Pulses an object's scale while m_bAnimated is set. Update maps a sine wave with a period of
 * m_frecuency seconds onto a relative change between min and max. StopAnimation restores the scale
 * captured in Awake.
 */
using UnityEngine;

public class ScaleAnimation : MonoBehaviour {
	public float m_frecuency = 1.1f;
	public float m_fScaleChangeMin = -0.3f;
	public float m_fScaleChangeMax = 0f;
	public bool m_bAnimated = false;
	
	public float m_maxAnimationTime = 0f;
	
	private Vector3 m_originalScale;
	
	float m_fAnimationTime;
	void Awake () {
		m_originalScale = transform.localScale;
		m_fAnimationTime = 0f;
	}
	/// <summary>
	/// A NaN argument, the default, keeps the current setting.
	/// </summary>
	public void Animate(float _fScaleChangeMin = float.NaN, float _fScaleChangeMax = float.NaN, float _frecuency = float.NaN) {
		m_bAnimated = true;
		if (!float.IsNaN (_fScaleChangeMin))
			m_fScaleChangeMin = _fScaleChangeMin;
		if (!float.IsNaN (_fScaleChangeMax))
			m_fScaleChangeMax = _fScaleChangeMax;
		if (!float.IsNaN (_frecuency))
			m_frecuency = _frecuency;
	}
	
	
	public void StopAnimation() {
		m_bAnimated = false;
		m_fAnimationTime = 0f;
		transform.localScale = m_originalScale;
	}
	
	
	public void Update() {
		if(!m_bAnimated) return;
		
		// The phase comes from Time.time, so it does not restart with each Animate call.
		float _changeInterpolation = Time.time % m_frecuency / m_frecuency;
		
		_changeInterpolation = ( Mathf.Sin( (_changeInterpolation*2.0f*3.1416f) ) + 1.0f  )*0.5f;
		
		_changeInterpolation = Mathf.Lerp(m_fScaleChangeMin, m_fScaleChangeMax, _changeInterpolation);
		// The change is relative: with the defaults -0.3 and 0, the scale swings between 0.7 and 1
		// times the original.
		transform.localScale = m_originalScale + m_originalScale * _changeInterpolation;
		
		// Zero means the animation runs until StopAnimation; otherwise it stops after that many
		// seconds.
		if (m_maxAnimationTime != 0)
		{
			m_fAnimationTime += Time.deltaTime;
			if (m_fAnimationTime > m_maxAnimationTime)
			{
				StopAnimation();
			}
		}
		
	}
}
