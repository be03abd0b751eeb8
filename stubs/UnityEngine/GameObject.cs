// Stand-in for the Unity engine (not here): objects, components and the frame loop, only what the game
// calls. The renderer is not here: Animator prints its changes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Position, rotation and scale are plain fields with no parent, unlike Unity, where Transform
	/// is a Component in a hierarchy.
	/// </summary>
	public class Transform
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 forward { get { return rotation*Vector3.forward; } }
	}

	public class GameObject
	{
		public string name;
		public Transform transform = new Transform();

		public GameObject(string name) { this.name = name; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			component.transform = transform;
			if (component is MonoBehaviour behaviour)
			{
				EngineLoop.Add(behaviour);
			}
			return component;
		}
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform;
	}

	public class MonoBehaviour : Component
	{
	}

	public class Animator : Component
	{
		Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value)
		{
			if (!m_floats.TryGetValue(name, out float old) || old != value)
			{
				Console.WriteLine("Animator " + gameObject.name + ": " + name + " = " + value);
			}
			m_floats[name] = value;
		}

		public void SetTrigger(string name) { Console.WriteLine("Animator " + gameObject.name + ": trigger " + name); }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class HideInInspector : Attribute { }

	public class SerializeField : Attribute { }

	/// <summary>
	/// The engine's loop: Awake when a component is added, Start before its first step, FixedUpdate at
	/// every fixed step, Update every frame of 1/60 s.
	/// </summary>
	public static class EngineLoop
	{
		public const float FRAME_TIME = 1f/60f;

		static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> s_toStart = new List<MonoBehaviour>();
		static double s_time, s_fixedTime;

		internal static void Add(MonoBehaviour behaviour)
		{
			s_behaviours.Add(behaviour);
			s_toStart.Add(behaviour);
			Call(behaviour, "Awake");
		}

		/// <summary>Forgets every component, for a new scene.</summary>
		public static void Clear()
		{
			s_behaviours.Clear();
			s_toStart.Clear();
		}

		public static void RunFrame()
		{
			MonoBehaviour[] toStart = s_toStart.ToArray();
			s_toStart.Clear();
			CallAll(toStart, "Start");

			s_time += FRAME_TIME;
			Time.deltaTime = Time.fixedDeltaTime;
			while (s_fixedTime + Time.fixedDeltaTime <= s_time)
			{
				s_fixedTime += Time.fixedDeltaTime;
				Time.time = Time.fixedTime = (float)s_fixedTime;
				CallAll(s_behaviours.ToArray(), "FixedUpdate");
			}
			Time.time = (float)s_time;
			// Time.timeScale scales only this Update deltaTime here. Time.time and the fixed steps
			// advance unscaled, unlike Unity, where scaled time slows both and a scale of 0 stops
			// FixedUpdate.
			Time.deltaTime = FRAME_TIME*Time.timeScale;
			CallAll(s_behaviours.ToArray(), "Update");
		}

		static void CallAll(MonoBehaviour[] behaviours, string method)
		{
			foreach (MonoBehaviour behaviour in behaviours)
			{
				Call(behaviour, method);
			}
		}

		static void Call(MonoBehaviour behaviour, string method)
		{
			behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
		}
	}
}
