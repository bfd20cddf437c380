/*
 * Keeps a spawned effect on a target and removes it once game time passes a deadline, freezing its
 * particles while the game is paused. Begin sets the target, the offset from it and a deadline
 * destroyAfter seconds ahead; until Begin runs, the deadline is 0.
 */
using UnityEngine;

public class EffectFollowDestroy : MonoBehaviour {

	public float destroyAfter = 2.0f;

	private float destroyTime;
	private Transform target;
	private Vector3 targetOffset;
	private bool keepOffset;
	private bool paused;
	private GameController gameController;

	private void Start() {
		gameController = (GameController) FindObjectOfType(typeof(GameController));
	}

	private void Update() {
		if(gameController.gameState == GameController.GameState.Paused) {
			if(!paused) {
				foreach (ParticleSystem particleSystem in GetComponentsInChildren<ParticleSystem>()) {
					particleSystem.Pause();
				}
				paused = true;
			}
			return;
		}

		if(paused) {
			foreach (ParticleSystem particleSystem in GetComponentsInChildren<ParticleSystem>()) {
				particleSystem.Play();
			}
			paused = false;
		}

		// A destroyed target compares equal to null, so the effect then stays where it last was.
		if(target != null) {
			if(keepOffset)
				transform.position = target.position + targetOffset;
			else
				transform.position = target.position;
		}

		if(gameController.gameTime > destroyTime)
			Destroy(gameObject);
	}

	public void Begin(Transform followTarget, bool useOffset) {
		// Begin can run on a fresh instance before its Start, so the controller is also looked up
		// here.
		if(gameController == null) gameController = (GameController) FindObjectOfType(typeof(GameController));
		target = followTarget;
		keepOffset = useOffset;
		targetOffset = transform.position - followTarget.position;
		ResetDestroyTime();
	}

	public void ResetDestroyTime() {
		destroyTime = gameController.gameTime + destroyAfter;
	}
}
