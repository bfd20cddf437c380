/*
 * Pickup that drifts toward negative z at powerUpSpeed, blinks during its last powerUpBlinkTime
 * seconds, and destroys itself after powerUpLifetime. Touching the Player plays a sound, counts
 * the pickup, spawns a collect effect and removes the pickup, while PlayerController applies the
 * effect by reading its tag. Particles are paused and resumed with the game's pause state.
 */
using UnityEngine;

public class PowerUpController : MonoBehaviour {
    public float powerUpSpeed = 10f;
    public float powerUpLifetime = 4f;
    public float powerUpBlinkTime = 1f;

    public float initialBlinkInterval = 0.15f;
    public float lowestBlinkInterval = 0.1f;
    private bool blink = false;
    private float nextBlinkInterval;
    private float blinkTime;
    private float destroyTime;

    public GameObject collectEffectPrefab;

    private GameController gameController;
    private SFXController sfxController;
    private bool paused = false;

	// Use this for initialization
	void Start () {
        gameController = (GameController)FindObjectOfType(typeof(GameController));
        sfxController = (SFXController)FindObjectOfType(typeof(SFXController));
        destroyTime = gameController.gameTime + powerUpLifetime;
    }
	
	// Update is called once per frame
	void Update () {

        if(gameController.gameState == GameController.GameState.Paused) {
            if(paused) return;
            GetComponentInChildren<ParticleSystem>().Pause();
            paused = true;
            return;
        } else {
            if(paused) {
                GetComponentInChildren<ParticleSystem>().Play();
                paused = false;
            }
        }

        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - powerUpSpeed * Time.deltaTime);

        // Toggles mesh and particle visibility, starting hidden; nextBlinkInterval starts at 0, so
        // the first toggle comes as soon as the window opens. The interval shrinks by 0.01 each
        // toggle, for example 0.15, 0.14 and on down to the 0.1 floor.
        if(gameController.gameTime > destroyTime - powerUpBlinkTime && gameController.gameTime > nextBlinkInterval) {
            GetComponentInChildren<MeshRenderer>().enabled = blink;
            GetComponentInChildren<ParticleSystem>().renderer.enabled = blink;
            blink = !blink;
            nextBlinkInterval = gameController.gameTime + initialBlinkInterval;
            initialBlinkInterval -= 0.01f;
            if(initialBlinkInterval < lowestBlinkInterval) initialBlinkInterval = lowestBlinkInterval;
        }

        if(gameController.gameTime > destroyTime) {
            Destroy(gameObject);
        }
	}

    void OnTriggerEnter(Collider hitObject) {
        if(hitObject.gameObject.tag == "Player") {
            sfxController.PlayPickupSound();
            gameController.IncrementPowerUpsCollected();
            GameObject collectedEffect = (GameObject)Instantiate(collectEffectPrefab, transform.position, transform.rotation);
            // The collect effect is started with the pickup's speed negated.
            collectedEffect.GetComponent<MovingExplosion>().Begin(-powerUpSpeed,false);
            Destroy(gameObject);        
        }
    }
}
