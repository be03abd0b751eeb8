/*
 * Moves the heading player's body. Referee calls Initialize with the predicted ball contact point
 * and time, and FixedUpdate steers toward that point, starts a jump timed to reach it, coasts
 * after contact and then walks back to m_initialPlayerPos. Horizontal motion lives in m_speed,
 * vertical jump motion in m_fJumpSpeed, and PostJump settles the height at PLAYER_EYES_HEIGHT.
 * GetCornerKick picks the ball set-up from a level table indexed by the kick count.
 */
using UnityEngine;

public class Player : MonoBehaviour, IEditorInitialized {
	
	[HideInInspector]
	public SoccerBall m_soccerBall;

	public bool m_bTestingCornerKick;

	public int	cornerKickIndex;
	public int 	cornerKickLevelIndex;
	public GameObject	cornerKickTestResult;
	//KickMoveFunctions
	[System.Serializable]
	public class CornerKick
	{
		public float fAccSpinning;
		public Vector3 v0;

		public CornerKick(float _fAccSpinning, Vector3 _v0)
		{
			fAccSpinning = _fAccSpinning;
			v0 = _v0;
		}
	}


	[System.Serializable]
	public class MultiDimensionalCornerKick
	{
		public CornerKick[] a;
	}
	
	public MultiDimensionalCornerKick[] m_cornerKicksPerLevel;

	const float OFFSET_CAMERA_KICK = 1f;

	[HideInInspector]
	public ResponseCurve m_xCurve;
	[HideInInspector]
	public ResponseCurve m_yCurve;
	[HideInInspector]
	public ResponseCurve m_zCurve;

	Vector3 m_kickPosition;
	float m_kickTime;
	float m_startKickTime;
	Vector3 m_ballDirection;

	[HideInInspector]
	public Vector3 m_initialPlayerPos = new Vector3(0,PLAYER_EYES_HEIGHT,-3.8f);

	public const float PLAYER_HEIGHT = 1.8f;
	public const float PLAYER_EYES_HEIGHT = 1.5f;
	public const float PLAYER_FLOOR = 0.4f;

	float m_fJumpSpeed;
	float m_startJumpTime;

	Vector3 m_speed;

	/// <summary>
	/// Maps the kick count to a level index in m_cornerKicksPerLevel and wraps once the count
	/// passes the table length.
	/// </summary>
	int[] m_levelKickFromNKicks = new int[] {0,0, 1,0, 2,1, 3,0, 1,2, 0,3, 1,2, 3,1,
					2,0, 3,1, 2,0, 3,1, 2,3, 2,3, 1,2, 3};

	public void EditorInitialize()
	{

	}
	
	public CornerKick GetCornerKick(int nTimesKick, float fRandomValue)
	{
		int i = m_levelKickFromNKicks[nTimesKick%m_levelKickFromNKicks.GetLength(0)];
		// The small subtraction keeps a random value of 1 in range. With 4 kicks, 1 gives 3.99999,
		// which truncates to 3, and 0 gives -0.00001, which truncates to 0.
		int j = (int)(fRandomValue*m_cornerKicksPerLevel[i].a.GetLength(0)-0.00001f);


		return m_cornerKicksPerLevel[i].a[j];
	}

	public CornerKick GetCornerKickForEditor(int levelIndex, int kickIndex)
	{
		return m_cornerKicksPerLevel[levelIndex].a[kickIndex];
	}

	public void Initialize(Vector3 kickPosition, float kickTime, float fKickStartTime, Vector3 ballSpeed)
	{
		m_kickPosition = kickPosition;
		m_kickTime = Time.fixedTime + kickTime;
		m_startKickTime = Time.fixedTime;
		m_ballDirection = ballSpeed.normalized;

		// Jumps only for points above PLAYER_HEIGHT, aiming 0.2 above the point and starting v/9.8
		// s plus 0.15 s before contact. For y 2.5, v is 4.2, so the jump starts about 0.58 s
		// early.
		if (kickPosition.y - PLAYER_HEIGHT > 0)
		{
			m_fJumpSpeed = Mathf.Sqrt (2*9.8f*(kickPosition.y + 0.2f - PLAYER_HEIGHT));
			m_startJumpTime = m_kickTime - (0-m_fJumpSpeed)/-9.8f-0.15f;
		}
		else
		{
			// Here the start falls after m_kickTime; for example, y 1.3 gives about 0.32 s after
			// contact. The approach phase ends at m_kickTime, so it never starts this jump.
			float xSq = -2*9.8f*(kickPosition.y - PLAYER_HEIGHT);
			float x = Mathf.Sqrt (xSq);
			m_fJumpSpeed = 0;
			m_startJumpTime = m_kickTime - (x-m_fJumpSpeed)/-9.8f;
		}

	}

	public Vector3 GetSpeed()
	{
		return m_speed;
	}

	// Use this for initialization
	void Start () {
		transform.position = m_initialPlayerPos;
	}
	
	void FixedUpdate () {
		// Approach phase: the player waits 0.6 s, then steers toward the speed that covers the
		// remaining distance in the remaining time, with acceleration capped at 15.
		if (Time.fixedTime < m_kickTime && Time.fixedTime > m_startKickTime+0.6f)
		{
			Vector3 desiredSpeed = (m_kickPosition - transform.position)/(m_kickTime-Time.fixedTime);
			
			desiredSpeed.y = 0;
			
			Vector3 acc = (desiredSpeed - m_speed)/Time.fixedDeltaTime;
			if (acc.magnitude > 15)
			{
				acc = acc.normalized*15;
			}
			
			m_speed += acc*Time.fixedDeltaTime;

			if (Time.fixedTime >= m_startJumpTime)
			{
				m_fJumpSpeed += -9.8f*Time.fixedDeltaTime;
				m_speed.y = m_fJumpSpeed;
			}
		}
		else if (Time.fixedTime >= m_kickTime && Time.fixedTime < m_kickTime + 1.3f)
		{
			m_speed -= m_speed*Time.fixedDeltaTime*2.5f;
			PostJump ();
		}
		else
		{
			// Return phase: the player aims to close a fifth of the offset per step, with
			// acceleration limited to 6 (15 × PLAYER_FLOOR), damping of 2.9 per second and a speed
			// cap of 2.4.
			Vector3 vDesiredSpeed = (m_initialPlayerPos - transform.position)*0.2f/Time.fixedDeltaTime;
			vDesiredSpeed.y = 0;
			Vector3 acc = vDesiredSpeed;
			if (acc.magnitude > 6f)
			{
				acc = acc.normalized*15*PLAYER_FLOOR;
			}
			
			m_speed += acc*Time.fixedDeltaTime;

			m_speed -= m_speed*2.9f*Time.fixedDeltaTime;
			m_speed.y = 0;
			if (m_speed.magnitude > 2.4f)
			{
				m_speed = m_speed.normalized*3f*0.8f;
			}
			PostJump ();
		}

		transform.position += m_speed*Time.fixedDeltaTime;
	}

	void PostJump()
	{
		// At or below eye height, downward speed is cleared and 12.8 upward outweighs gravity,
		// leaving a net lift of 3 per second squared.
		if (transform.position.y != PLAYER_EYES_HEIGHT)
		{
			float fPreviousHeight = transform.position.y;
			m_fJumpSpeed += -9.8f*Time.fixedDeltaTime;
			if (fPreviousHeight <= PLAYER_EYES_HEIGHT)
			{
				if (m_fJumpSpeed < 0)
				{
					m_fJumpSpeed = 0;
				}
				m_fJumpSpeed += 12.8f*Time.fixedDeltaTime;
			}
			transform.position += Vector3.up*m_fJumpSpeed*Time.fixedDeltaTime;
			// A descent that crosses eye height from above snaps onto it and stops there.
			if (fPreviousHeight >= PLAYER_EYES_HEIGHT)
			{
				if (transform.position.y <= PLAYER_EYES_HEIGHT)
				{
					m_fJumpSpeed = 0;
					transform.position = new Vector3(transform.position.x, PLAYER_EYES_HEIGHT, transform.position.z);
				}
			}
		}
		
		if (transform.position.y < PLAYER_FLOOR - 0.3f)
		{
			transform.position = new Vector3(transform.position.x, PLAYER_EYES_HEIGHT, transform.position.z);
		}
	}

	public float GetBallPositionHeuristic(Vector3 ballPosition)
	{


		float xF = 0;
		float yF = 0;
		float zF = 0;

		Vector3 relation = ballPosition - new Vector3(0, 0, Referee.GOAL_Z);

		// For a ball at x 3 and 15 from GOAL_Z, this gives 3 - 5.54 = -2.54.
		float fBallDistance = Mathf.Abs(ballPosition.x) - Mathf.Abs(relation.z)/15f*5.54f;

		xF = m_xCurve.GetValue(fBallDistance);

		yF = m_yCurve.GetValue(relation.y);

		zF = m_zCurve.GetValue(relation.z);


		return xF + yF + zF;

    }
}
