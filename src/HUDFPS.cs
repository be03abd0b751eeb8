/*
 * Shows a frame rate on a TextMesh by averaging the per-frame rates over each updateInterval and
 * then starting a fresh count.
 */
using UnityEngine;
 
public class HUDFPS : MonoBehaviour {

	public float updateInterval = 0.5F;

	public TextMesh text;

	private float accum   = 0f;
	private int   frames  = 0;
	private float timeleft;

	void Start()
	{
		timeleft = updateInterval;  
	}

	void Update()
	{
		timeleft -= Time.deltaTime;
		// For example, 30 frames of 1/60 s at timeScale 1 sum to 1800, which averages to 60.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		if(timeleft <= 0.0)
		{
			float fps = accum/frames;
			string format = string.Format("{0:F2} FPS", fps);

			text.text = format;
			
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
