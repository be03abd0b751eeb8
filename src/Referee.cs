/*
 * Runs each corner round as a fixed-step state machine. WAITING lasts until the tracked head faces
 * the corner, and CORNERKICK lasts one second while the taker runs up. SHOT lasts until the
 * predicted contact time, then TO_GOAL scores the header and returns to WAITING after 5 s.
 * m_stateTime counts seconds in the current state and resets on every change. The goal streak in
 * SaveData sets the next kick's level through Player.GetCornerKick.
 */
using UnityEngine;

public class Referee : MonoBehaviour, IEditorInitialized {


	//TARGET
	public static Vector3 CORNERPOS = new Vector3(33.65f, 0.127f, 11.23f);

	public const float GOAL_Z = 11.42f;
	public const float GOAL_WIDTH = 3.46f;			
    public const float GOAL_HEIGHT = 2.465f;

	public const float GOAL_z = 11.196f;

	private const float CORNERKICK_TIME = 1f;

	/// <summary>
	/// HEAD has no case in FixedUpdate.
	/// </summary>
	enum e_states{WAITING, CORNERKICK, SHOT, HEAD, TO_GOAL};


	public Animator m_GoalKeeperAnimator;
	public HeadKickTrack m_headTrack;
	
	
	
	public SoccerBall m_soccerBall;

	public Player m_player;
	public CornerPlayer m_cornerPlayer;
	
	e_states m_state;
	float m_stateTime;

	// SHOT INFO
	bool m_bHeadShotInit;
	float m_hitTime;
	Vector3 m_posHit;

	float m_fLastTimePlayedHeyHere;

	float m_fKickRandomValue;
	bool m_bGoalDecided;

	public void EditorInitialize()
	{

	}

	// Use this for initialization
	void Start () {
	
		m_state = e_states.WAITING;
		m_stateTime = 0;
		m_bHeadShotInit = false;
		m_bGoalDecided = false;
		m_soccerBall.Initialize(new Player.CornerKick(0,Vector3.zero));
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 60;
	}
	
	void FixedUpdate () {
		m_stateTime += Time.fixedDeltaTime;

		switch (m_state)
		{
		case e_states.WAITING:
			UpdateWaiting();
			break;
		case e_states.CORNERKICK:
			UpdateCornerKick();
			break;
		case e_states.SHOT:
			UpdateShot();
			break;
		case e_states.TO_GOAL:
			UpdateToGoal();
			break;
		}
	}


	void UpdateWaiting()
	{

		Vector3 targetToCorner = (CORNERPOS - m_headTrack.transform.position).normalized;
		// The call plays in the last half second of each 5 s cycle, at most once every 4 s.
		if ( (m_stateTime % 5) > 4.5f && Time.time - m_fLastTimePlayedHeyHere > 4)
		{
			Singleton<SoundsMgr>.Get().SoundEvent(SoundsMgr.e_SoundEvents.HEYYOU);
			m_fLastTimePlayedHeyHere = Time.time;
		}
		// A dot product above 0.85 means the head faces within about 32 degrees of the corner.
		if (Vector3.Dot (m_headTrack.transform.forward, targetToCorner) > 0.85f)
		{
			// START CORNER KICK
			Vector3 ballPos;
			Vector3 ballSpeed;
			m_fKickRandomValue = Random.value;
			// The chosen kick is loaded only to predict contact time, position and velocity, then
			// reset to a still kick for the run-up. Player's contact time includes the one-second
			// run-up.
			m_soccerBall.Initialize(m_player.GetCornerKick(Singleton<SaveData>.Get().m_currentGoals ,m_fKickRandomValue));

			m_soccerBall.CalculateKickResult(out m_hitTime, out ballPos, out ballSpeed);
			m_soccerBall.Initialize(new Player.CornerKick(0,Vector3.zero));
			m_player.Initialize(ballPos, m_hitTime + CORNERKICK_TIME, CORNERKICK_TIME, ballSpeed);
			m_cornerPlayer.KickTime (CORNERKICK_TIME);
			m_state = e_states.CORNERKICK;
			m_stateTime = 0;
		}
	}

	void UpdateCornerKick()
	{
		if(m_stateTime > CORNERKICK_TIME)
		{
			m_state = e_states.SHOT;
			m_stateTime = 0;
			// The same streak and stored random value reproduce the kick that was predicted.
			m_soccerBall.Initialize(m_player.GetCornerKick(Singleton<SaveData>.Get().m_currentGoals, m_fKickRandomValue));
		}
	}

	void UpdateShot()
	{
		// m_hitTime counts from the start of SHOT, and InitKick fires KICK_TIME earlier so the
		// head's turn across the header is measured.
		if (m_stateTime >= (m_hitTime-HeadKickTrack.KICK_TIME) && !m_bHeadShotInit)
		{
			m_bHeadShotInit = true;
			m_headTrack.InitKick();
		}

		if(m_stateTime >= m_hitTime)
		{
			Handheld.Vibrate();
			m_soccerBall.HeadKick();
			m_state = e_states.TO_GOAL;
			m_stateTime = 0;
			m_bHeadShotInit = false;
		}
	}

	void UpdateToGoal()
	{
		// The outcome is decided once, when the ball passes 0.2 beyond GOAL_Z. Inside GOAL_WIDTH
		// and GOAL_HEIGHT extends the streak; anywhere else resets it.
		if (m_soccerBall.transform.position.z > GOAL_Z+0.2f && !m_bGoalDecided)
		{
			if (Mathf.Abs(m_soccerBall.transform.position.x) <= GOAL_WIDTH)
			{
				if (Mathf.Abs (m_soccerBall.transform.position.y) <= GOAL_HEIGHT)
				{
					Singleton<SaveData>.Get().m_currentGoals ++;

					m_GoalKeeperAnimator.SetTrigger("wrong");

					// GOAL!!
					Singleton<SoundsMgr>.Get().SoundEvent(SoundsMgr.e_SoundEvents.GOAL);
				}
				else
				{
					Singleton<SaveData>.Get().m_currentGoals = 0;
				}
			}
			else {
				Singleton<SaveData>.Get().m_currentGoals = 0;
			}
			m_bGoalDecided = true;
			if (Singleton<SaveData>.Get().m_currentGoals > Singleton<SaveData>.Get().m_recordGoals)
			{
				Singleton<SaveData>.Get().m_recordGoals = Singleton<SaveData>.Get().m_currentGoals;
				Singleton<SaveData>.Get().Save();
				Singleton<Analytics>.Get().LogRecord(Singleton<SaveData>.Get().m_recordGoals);
			}
		}
		// A ball still undecided after 4.5 s also breaks the streak.
		if (!m_bGoalDecided && m_stateTime > 4.5f)
		{
			Singleton<SaveData>.Get().m_currentGoals = 0;
		}
		if (m_stateTime > 5f)
		{
			m_state = e_states.WAITING;
			m_stateTime = 0;
			m_bGoalDecided = false;
		}
	}
}
