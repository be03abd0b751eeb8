// Stands in for the engine's scene and the headset: builds the corner scene in code, runs the frame
// loop and turns the head for each corner given, an aim in degrees right (+) or left (-) of the goal.
using System;
using System.Globalization;
using UnityEngine;

if (args.Length == 0)
{
	Console.WriteLine("usage: dotnet run --project example -- <aim in degrees>...   e.g. 0 -8 40");
	return;
}
CornerScene scene = new CornerScene();
// Looking at the goal, the player is called to the corner.
scene.LookFor(6f, () => CornerScene.GOAL_CENTRE);
foreach (string arg in args)
{
	if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float fAim))
	{
		Console.WriteLine(scene.PlayCorner(fAim));
	}
	else
	{
		Console.WriteLine("'" + arg + "' is not a number of degrees: skipped");
	}
}
Console.WriteLine("HUD: " + scene.m_fpsText.text);

public class CornerScene {
	public static readonly Vector3 GOAL_CENTRE = new Vector3(0, 1.2f, Referee.GOAL_Z);

	public Player m_player;
	public HeadKickTrack m_head;
	public SoccerBall m_ball;
	public CornerPlayer m_cornerPlayer;
	public Animator m_goalKeeper;
	public TextMesh m_fpsText;
	public Referee m_referee;

	/// <summary>
	/// What the scene file holds: the head (camera) with Player and HeadKickTrack, the ball, the corner
	/// taker, the goalkeeper, the HUD and the referee. The ball comes before the referee so that it moves
	/// in a step before the referee reads it.
	/// </summary>
	public CornerScene()
	{
		EngineLoop.Clear();
		GameObject head = new GameObject("Head");
		m_player = head.AddComponent<Player>();
		m_head = head.AddComponent<HeadKickTrack>();
		m_player.m_cornerKicksPerLevel = new Player.MultiDimensionalCornerKick[] {
			Level(new Player.CornerKick(0f, new Vector3(-19.5f, 9.6f, -7.2f)), new Player.CornerKick(3f, new Vector3(-19.2f, 9.6f, -9f))),
			Level(new Player.CornerKick(5f, new Vector3(-18.7f, 9.2f, -11.9f)), new Player.CornerKick(-4f, new Vector3(-22.4f, 9.2f, -3.3f))),
			Level(new Player.CornerKick(8f, new Vector3(-19.8f, 8.8f, -13.9f)), new Player.CornerKick(-8f, new Vector3(-23.1f, 8.8f, -1.3f))),
			Level(new Player.CornerKick(12f, new Vector3(-21.2f, 8.4f, -16f)), new Player.CornerKick(-12f, new Vector3(-26f, 8.4f, -1.7f))),
		};
		// Best: the ball inside the cone in front of the goal, at heading height, about 11 m out.
		m_player.m_xCurve = Curve(new float[] {0f, 4f}, new float[] {1f, -4f});
		m_player.m_yCurve = Curve(new float[] {1.6f, 2.1f, 2.6f}, new float[] {-3f, 2f, -3f});
		m_player.m_zCurve = Curve(new float[] {-16f, -11.4f, -6f}, new float[] {-1f, 1f, -1f});

		m_ball = new GameObject("SoccerBall").AddComponent<SoccerBall>();
		m_ball.m_player = m_player;
		m_ball.m_headTrack = m_head;
		m_player.m_soccerBall = m_ball;

		m_cornerPlayer = new GameObject("CornerPlayer").AddComponent<CornerPlayer>();
		m_cornerPlayer.m_animator = m_cornerPlayer.gameObject.AddComponent<Animator>();
		m_cornerPlayer.m_initPos = Referee.CORNERPOS + new Vector3(0.5f, -0.127f, 0.3f);
		m_cornerPlayer.m_endPos = Referee.CORNERPOS + new Vector3(3.5f, -0.127f, -2f);
		m_cornerPlayer.transform.position = m_cornerPlayer.m_endPos;

		m_goalKeeper = new GameObject("GoalKeeper").AddComponent<Animator>();

		GameObject hud = new GameObject("HUD");
		hud.AddComponent<HUDFPS>().text = m_fpsText = hud.AddComponent<TextMesh>();

		m_referee = new GameObject("Referee").AddComponent<Referee>();
		m_referee.m_GoalKeeperAnimator = m_goalKeeper;
		m_referee.m_headTrack = m_head;
		m_referee.m_soccerBall = m_ball;
		m_referee.m_player = m_player;
		m_referee.m_cornerPlayer = m_cornerPlayer;
	}

	static Player.MultiDimensionalCornerKick Level(params Player.CornerKick[] kicks)
	{
		return new Player.MultiDimensionalCornerKick { a = kicks };
	}

	static ResponseCurve Curve(float[] inputs, float[] values)
	{
		return new ResponseCurve { m_inputs = inputs, m_values = values };
	}

	bool BallAtCorner()
	{
		return (m_ball.transform.position - Referee.CORNERPOS).magnitude == 0f;
	}

	/// <summary>Runs frames for the given seconds, the head turned each frame towards the target.</summary>
	public void LookFor(float fSeconds, Func<Vector3> target)
	{
		float fEnd = Time.time + fSeconds;
		while (Time.time < fEnd)
		{
			m_head.transform.rotation = Quaternion.FromToRotation(Vector3.forward, target() - m_head.transform.position);
			EngineLoop.RunFrame();
		}
	}

	/// <summary>
	/// Looks at the corner flag until the ball is kicked, follows it and, 0.2 s before contact, turns
	/// to the aim; once the referee's five seconds after the header are over, tells what came of it.
	/// </summary>
	public string PlayCorner(float fAim)
	{
		int nGoalsBefore = Singleton<SaveData>.Get().m_currentGoals;
		// The referee puts the ball on the corner when called; it rests there until the kick.
		while (!BallAtCorner())
		{
			LookFor(EngineLoop.FRAME_TIME, () => Referee.CORNERPOS);
		}
		while (BallAtCorner())
		{
			LookFor(EngineLoop.FRAME_TIME, () => Referee.CORNERPOS);
		}
		m_ball.CalculateKickResult(out float fContactTime, out _, out _);
		LookFor(fContactTime - 0.2f, () => m_ball.transform.position);
		float fYaw = fAim*MathF.PI/180f;
		Vector3 toGoal = GOAL_CENTRE - m_head.transform.position;
		Vector3 aim = m_head.transform.position + new Vector3(toGoal.x*MathF.Cos(fYaw) + toGoal.z*MathF.Sin(fYaw), toGoal.y, toGoal.z*MathF.Cos(fYaw) - toGoal.x*MathF.Sin(fYaw));
		LookFor(5.3f, () => aim);
		SaveData saveData = Singleton<SaveData>.Get();
		return string.Format(CultureInfo.InvariantCulture, "corner aimed {0} degrees: {1}, streak {2}, record {3}",
			fAim, saveData.m_currentGoals > nGoalsBefore ? "goal" : "miss", saveData.m_currentGoals, saveData.m_recordGoals);
	}
}
