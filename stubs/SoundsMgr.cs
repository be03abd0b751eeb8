// Stand-in for the game's sound manager: the sounds and the speaker are not here, so each sound event
// is printed.
using UnityEngine;

public class SoundsMgr {
	public enum e_SoundEvents {REFEREE, KICK, HEYYOU, GOAL};

	public void SoundEvent(e_SoundEvents soundEvent)
	{
		Debug.Log("Sound: " + soundEvent);
	}
}
