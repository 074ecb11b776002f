/*
 * Draws a GUI progress bar every frame: a box with emptyTex, then fullTex in the same box, clipped
 * by an inner group that is size.x times barDisplay wide.
 */
using UnityEngine;

public class Progress : MonoBehaviour {

	public Vector2 pos = new Vector2(20,40);
	public Vector2 size = new Vector2(60,20);

	public float barDisplay; //current progress
	public Texture2D emptyTex;

	public Texture2D fullTex;
	private float posX;
	private float posY;
	public int levelNumber;
	// Use this for initialization
	void Start () {
		posX  = gameObject.transform.localPosition.x;
		posY = gameObject.transform.localPosition.y;
	}
	
	void OnGUI(){
		GUI.BeginGroup(new Rect(pos.x, pos.y, size.x, size.y));
		GUI.Box(new Rect(0,0, size.x,size.y),emptyTex);
		
		GUI.BeginGroup(new Rect(0,0, size.x * barDisplay, size.y));
		GUI.Box(new Rect(0,0, size.x,size.y ),fullTex);
		GUI.EndGroup();		
		GUI.EndGroup();
	}
	// Update is called once per frame
	void Update () {
		// At 10 seconds this gives 0.5, so 30 of the default 60 pixels show fullTex.
		barDisplay = (Time.time * 0.05f);
	}
}
