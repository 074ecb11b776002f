using UnityEngine;
using UnityEngine.UI;
using System;

public class HUDFPS : MonoBehaviour
{

	public float updateInterval = 0.5f;

	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval


	Text fpstxt;
	// Use this for initialization
	void Start()
	{
		timeleft = updateInterval;
		fpstxt=this.gameObject.GetComponent<Text>();

	}


	//Update every frame

	void Update()
	{
		timeleft -=Time.deltaTime;
		// This averages per-frame rates scaled by timeScale, so the logged value drops to 0 while
		// timeScale is 0.
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		// Interval ended - log FPS and start new interval
		if (timeleft <= 0.0)
		{
			float fps=accum / frames;

			string format = System.String.Format("{0:F2} FPS",fps);


			Debug.Log("FPS-:"+format);
			
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}

}
