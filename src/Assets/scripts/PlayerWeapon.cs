/*
 * Fires the player's guns while Fire1 is held and keeps two upgrade tracks: a gun stage that picks
 * which list of muzzle objects fire, and a projectile type with its damage. Each volley takes one
 * projectile from PlayerProjectilePool per muzzle and launches it along that muzzle's yaw.
 * PlayerController calls the upgrade methods and getters when pickups are collected, and
 * GameController is told when the second of the two tracks reaches its top. Firing waits until
 * Start has set initialized.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerWeapon : MonoBehaviour {
    public float fireDelay = 0.1f;
    private float fireTime;
    public float projectileSpeed = 250f;
    public float projectileLifetime = 1.4f;
    /// <summary>
    /// Each entry is a muzzle whose position and yaw set where a projectile starts and which way it
    /// goes.
    /// </summary>
    public List<GameObject> gunListOne;
    public List<GameObject> gunListTwo;
    public List<GameObject> gunListThree;
    public int initialProjectileDamage = 1;
    private ProjectileType currentProjectileType;
    private List<GameObject> currentGunList;
    private int projectileDamage;
    /// <summary>
    /// Starts at 2 to match gunListTwo in Start, so with the default maximum only one stage upgrade
    /// is available.
    /// </summary>
    private int projectileStage = 2;
    public int maxProjectileStage = 3;

    private GameController gameController;
    private PlayerProjectilePool playerProjectilePool;

    private SFXController sfxController;

    private bool initialized = false;

	// Use this for initialization
	void Start () {
        gameController = (GameController)FindObjectOfType(typeof(GameController));
        playerProjectilePool = (PlayerProjectilePool)FindObjectOfType(typeof(PlayerProjectilePool));
        sfxController = (SFXController)FindObjectOfType(typeof(SFXController));
        projectileDamage = initialProjectileDamage;
        // The first shot is held back 0.5 seconds after Start.
        fireTime = gameController.gameTime + 0.5f;
        currentGunList = gunListTwo;
        initialized = true;
    }

    /// <summary>
    /// Raises the stage up to maxProjectileStage and switches the muzzle list; reaching stage 3
    /// while already at RocketPower reports the full upgrade.
    /// </summary>
    public void UpgradeProjectiles() {
        if(projectileStage < maxProjectileStage) {
            projectileStage += 1;
            switch(projectileStage) {
                case 1 : currentGunList = gunListOne;
                    break;
                case 2 : currentGunList = gunListTwo;
                    break;
                case 3 : 
                    currentGunList = gunListThree;
                    if(currentProjectileType == ProjectileType.RocketPower) {
                        gameController.PlayerFullyUpgraded();
                    }
                    break;
            }   
        }
    }

    /// <summary>
    /// Steps Normal (the default damage) to NormalPower (2), to Rocket (1), to RocketPower (2); any
    /// other type is left unchanged.
    /// </summary>
    public void UpgradeProjectilePower() {
        switch(currentProjectileType) {
            case ProjectileType.Normal :
                currentProjectileType = ProjectileType.NormalPower;
                projectileDamage = 2;
                break;
            case ProjectileType.NormalPower :
                currentProjectileType = ProjectileType.Rocket;
                projectileDamage = 1;
                break;
            case ProjectileType.Rocket :
                currentProjectileType = ProjectileType.RocketPower;
                projectileDamage = 2;
                if(projectileStage == 3) {
                    gameController.PlayerFullyUpgraded();
                }
                break;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(gameController.gameState == GameController.GameState.Paused || !initialized) return;
        if(Input.GetButton("Fire1")) { //Firing
            // fireTime is pushed on by fireDelay for each volley, so the default 0.1 gives up to
            // 10 volleys a second.
            if(gameController.gameTime > fireTime) {
                PlayProjectileSound();
                foreach(GameObject go in currentGunList) {
                    fireTime = gameController.gameTime + fireDelay;
                    // Only the muzzle's yaw and x/z are kept, with y set to 0, so projectiles fly
                    // flat in the play plane.
                    Vector3 fireRotation = new Vector3(0,go.transform.eulerAngles.y,0);
                    Vector3 firePosition = new Vector3(go.transform.position.x, 0, go.transform.position.z);
                    playerProjectilePool.GetProjectile().GetComponent<Projectile>().Fire(firePosition, Quaternion.Euler(fireRotation), projectileSpeed, projectileDamage, projectileLifetime, false, currentProjectileType);
                }
            }
        }
	}

    private void PlayProjectileSound() {
        switch(currentProjectileType) {
            case ProjectileType.Normal : 
                sfxController.PlayPlayerProjectileSound();
                break;
            case ProjectileType.NormalPower : 
                sfxController.PlayPlayerProjectileSound();
                break;
            case ProjectileType.Rocket : 
                sfxController.PlayPlayerRocketSound();
                break;
            case ProjectileType.RocketPower : 
                sfxController.PlayPlayerRocketSound();
                break;
        }
    }

    public ProjectileType GetProjectileType() {
        return currentProjectileType;
    }

    public int GetProjectileStage() {
        return projectileStage;
    }
}
