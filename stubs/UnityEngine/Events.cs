// Stand-in for the Unity engine (not here): UnityEvent, only what the game calls.
using System;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		Action m_listeners;

		public void AddListener(Action listener) { m_listeners += listener; }

		public void Invoke() { m_listeners?.Invoke(); }
	}
}
