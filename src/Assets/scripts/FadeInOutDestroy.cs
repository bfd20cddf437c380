/*
 * Fades the mesh material's alpha up to 255 in steps of 10, then back down, and destroys the
 * object at zero. Steps follow GameController game time and stop while the game is paused.
 */
using UnityEngine;

public class FadeInOutDestroy : MonoBehaviour {
	
	private Color32 fader;
	private bool fadeDown;
	private float nextAlphaChangeTime;
	private GameController gameController;

	private void Start() {
		gameController = (GameController) FindObjectOfType(typeof(GameController));
	}

	private void Update() {
		if(gameController.gameState == GameController.GameState.Paused)
			return;
		
		if(gameController.gameTime > nextAlphaChangeTime) {
			fader = GetComponent<MeshRenderer>().renderer.material.color;
			// Work in int so adding or subtracting 10 can pass 0 or 255 before it is clamped back
			// into a byte.
			int currentColour = fader.a;
			if(fadeDown) {
				currentColour -= 10;
				if(currentColour <= 0) {
					fader.a = 0;
					fadeDown = false;
					// destroy self
					Destroy(gameObject);
				} else {
					fader.a = (byte) currentColour;
				}
			} else {
				currentColour += 10;
				if(currentColour >= 255) {
					fader.a = 255;
					fadeDown = true;
				} else {	
					fader.a = (byte) currentColour;
				}
			}
		
			GetComponent<MeshRenderer>().renderer.material.color = fader;
		
			nextAlphaChangeTime = gameController.gameTime + 0.017f;
		}
	}
}
