using UnityEngine;

public class SoccerBall : MonoBehaviour {
	const float GRAVITY = 9.8f;
	// Header speed: the slowest head turn gives the minimum, 200 degrees per second or faster the maximum.
	const float HEAD_KICK_MIN_SPEED = 8f;
	const float HEAD_KICK_MAX_SPEED = 24f;

	public Player m_player;
	public HeadKickTrack m_headTrack;

	Vector3 m_speed;
	float m_fAccSpinning;

	public void Initialize(Player.CornerKick kick)
	{
		transform.position = Referee.CORNERPOS;
		m_speed = kick.v0;
		m_fAccSpinning = kick.fAccSpinning;
	}

	void FixedUpdate () {
		transform.position = Step(transform.position, ref m_speed);
	}

	/// <summary>
	/// One flight step: gravity, the spin pushing across the horizontal speed, and the ground, where
	/// CORNERPOS.y is the resting height.
	/// </summary>
	Vector3 Step(Vector3 position, ref Vector3 speed)
	{
		Vector3 across = new Vector3(speed.z, 0, -speed.x).normalized;
		speed += (across*m_fAccSpinning - Vector3.up*GRAVITY)*Time.fixedDeltaTime;
		position += speed*Time.fixedDeltaTime;
		if (position.y < Referee.CORNERPOS.y)
		{
			position.y = Referee.CORNERPOS.y;
			speed.y = 0;
		}
		return position;
	}

	/// <summary>
	/// Flies the ball from its present state, without moving it, until it lands, and gives the time, place
	/// and speed of the point the player rates best.
	/// </summary>
	public void CalculateKickResult(out float time, out Vector3 position, out Vector3 speed)
	{
		Vector3 pos = transform.position;
		Vector3 vel = m_speed;
		float t = 0;
		time = 0;
		position = pos;
		speed = vel;
		float fBest = float.MinValue;
		do
		{
			pos = Step(pos, ref vel);
			t += Time.fixedDeltaTime;
			float fValue = m_player.GetBallPositionHeuristic(pos);
			if (fValue > fBest)
			{
				fBest = fValue;
				time = t;
				position = pos;
				speed = vel;
			}
		} while (pos.y > Referee.CORNERPOS.y);
	}

	public void HeadKick()
	{
		m_headTrack.EndKick();
		float fSpeed = Mathf.Lerp(HEAD_KICK_MIN_SPEED, HEAD_KICK_MAX_SPEED, m_headTrack.GetNormalizedAngleSpeed());
		m_speed = m_headTrack.transform.forward*fSpeed + m_headTrack.GetAccKickVector();
		m_fAccSpinning = 0f;
	}
}
