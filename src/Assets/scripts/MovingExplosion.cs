/*
 * Moves an effect object briefly and destroys it after destroyAfter seconds of game time, pausing
 * and resuming its child particle systems with the game. A spawner passes speed and movement mode
 * through Begin, and without that call the object stays still.
 */
using UnityEngine;

public class MovingExplosion : MonoBehaviour {

	public float destroyAfter = 0.5f;
	
	private float destroyTime;
	private float currentSpeed;
	private bool paused;
	private bool initialized;
	private bool isStructure;
	private GameController gameController;


	private void Start() {
        gameController = (GameController) FindObjectOfType(typeof(GameController));

		destroyTime = gameController.gameTime + destroyAfter;
		initialized = true;
	}
	
	private void Update() {
		if(!initialized)
			return;
		
		switch(gameController.gameState) {
		case GameController.GameState.Paused:
			if(!paused) {
                // The paused flag makes pausing and resuming happen once per change of state
                // rather than every frame.
                foreach (ParticleSystem particleSystem in GetComponentsInChildren<ParticleSystem>()) {
                    particleSystem.Pause();
                }
				paused = true;
			}
			
			break;
		default:
			if(paused) {
				foreach (ParticleSystem particleSystem in GetComponentsInChildren<ParticleSystem>()) {
					particleSystem.Play();
				}
				paused = false;
			}
		
			if(isStructure) {
				transform.position += -Vector3.forward * (currentSpeed * Time.deltaTime);
			} else {	
				transform.position += transform.forward * currentSpeed * Time.deltaTime;
				// Slows by 1 unit per second each second, so a speed of 3 would take 3 seconds to
				// stop.
				currentSpeed = Mathf.MoveTowards(currentSpeed, 0.0f, Time.deltaTime);
			}
		
			if(gameController.gameTime > destroyTime)
				Destroy(gameObject);
			
			break;
		}
	}
	
	public void Begin(float speed, bool structure) {
		currentSpeed = speed;
		isStructure = structure;
	}
}
