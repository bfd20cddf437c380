/*
 * Drives the player ship each frame: it follows the game's pause state, plays a fade-in spawn
 * effect, moves the ship with the gamepad or one of three touch schemes, tilts it into turns, and
 * tracks hit points, the timed shield and the one-shot special weapon. The movement schemes turn
 * input into forward and strafe values for PerformMovement, which clamps the ship to the play
 * area, and HandleRolling turns the strafe value into a roll. Collisions arrive through
 * OnTriggerEnter, which applies damage or passes pickups to PlayerWeapon, GameController and the
 * shield logic. Timers are measured against gameController.gameTime, and Start must run first to
 * find the controllers and build the screen-scaled touch regions.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
    public float maxSpeed = 30f;
    public int maxHitPoints = 3;
    public int hitPoints = 3;
    public bool hasSpecialWeapon = false;
    public bool playerDead = false;
    public Material[] normalMaterials;
    public Material[] hitMaterials;

    /// <summary>
    /// Records that the particle system is already paused, so Pause and Play run once per change of
    /// state rather than every frame.
    /// </summary>
    private bool paused = false;
    /// <summary>
    /// Stays true until the spawn fade has finished; while it is true, ApplyDamage and ApplyHeal do
    /// nothing.
    /// </summary>
    private bool spawning = true;
    /// <summary>
    /// Spawn fade state: currentOscillation counts peaks reached, oscillationPoint is the alpha
    /// value (0 to 255) moved up and down, and oscillationRising gives the direction.
    /// </summary>
    private int currentOscillation = 0;
    public float oscillationSpeed = 10f;
    public int numberOfOscillations = 3;
    private bool oscillationRising = true;
    private float oscillationPoint = 0;

    /// <summary>
    /// takingDamage marks the hit flash; damageTimer is the gameTime when normal materials return;
    /// damageDelay is the gameTime before which new damage is ignored.
    /// </summary>
    private bool takingDamage;
    private float damageTimer;
    private float damageDelay;
    public float damageDelayLength = 0.2f;

    public bool shieldUp;
    /// <summary>
    /// shieldWarning marks that the drop effect has already been shown for this shield;
    /// shieldRefreshing makes HandleShield skip its checks.
    /// </summary>
    private bool shieldWarning = false;
    private bool shieldRefreshing = false;
    private float shieldWarningTime;
    /// <summary>
    /// ShieldUp uses the smaller of this and shieldDuration, so with the defaults (6 and 5) the
    /// warning comes 5 seconds in, the same moment the shield drops.
    /// </summary>
    private float shieldWarningDuration = 6f;
    private float shieldDownTime;
    public float shieldDuration = 5f;
    public GameObject shieldSpawnPrefab;
    public GameObject shieldDropPrefab;
    public GameObject shieldLoopPrefab;
    private GameObject currentShieldObject;
    private GameObject currentShieldWarningObject;

    public GameObject destroyEffect;
    public GameObject pointsPrefab;
    public GameObject messagePrefab;
    public GameObject damageIndicatorPrefab;

    /// <summary>
    /// The ship's x stays within -maxXPosition to maxXPosition, and its world z stays within 0 to
    /// maxYPosition.
    /// </summary>
    public float maxXPosition = 150f;
    public float maxYPosition = 100f;
    public float maxRoll = 30f;
    public float rollSpeed = 100f;
    /// <summary>
    /// Current roll in degrees, eased toward the target roll by HandleRolling.
    /// </summary>
    private float rollAmount;

    /// <summary>
    /// Touch anchors: touchAnchorX/Y are screen pixels for the dynamic stick; relativeAnchorX/Z is
    /// the world point under the finger at press time, and playerAnchorX/Z is where the ship was
    /// then.
    /// </summary>
    private int touchAnchorX;
    private int touchAnchorY;
    private float relativeAnchorX;
    private float relativeAnchorZ;
    private float playerAnchorX;
    private float playerAnchorZ;
    /// <summary>
    /// True while no touch is held, so the next press sets fresh anchors.
    /// </summary>
    private bool zeroPosition = true;
    private float relativeMultiplier = 1.3f;
    private bool useRelative = true;
    /// <summary>
    /// Within touchSlowThreshold pixels of the anchor there is no movement, and full speed is
    /// reached near touchFastThreshold; the anchor is dragged along once the finger is farther than
    /// touchAnchorThreshold, which is kept 4 above the fast threshold.
    /// </summary>
    private int touchSlowThreshold = 15;
	private int touchFastThreshold = 100;
	private int touchAnchorThreshold = 100+4;

    /// <summary>
    /// Scales a layout built for a 1080-pixel-tall screen; the Rects use a top-left origin, so
    /// mouse y is flipped before they are tested.
    /// </summary>
    private float screenRatio;
    private Rect leftRegionRect, rightRegionRect, topRegionRect, bottomRegionRect;
    private int regionWidth = 350;
    private int regionHeight = 200;

    private Rect specialWeaponContainer;

    public GameObject specialWeaponEffectPrefab;

    private GameController gameController;

    private SFXController sfxController;

    void Start () {
        gameController = (GameController)FindObjectOfType(typeof(GameController));
        sfxController = (SFXController)FindObjectOfType(typeof(SFXController));

        // Example: on a 720-pixel-tall screen the ratio is about 0.667, so the side regions are
        // about 233 pixels wide and the top and bottom regions about 133 pixels tall.
        screenRatio = Screen.height / 1080f;
        leftRegionRect = new Rect(0, 0, regionWidth * screenRatio, Screen.height);
        rightRegionRect = new Rect(Screen.width - regionWidth * screenRatio, 0, regionWidth * screenRatio, Screen.height);
        topRegionRect = new Rect(0,0,Screen.width, regionHeight * screenRatio);
        bottomRegionRect = new Rect(0,Screen.height - regionHeight * screenRatio, Screen.width, regionHeight * screenRatio);
        specialWeaponContainer = new Rect(Screen.width - 460 * screenRatio, 902 * screenRatio, 171 * screenRatio, 169 * screenRatio);
    }

    void Update () {

        // While paused, Update returns before any movement, damage or shield timing takes place.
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

        if(spawning) {
            HandleSpawnEffect();
        }

        // GameController picks the control scheme, and it is checked again each frame, so it can
        // change during play.
        switch(gameController.gameControls) {
            case GameControls.Gamepad:
                HandleMovement();
                break;
            case GameControls.TouchDynamic:
                // The dynamic scheme uses the relative mapping unless SetTouchThresholds has
                // turned it off.
                if(useRelative)
                    HandleMovementTouchRelative();
                else
                    HandleMovementTouchDynamic();
                break;
            case GameControls.TouchRegions:
                HandleMovementTouchRegion();
                break;
        }
        
        HandleLife();
        HandleShield();
        HandleSpecialWeapon();
    }

    /// <summary>
    /// Moves the alpha between about 5 and 250 at oscillationSpeed per second; each peak raises
    /// currentOscillation, and the first peak after it reaches numberOfOscillations restores
    /// normalMaterials and ends spawning. Example: with 3 oscillations the counter goes 1, 2, 3 on
    /// the first three peaks, and the fourth peak ends the effect; at speed 10 each rise from 5 to
    /// 250 takes about 24.5 seconds.
    /// </summary>
    private void HandleSpawnEffect() {
        if(oscillationRising && oscillationPoint < 250) {
            oscillationPoint += oscillationSpeed * Time.deltaTime;
        } else if(oscillationRising && oscillationPoint > 250f) {
            oscillationRising = false;
            if(currentOscillation < numberOfOscillations) {
                currentOscillation += 1;
            } else {
                spawning = false;
                GetComponent<MeshRenderer>().materials = normalMaterials;
                return;
            }
        } else if(!oscillationRising && oscillationPoint > 5f) {
            oscillationPoint -= oscillationSpeed * Time.deltaTime;
        } else if(!oscillationRising && oscillationPoint < 5f) {
            oscillationRising = true;
        }

        // Keeps the value within byte range before the cast below.
        oscillationPoint = Mathf.Clamp(oscillationPoint, 0f, 255f);

        // Read as Color32 so that alpha is a 0 to 255 byte that matches oscillationPoint.
        Color32 newColor = GetComponent<MeshRenderer>().renderer.materials[0].color;
        newColor.a = (byte)Mathf.RoundToInt(oscillationPoint);
        GetComponent<MeshRenderer>().materials[0].color = newColor;
    }

    /// <summary>
    /// Fires on Fire2 held, or on a Fire1 press this frame inside specialWeaponContainer, with
    /// mouse y flipped to the Rect's top-left origin.
    /// </summary>
    private void HandleSpecialWeapon() {
        if(hasSpecialWeapon) {
            if(Input.GetButton("Fire2")) {
                UseSpecialWeapon();
            } else if(Input.GetButtonDown("Fire1")) {
                if(specialWeaponContainer.Contains(new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y))) {
                    UseSpecialWeapon();
                }
            }
        }
    }

    private void UseSpecialWeapon() {
        // Clearing hasSpecialWeapon before the effects means the weapon goes off once per pickup,
        // even though Fire2 being held is checked every frame.
        if(!hasSpecialWeapon) return;

        sfxController.PlaySpecialWeaponSound();
        hasSpecialWeapon = false;
        Instantiate(specialWeaponEffectPrefab, transform.position, Quaternion.identity);
		// Every enemy projectile goes back to its pool, then every object tagged Enemy takes 50
		// damage.
		GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("EnemyProjectile");
		foreach (GameObject go in gameObjects) {
			go.GetComponent<Projectile>().Pool();
		}
        foreach(GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) {
            if(enemy != null) enemy.GetComponent<EnemyController>().ApplyDamage(50);
        }
        gameController.PlayerUsedSpecialWeapon();
    }

    /// <summary>
    /// Restores normal materials once the flash time has passed; playerDead makes sure
    /// DestroyPlayer runs once when hit points reach zero.
    /// </summary>
    private void HandleLife() {
        if(takingDamage) {
            if(gameController.gameTime > damageTimer) {
                GetComponent<MeshRenderer>().materials = normalMaterials;
                takingDamage = false;
            }
        }
        if(hitPoints <= 0 && !playerDead) {
            DestroyPlayer();
        }
    }

    public void DestroyPlayer() {
        sfxController.PlayExplosion();
        playerDead = true;
        GameObject explosion = (GameObject)Instantiate(destroyEffect, transform.position, transform.rotation);
        explosion.GetComponent<MovingExplosion>().Begin(0f, false);
    }

    /// <summary>
    /// Raw axes have no smoothing, so digital input gives -1, 0 or 1 at once.
    /// </summary>
    private void HandleMovement() {
        float forwardMove = Input.GetAxisRaw("Vertical"); 
        float strafeMove = Input.GetAxisRaw("Horizontal"); 

        PerformMovement(forwardMove, strafeMove);
        HandleRolling(strafeMove);
    }

    /// <summary>
    /// Virtual joystick: the anchor is set where the finger first lands, and the finger's offset
    /// from it, minus the dead zone, gives speeds from -1 to 1.
    /// </summary>
    private void HandleMovementTouchDynamic() {

        float forwardMove = 0f;
        float strafeMove = 0f;

        if(Input.GetButton("Fire1")) {

            int touchCurrentX = Mathf.RoundToInt(Input.mousePosition.x);
            int touchCurrentY = Mathf.RoundToInt(Input.mousePosition.y);

            if(zeroPosition) {
                touchAnchorX = touchCurrentX;
                touchAnchorY = touchCurrentY;
                zeroPosition = false;
            }

            // Drags the anchor so the finger is never more than touchAnchorThreshold from it.
            // Example with defaults: anchor x 300 and finger at 500 move the anchor to 396.
            if(touchCurrentX > touchAnchorX + touchAnchorThreshold)
                touchAnchorX = touchCurrentX - touchAnchorThreshold;
            else if (touchCurrentX < touchAnchorX - touchAnchorThreshold)
                touchAnchorX = touchCurrentX + touchAnchorThreshold;

            if(touchCurrentY > touchAnchorY + touchAnchorThreshold)
                touchAnchorY = touchCurrentY - touchAnchorThreshold;
            else if (touchCurrentY < touchAnchorY - touchAnchorThreshold)
                touchAnchorY = touchCurrentY + touchAnchorThreshold;

            // Keeps the anchor at least touchFastThreshold from each screen edge so that full
            // deflection is still possible there.
            touchAnchorX = Mathf.Clamp(touchAnchorX, 0 + touchFastThreshold, Screen.width - touchFastThreshold);
            touchAnchorY = Mathf.Clamp(touchAnchorY, 0 + touchFastThreshold, Screen.height - touchFastThreshold);

            int touchResolution = touchFastThreshold - touchSlowThreshold;

            // Example with defaults: resolution is 85, so a finger 30 pixels right gives
            // (30-15)/85 ≈ 0.18, and the largest offset of 104 gives 1.05, which is clamped to 1.
            if(touchCurrentX > touchAnchorX + touchSlowThreshold) {
                strafeMove =(float)(touchCurrentX - (touchAnchorX + touchSlowThreshold)) / touchResolution;
            } else if (touchCurrentX < touchAnchorX - touchSlowThreshold) {
                strafeMove = -((float)(touchAnchorX - touchSlowThreshold - touchCurrentX) / touchResolution);
            }

            if(touchCurrentY > touchAnchorY + touchSlowThreshold) {
                forwardMove = ((float)(touchCurrentY - (touchAnchorY + touchSlowThreshold)) / touchResolution);
            } else if (touchCurrentY < touchAnchorY - touchSlowThreshold) {
                forwardMove = -((float)(touchAnchorY - touchSlowThreshold - touchCurrentY) / touchResolution);
            }

            strafeMove = Mathf.Clamp(strafeMove, -1f, 1f);
            forwardMove = Mathf.Clamp(forwardMove, -1f, 1f);

            PerformMovement(forwardMove, strafeMove);

        } else {
            // Releasing the touch resets the anchor for the next press.
            zeroPosition = true;
        }

        // Runs even without a touch, so a strafe of 0 eases the roll back to level.
        HandleRolling(strafeMove);
    }

    /// <summary>
    /// Moves the ship by the finger's world-space movement since the press, scaled by
    /// relativeMultiplier, and sets the position directly with no maxSpeed limit.
    /// </summary>
    private void HandleMovementTouchRelative() {

        if(Input.GetButton("Fire1")) {

            int touchCurrentX = Mathf.RoundToInt(Input.mousePosition.x);
            int touchCurrentY = Mathf.RoundToInt(Input.mousePosition.y);

            // Projects the touch onto a point 20 units in front of the camera, so finger motion is
            // in the same world units as the ship.
            Vector3 currentTouchPosition = Camera.main.ScreenToWorldPoint(new Vector3(touchCurrentX, touchCurrentY, 20f));

            if(zeroPosition) {
                playerAnchorX = transform.position.x;
                playerAnchorZ = transform.position.z;
                relativeAnchorX = currentTouchPosition.x;
                relativeAnchorZ = currentTouchPosition.z;
                zeroPosition = false;
            }

            float playerNormalX = transform.position.x, playerNormalZ = transform.position.z;

            if(currentTouchPosition.x > relativeAnchorX) {
                // Example: with multiplier 1.3, a finger moved 10 units right puts the ship 13
                // units right of its anchor.
                playerNormalX = playerAnchorX + (currentTouchPosition.x - relativeAnchorX) * relativeMultiplier;
            } else if(currentTouchPosition.x < relativeAnchorX) {
                playerNormalX = playerAnchorX - (relativeAnchorX - currentTouchPosition.x) * relativeMultiplier;
            }

            if(currentTouchPosition.z > relativeAnchorZ) {
                playerNormalZ = playerAnchorZ + (currentTouchPosition.z - relativeAnchorZ) * relativeMultiplier;
            } else if(currentTouchPosition.z < relativeAnchorZ) {
                playerNormalZ = playerAnchorZ - (relativeAnchorZ - currentTouchPosition.z) * relativeMultiplier;
            }

            float playerNewX  = Mathf.Clamp(playerNormalX, -maxXPosition, maxXPosition);
            float playerNewZ  = Mathf.Clamp(playerNormalZ, 0f, maxYPosition);

            // When the clamp kicks in, both anchors move to the wall, so moving the finger back
            // moves the ship at once instead of first using up the overshoot.
            if(playerNewX != playerNormalX) {
                playerAnchorX = playerNewX;
                relativeAnchorX = currentTouchPosition.x;
            }

            if(playerNewZ != playerNormalZ) {
                playerAnchorZ = playerNewZ;
                relativeAnchorZ = currentTouchPosition.z;
            }

            transform.position = new Vector3(playerNewX, transform.position.y, playerNewZ);

        } else {
            zeroPosition = true;
        }

    }

    /// <summary>
    /// Holding inside a screen-edge region gives full speed in that direction; a corner lies in two
    /// regions and gives diagonal movement.
    /// </summary>
    private void HandleMovementTouchRegion() {

        float forwardMove = 0f;
        float strafeMove = 0f;

        if(Input.GetButton("Fire1")) {

            //Left & Right
            if(leftRegionRect.Contains(new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y))) {
                strafeMove = -1f;
            } else if(rightRegionRect.Contains(new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y))) {
                strafeMove = 1f;
            }

            //Up & Down
            if(topRegionRect.Contains(new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y))) {
                forwardMove = 1f;
            } else if(bottomRegionRect.Contains(new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y))) {
                forwardMove = -1f;
            }

            PerformMovement(forwardMove, strafeMove);
        }

        HandleRolling(strafeMove);
    }

    /// <summary>
    /// Moves at maxSpeed units per second times the input on each axis and clamps to the play area.
    /// Example: maxSpeed 30, forward 0.5 and 60 fps give 0.25 units per frame.
    /// </summary>
    private void PerformMovement(float forwardMove, float strafeMove) {

        if(forwardMove != 0f) {
            float newZPosition = transform.position.z + (forwardMove * (maxSpeed * Time.deltaTime));
            if(newZPosition > maxYPosition) newZPosition = maxYPosition;
            if(newZPosition < 0f) newZPosition = 0f;
            transform.position = new Vector3(transform.position.x, transform.position.y, newZPosition);
        }

        if(strafeMove != 0f) {
            float newXPosition = transform.position.x + (strafeMove * (maxSpeed * Time.deltaTime));
            if(newXPosition > maxXPosition) newXPosition = maxXPosition;
            if(newXPosition < -maxXPosition) newXPosition = -maxXPosition;
            transform.position = new Vector3(newXPosition, transform.position.y, transform.position.z);
        }

    }

    /// <summary>
    /// Aims for strafe times maxRoll degrees, snaps to it when within 100*deltaTime, and otherwise
    /// steps rollSpeed per second toward it without overshooting or passing ±maxRoll. Example:
    /// going from level to a full strafe with maxRoll 30 and rollSpeed 100 takes 0.3 seconds.
    /// </summary>
    private void HandleRolling(float strafeMove) {

        float moveRoll = strafeMove * maxRoll;

        if(Mathf.Abs(moveRoll - rollAmount) < 100f * Time.deltaTime) {
            rollAmount = moveRoll;
        } else if(rollAmount > moveRoll) {
            rollAmount -= rollSpeed * Time.deltaTime;
            if(rollAmount < moveRoll) rollAmount = moveRoll;
            if(rollAmount < -maxRoll) rollAmount = -maxRoll; 
        } else if(rollAmount < moveRoll) {
            rollAmount += rollSpeed * Time.deltaTime;
            if(rollAmount > moveRoll) rollAmount = moveRoll;
            if(rollAmount > maxRoll) rollAmount = maxRoll; 
        }

        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, -rollAmount);
    }

    /// <summary>
    /// The exact EnemyProjectile test has to come first, because that tag also contains "Enemy";
    /// any other tag containing "Enemy" does 1 damage.
    /// </summary>
    private void OnTriggerEnter(Collider hitObject) {
        if(hitObject.gameObject.tag == "EnemyProjectile") {
            ApplyDamage (hitObject.GetComponent<Projectile>().damage);
			hitObject.GetComponent<Projectile>().Pool();
        } else if(hitObject.gameObject.tag.Contains("Enemy")) {
            ApplyDamage(1);
        }

        // Pickups are matched by exact tag, separate from the damage check above.
        switch(hitObject.gameObject.tag) {
            case "ProjectilePowerUp" :                
                // The message appears only below stage 3, but UpgradeProjectiles is called in
                // every case and does nothing at the maximum stage.
                if(GetComponent<PlayerWeapon>().GetProjectileStage() < 3)
                    ((GameObject)Instantiate(messagePrefab, transform.position + Vector3.up * 5f, Quaternion.Euler(90,0,0))).GetComponent<PointsController>().Begin("More Bullets!",false);
                GetComponent<PlayerWeapon>().UpgradeProjectiles();
                break;
            case "DamagePowerUp" :
                // The type is read before upgrading, so the message names the next step;
                // RocketPower shows no message.
                ProjectileType type = GetComponent<PlayerWeapon>().GetProjectileType();
                switch(type) {
                    case ProjectileType.Normal: 
                        ((GameObject)Instantiate(messagePrefab, transform.position + Vector3.up * 5f, Quaternion.Euler(90,0,0))).GetComponent<PointsController>().Begin("Damage Up!",false);
                    break;
                    case ProjectileType.NormalPower : 
                        ((GameObject)Instantiate(messagePrefab, transform.position + Vector3.up * 5f, Quaternion.Euler(90,0,0))).GetComponent<PointsController>().Begin("Homing Rockets!",false);
                    break;
                    case ProjectileType.Rocket : 
                        ((GameObject)Instantiate(messagePrefab, transform.position + Vector3.up * 5f, Quaternion.Euler(90,0,0))).GetComponent<PointsController>().Begin("Damage Up!",false);
                    break;
                }
                GetComponent<PlayerWeapon>().UpgradeProjectilePower();
                break;
            case "HitPointPowerUp" :
                ApplyHeal(2);
                ((GameObject)Instantiate(messagePrefab, transform.position + Vector3.up * 5f, Quaternion.Euler(90,0,0))).GetComponent<PointsController>().Begin("HP UP!",false);
                break;
            case "LifePowerUp" :
                gameController.ExtraLife();
                ((GameObject)Instantiate(messagePrefab, transform.position + Vector3.up * 5f, Quaternion.Euler(90,0,0))).GetComponent<PointsController>().Begin("1 UP!",false);
                break;
            case "PointsPowerUp" :
                gameController.AddScore(100, false);
                ((GameObject)Instantiate(pointsPrefab, transform.position + Vector3.up * 5f, Quaternion.Euler(90,0,0))).GetComponent<PointsController>().Begin(""+100, true);
                break;
            case "ShieldPowerUp" :
                shieldRefreshing = true;
                ShieldUp();
                break;
            case "NukePowerUp" :
                // The message appears only when the weapon was not already held; picking one up
                // again just keeps the flag set.
                if(!hasSpecialWeapon)
                    ((GameObject)Instantiate(messagePrefab, transform.position + Vector3.up * 5f, Quaternion.Euler(90,0,0))).GetComponent<PointsController>().Begin("EMP Enabled!",false);
                hasSpecialWeapon = true;
                break;
        }
    }

    /// <summary>
    /// If the loop effect still exists, its destroy time is reset; otherwise new spawn and loop
    /// effects are created to follow the player. Any warning effect is removed and both timers
    /// start again.
    /// </summary>
    private void ShieldUp() {
        if(currentShieldObject != null) {
            currentShieldObject.GetComponent<EffectFollowDestroy>().ResetDestroyTime();
        } else {
            GameObject shieldSpawn = (GameObject)Instantiate(shieldSpawnPrefab, transform.position, transform.rotation);
            shieldSpawn.GetComponent<EffectFollowDestroy>().Begin(transform,false);

            currentShieldObject = (GameObject)Instantiate(shieldLoopPrefab, transform.position, transform.rotation);
            currentShieldObject.GetComponent<EffectFollowDestroy>().Begin(transform,false);
        }

        if(currentShieldWarningObject != null) {
            Destroy(currentShieldWarningObject.gameObject);
        }

        // Example: at gameTime 12 with the defaults, the shield drops at 17 and the warning also
        // appears at 17.
        shieldDownTime = gameController.gameTime + shieldDuration;
        shieldWarningTime = gameController.gameTime + Mathf.Min(shieldWarningDuration, shieldDuration);
        shieldWarning = false;
        shieldUp = true;
        shieldRefreshing = false;
    }

    /// <summary>
    /// After the warning time the loop effect is swapped for the drop effect once; after the down
    /// time shieldUp is cleared.
    /// </summary>
    private void HandleShield() {
        if(!shieldUp || shieldRefreshing) return;

        if(gameController.gameTime > shieldWarningTime && !shieldWarning) {
            shieldWarning = true;
            currentShieldWarningObject = (GameObject)Instantiate(shieldDropPrefab, transform.position, transform.rotation);
            currentShieldWarningObject.GetComponent<EffectFollowDestroy>().Begin(transform,false);
            Destroy(currentShieldObject.gameObject);
        }

        if(gameController.gameTime > shieldDownTime) {
            shieldUp = false;
        }
    }

    /// <summary>
    /// Ignored while spawning or shielded; otherwise a hit counts only when no flash is showing and
    /// damageDelay has passed, so hits less than damageDelayLength apart count once. Hit points
    /// never go below 0.
    /// </summary>
    private void ApplyDamage(int damageAmount) {

        if(spawning) return;

        if(shieldUp) return;

        if(!takingDamage && gameController.gameTime > damageDelay) {
            damageDelay = gameController.gameTime + damageDelayLength;
            sfxController.PlayPlayerImpactSound();
            if(hitPoints - damageAmount < 0) hitPoints = 0;
            else 
                hitPoints -= damageAmount;
            damageTimer = gameController.gameTime + 0.1f;
            takingDamage = true;
            GetComponent<MeshRenderer>().materials = hitMaterials;

            // The indicator is placed at z 120 and made to follow the camera.
            GameObject damageIndicator = (GameObject)Instantiate(damageIndicatorPrefab, new Vector3(transform.position.x, transform.position.y, 120f), Quaternion.identity);
            damageIndicator.GetComponent<EffectFollowDestroy>().Begin(Camera.main.transform,true);
        }
    }

    /// <summary>
    /// Ignored while spawning; capped at maxHitPoints, so with the default 3 a heal of 2 at 2 hit
    /// points gives 3.
    /// </summary>
    private void ApplyHeal(int healAmount) {
        if(spawning) return;
        if(hitPoints + healAmount > maxHitPoints) hitPoints = maxHitPoints;
        else
            hitPoints += healAmount;
    }

    /// <summary>
    /// Keeps the anchor threshold 4 above the fast threshold, as in the defaults, and also sets
    /// whether the dynamic scheme uses relative mapping.
    /// </summary>
    public void SetTouchThresholds(int slowThreshold, int fastThreshold, bool relative, float relativeMulti) {
        touchSlowThreshold = slowThreshold;
        touchFastThreshold = fastThreshold;
        touchAnchorThreshold = fastThreshold + 4;
        useRelative = relative;
        relativeMultiplier = relativeMulti;
    }
}
