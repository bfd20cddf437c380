/*
 * Scrolls a material's texture offset by uvAnimationRate per second and pulses the renderer's
 * material alpha between 0 and 255. Both stop while the game is paused.
 */
using UnityEngine;

public class WavesAnimator : MonoBehaviour {

	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string textureName = "_MainTex";
	public int materialIndex;

	private Color32 fader;
	private float nextAlphaChangeTime;

	Vector2 uvOffset = Vector2.zero;

	private bool fadeDown = true;

	GameController gameController;

	void Start()
	{
	
		gameController = (GameController) FindObjectOfType(typeof(GameController));
	}

	void Update() 
	{
		
		if(gameController.gameState == GameController.GameState.Paused)
			return;

		if(gameController.gameTime > nextAlphaChangeTime)
		{

			fader = GetComponent<MeshRenderer>().renderer.material.color;

			// Works in int so steps past 0 or 255 can be clamped before casting back to byte. At
			// most one step of 5 happens per 0.017 s, so a full fade takes 51 steps, about 0.87 s
			// or longer.
			int tempAlpha = fader.a;

			if(fadeDown)
			{
				tempAlpha -= 5;

				if(tempAlpha <= 0)
				{
					fader.a = 0;
					fadeDown = false;
				}
				else
					fader.a = (byte) tempAlpha;
			}
			else
			{
				tempAlpha += 5;

				if(tempAlpha >= 255)
				{
					fader.a = 255;
					fadeDown = true;
				}
				else
					fader.a = (byte) tempAlpha;
			}

			GetComponent<MeshRenderer>().renderer.material.color = fader;
	
			nextAlphaChangeTime = gameController.gameTime + 0.017f;
		}

		 uvOffset += ( uvAnimationRate * Time.deltaTime );
         if (renderer.enabled)
         {
             renderer.materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
         }
     }
}
