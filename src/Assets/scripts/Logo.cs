/*
 * Draws a logo texture over the whole screen, scaled to fit, and loads the named level once
 * logoTime seconds pass or Fire1 is pressed.
 */
using UnityEngine;

public class Logo : MonoBehaviour {

	public Texture2D logoValralio;
    public string levelToLoad;
	public float logoTime = 5.0f;
	
	private float waitTime;
	private bool initialized;

	// Use this for initialization
	private void Start () {
		// The deadline is absolute, counted from when Start runs.
		waitTime = Time.time + logoTime;
		initialized = true;
	}
	
	// Update is called once per frame
	private void Update () {
		if(!initialized)
			return;
		
		if(Time.time > waitTime || Input.GetButtonDown("Fire1")) {
			Application.LoadLevel (levelToLoad);
		}
	}
	
	private void OnGUI() {
		GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), logoValralio, ScaleMode.ScaleToFit);
	}
}
