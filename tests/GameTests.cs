/*
 * Drives the game's components through the stub engine loop and checks what they do: each test
 * builds objects, advances time with EngineLoop.RunFrame and asserts positions, flags, returned
 * values or printed lines. Time, Input.acceleration, the PlayerPrefs cache, the SaveData singleton
 * and the console writer outlive a test. So tests count time from the clock's current value and
 * reset what they rely on.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// One class, so that the tests take the engine loop one at a time.
public class GameTests {
	/// <summary>
	/// Runs when the test assembly loads. PlayerPrefs reads its file once and caches it, so the
	/// path must change before the first SaveData is built. GetTempFileName creates an empty file,
	/// which reads as no saved values.
	/// </summary>
	[ModuleInitializer]
	internal static void KeepPrefsAside()
	{
		PlayerPrefs.filePath = Path.GetTempFileName();
	}

	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts with no components left
	/// over. Time keeps running, which is why checks count from Time.time or Time.fixedTime.
	/// </summary>
	public GameTests()
	{
		EngineLoop.Clear();
	}

	/// <summary>
	/// Runs 1/60 s frames until Time.time is fSeconds later. The 0.001 margin absorbs float
	/// rounding, so RunFor(0.55f) runs 33 frames and rounding cannot add one more.
	/// </summary>
	static void RunFor(float fSeconds)
	{
		float fEnd = Time.time + fSeconds;
		while (Time.time < fEnd - 0.001f)
		{
			EngineLoop.RunFrame();
		}
	}

	/// <summary>
	/// Console.SetOut redirects every later Console.WriteLine, including the stub Debug.Log and
	/// Animator lines, and stays in place after the test.
	/// </summary>
	static StringWriter CaptureOutput()
	{
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		return output;
	}

	/// <summary>
	/// Yaw(90) maps forward (0, 0, 1) to (1, 0, 0). Positive degrees turn towards +x, with no tilt.
	/// </summary>
	static Quaternion Yaw(float fDegrees)
	{
		float f = fDegrees*MathF.PI/180f;
		return Quaternion.FromToRotation(Vector3.forward, new Vector3(MathF.Sin(f), 0, MathF.Cos(f)));
	}

	[Fact]
	public void HudShowsFramesPerSecond()
	{
		GameObject hud = new GameObject("HUD");
		TextMesh text = hud.AddComponent<TextMesh>();
		hud.AddComponent<HUDFPS>().text = text;
		RunFor(0.55f);
		Assert.Equal("60.00 FPS", text.text);
	}

	[Fact]
	public void ScaleAnimationPulsesThenStopsAndRestores()
	{
		GameObject button = new GameObject("Button");
		button.transform.localScale = new Vector3(2, 2, 2);
		ScaleAnimation animation = button.AddComponent<ScaleAnimation>();
		animation.Animate();
		float fMin = 2f, fMax = 0f;
		for (int i = 0; i < 70; i++)
		{
			EngineLoop.RunFrame();
			fMin = Math.Min(fMin, button.transform.localScale.x);
			fMax = Math.Max(fMax, button.transform.localScale.x);
		}
		Assert.Equal(1.4f, fMin, 0.01f);
		Assert.Equal(2f, fMax, 0.01f);

		animation.m_maxAnimationTime = 0.5f;
		RunFor(0.55f);
		Assert.False(animation.m_bAnimated);
		Assert.Equal(2f, button.transform.localScale.x);

		// Stopped by hand, a new animation gets the whole time limit again.
		animation.Animate();
		RunFor(0.3f);
		animation.StopAnimation();
		// 0.3 + 0.3 s exceeds the 0.5 s limit, so a still-running animation shows that the second
		// Animate restarted the count.
		animation.Animate();
		RunFor(0.3f);
		Assert.True(animation.m_bAnimated);
	}

	[Fact]
	public void InteractableForwardsEachEventToItsListeners()
	{
		Interactable interactable = new GameObject("Button").AddComponent<Interactable>();
		string calls = "";
		interactable.m_OnClick.AddListener(() => calls += "hit ");
		interactable.m_OnEnter.AddListener(() => calls += "enter ");
		interactable.m_OnExit.AddListener(() => calls += "exit ");
		interactable.Hit();
		interactable.Enter();
		interactable.Exit();
		Assert.Equal("hit enter exit ", calls);
	}

	[Fact]
	public void CornerPlayerRunsUpKicksAndWalksBack()
	{
		StringWriter output = CaptureOutput();
		CornerPlayer taker = new GameObject("CornerPlayer").AddComponent<CornerPlayer>();
		taker.m_animator = taker.gameObject.AddComponent<Animator>();
		taker.m_initPos = new Vector3(30, 0, 10);
		taker.m_endPos = new Vector3(34, 0, 6);
		// Runs one frame first so CornerPlayer's Start has run. In the stub, Start waits for the
		// next RunFrame and would otherwise come after KickTime.
		EngineLoop.RunFrame();
		taker.KickTime(1f);
		RunFor(0.5f);
		// This is half of the 1 s given to KickTime. 32 is midway between initPos.x 30 and
		// endPos.x 34, and the kick sound has not played yet.
		Assert.Equal(32f, taker.transform.position.x, 0.05f);
		Assert.DoesNotContain("KICK", output.ToString());
		RunFor(0.55f);
		Assert.Contains("Sound: KICK", output.ToString());
		RunFor(2f);
		Assert.Equal(34f, taker.transform.position.x);
		Assert.Equal(6f, taker.transform.position.z);
	}

	[Fact]
	public void HeadKickTrackMeasuresTheTurn()
	{
		HeadKickTrack head = new GameObject("Head").AddComponent<HeadKickTrack>();
		EngineLoop.RunFrame();
		head.InitKick();
		// With the head left at identity, a later turn of 35 degrees is expected to give 0.5 and a
		// turn of 70 degrees the full 1.
		RunFor(HeadKickTrack.KICK_TIME);
		head.transform.rotation = Yaw(35f);
		Assert.Equal(0.5f, head.GetNormalizedAngleSpeed(), 0.01f);
		head.transform.rotation = Yaw(70f);
		Assert.Equal(1f, head.GetNormalizedAngleSpeed(), 0.01f);
		head.EndKick();
		Vector3 turned = head.KickRotation()*Vector3.forward;
		Assert.Equal(head.transform.forward.x, turned.x, 0.001f);
		Assert.Equal(head.transform.forward.z, turned.z, 0.001f);

		// Pushed forward in head space, the acceleration is taken negated along the head's forward.
		Input.acceleration = new Vector3(0, 0, -2);
		Vector3 acc = head.GetAccKickVector();
		Input.acceleration = Vector3.zero;
		Assert.Equal(2f*head.transform.forward.x, acc.x, 0.001f);
		Assert.Equal(2f*head.transform.forward.z, acc.z, 0.001f);
	}

	[Fact]
	public void PlayerPicksTheKickLevelFromTheStreak()
	{
		Player player = new CornerScene().m_player;
		Player.MultiDimensionalCornerKick[] levels = player.m_cornerKicksPerLevel;
		// Assert.Same checks the very CornerKick instance from the scene's table, so a copy with
		// equal values would fail.
		Assert.Same(levels[1].a[0], player.GetCornerKick(2, 0f));
		Assert.Same(levels[3].a[0], player.GetCornerKick(6, 0f));
		// 33 wraps to 2.
		Assert.Same(levels[1].a[0], player.GetCornerKick(33, 0f));
		Assert.Same(levels[0].a[1], player.GetCornerKick(0, 1f));
	}

	[Fact]
	public void PlayerRunsAndJumpsToTheKickThenReturns()
	{
		Player player = new CornerScene().m_player;
		EngineLoop.RunFrame();
		Vector3 kick = new Vector3(1f, 2.15f, -1f);
		float fKickTime = Time.fixedTime + 2.5f;
		player.Initialize(kick, 2.5f, 1f, new Vector3(-20f, -6f, -5f));
		float fHighest = 0f;
		while (Time.fixedTime < fKickTime)
		{
			EngineLoop.RunFrame();
			fHighest = Math.Max(fHighest, player.transform.position.y);
		}
		Vector3 miss = player.transform.position - kick;
		Assert.True(new Vector3(miss.x, 0, miss.z).magnitude < 0.2f, "away from the kick by " + miss.magnitude);
		Assert.True(fHighest > Player.PLAYER_EYES_HEIGHT + 0.2f, "highest " + fHighest);

		RunFor(10f);
		Assert.True((player.transform.position - player.m_initialPlayerPos).magnitude < 0.1f);
	}

	[Fact]
	public void BallHeuristicSumsTheThreeCurves()
	{
		Player player = new GameObject("Head").AddComponent<Player>();
		player.m_xCurve = new ResponseCurve { m_inputs = new float[] {-2f, 0f}, m_values = new float[] {0f, 1f} };
		player.m_yCurve = new ResponseCurve { m_inputs = new float[] {0f, 4f}, m_values = new float[] {0f, 4f} };
		player.m_zCurve = new ResponseCurve { m_inputs = new float[] {-20f, -10f, 0f}, m_values = new float[] {10f, 20f, 0f} };
		// Relation (4, 2, -15): distance 4 - 5.54 = -1.54 gives 0.23; height 2 gives 2; depth -15 gives 15.
		Assert.Equal(17.23f, player.GetBallPositionHeuristic(new Vector3(4f, 2f, -3.58f)), 0.001f);
		// Beyond the ends each curve holds its end value: 0 + 4 + 10.
		Assert.Equal(14f, player.GetBallPositionHeuristic(new Vector3(0f, 9f, -30f)), 0.001f);
	}

	[Fact]
	public void BallFliesToTheBestPointItPredicts()
	{
		CornerScene scene = new CornerScene();
		SoccerBall ball = scene.m_ball;
		EngineLoop.RunFrame();
		ball.Initialize(scene.m_player.m_cornerKicksPerLevel[1].a[0]);
		ball.CalculateKickResult(out float fTime, out Vector3 predicted, out Vector3 speed);
		Assert.Equal(Referee.CORNERPOS.x, ball.transform.position.x);
		float fBest = scene.m_player.GetBallPositionHeuristic(predicted);
		float fStart = Time.fixedTime;
		// A 1/60 s frame holds at most one 0.02 s fixed step, so this loop stops on the exact step
		// of the predicted best point. The real flight uses the same Step, so it ends within 0.001
		// of that point.
		while (Time.fixedTime - fStart < fTime - 0.001f)
		{
			EngineLoop.RunFrame();
			Assert.True(scene.m_player.GetBallPositionHeuristic(ball.transform.position) <= fBest);
		}
		Assert.True((ball.transform.position - predicted).magnitude < 0.001f);
		Assert.True(speed.y < 0);
		while (ball.transform.position.y > Referee.CORNERPOS.y)
		{
			EngineLoop.RunFrame();
			Assert.True(scene.m_player.GetBallPositionHeuristic(ball.transform.position) <= fBest);
		}
		// Landed, it rolls on the ground.
		RunFor(0.5f);
		Assert.Equal(Referee.CORNERPOS.y, ball.transform.position.y);
	}

	[Fact]
	public void QuickerHeadTurnSendsTheBallFasterAlongTheHead()
	{
		CornerScene scene = new CornerScene();
		EngineLoop.RunFrame();
		// Turned left, away from the corner flag, so that the referee does not start a corner.
		Vector3 slow = Header(scene, -10f), quick = Header(scene, -70f);
		Assert.True(quick.magnitude > slow.magnitude + 10f, "slow " + slow.magnitude + ", quick " + quick.magnitude);
		// The yaw turns are level, and SoccerBall.Step holds the ball at CORNERPOS.y, cancelling
		// the fall. So the flight stays along the head's forward.
		Assert.True(Vector3.Dot(quick.normalized, scene.m_head.transform.forward) > 0.999f);
	}

	static Vector3 Header(CornerScene scene, float fTurn)
	{
		scene.m_ball.Initialize(new Player.CornerKick(0, Vector3.zero));
		scene.m_head.transform.rotation = Quaternion.identity;
		scene.m_head.InitKick();
		RunFor(HeadKickTrack.KICK_TIME);
		scene.m_head.transform.rotation = Yaw(fTurn);
		scene.m_ball.HeadKick();
		float fStart = Time.fixedTime;
		RunFor(0.1f);
		// Dividing by the elapsed fixed time rather than 0.1 matters because only fixed steps move
		// the ball.
		return (scene.m_ball.transform.position - Referee.CORNERPOS)/(Time.fixedTime - fStart);
	}

	[Fact]
	public void SavedRecordIsReadBack()
	{
		SaveData saveData = new SaveData();
		saveData.m_recordGoals = 7;
		saveData.Save();
		Assert.Equal(7, new SaveData().m_recordGoals);
	}

	[Fact]
	public void CornerHeadedAtTheGoalScoresAndWideMisses()
	{
		// The singleton SaveData lives for the whole run. One built after SavedRecordIsReadBack
		// would read a record of 7, so the streak and the record are set to 0.
		Singleton<SaveData>.Get().m_currentGoals = 0;
		Singleton<SaveData>.Get().m_recordGoals = 0;
		StringWriter output = CaptureOutput();
		CornerScene scene = new CornerScene();
		Assert.Equal("corner aimed 0 degrees: goal, streak 1, record 1", scene.PlayCorner(0f));
		Assert.Contains("Animator GoalKeeper: trigger wrong", output.ToString());
		Assert.Contains("Sound: GOAL", output.ToString());
		Assert.Contains("Analytics: record 1", output.ToString());
		// A fresh SaveData reading 1 shows that the new record went through PlayerPrefs.
		Assert.Equal(1, new SaveData().m_recordGoals);
		Assert.Equal("corner aimed 40 degrees: miss, streak 0, record 1", scene.PlayCorner(40f));
	}
}
