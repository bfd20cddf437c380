/*
 * Models one destructible part of a boss: it takes damage from player projectiles and contact,
 * flashes hit materials briefly, and runs its destruction effects once its hit points reach zero.
 * Damage is blocked until every part in shieldComponents has no hit points left.
 * CheckShieldComponents rechecks this each unpaused frame until it first succeeds. The owning
 * controller pushes projectile settings in through SetGunVariables and calls HandleShooting to
 * fire from each gun. All timing reads the game controller's gameTime, and pausing freezes the
 * child Animator on skinned meshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossComponent : MonoBehaviour {
	public int hitPoints = 1;
	private bool takingDamage;
	private float damageTimer;
	protected bool isDead;
	
	public bool skinnedMesh;
	public Material[] normalMaterials;
	public Material[] hitMaterials;
	public bool invulnerable;
	
    private float projectileSpeed = 10f;
    private int projectileDamage = 1;
    private float projectileLifetime = 2.0f;
	private ProjectileType projectileType;
	
	public List<GameObject> gunList;
	private GameObject enemyProjectilePool;
	
	public List<BossComponentInfo> shieldComponents;
	private bool shieldComponentsDestroyed;

	public GameObject destroyPrefab;
	
	
	private bool componentPaused;

	protected GameController gameController;
	protected SFXController sfxController;
	// Use this for initialization
	public virtual void Start () {
		gameController = (GameController)FindObjectOfType(typeof(GameController));
		sfxController = (SFXController)FindObjectOfType(typeof(SFXController));
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// The componentPaused flag makes the Animator speed change only on the frame the pause
		// state flips, not on every paused frame. Everything below is skipped while paused.
		if(gameController.gameState == GameController.GameState.Paused){
    		if(!componentPaused){
    			componentPaused = true;
				if(skinnedMesh){
					GetComponentInChildren<Animator>().speed = 0.0f;
				}
    		}
    		return;
    	}
    	else{
    		if(componentPaused){
    			componentPaused = false;
				if(skinnedMesh){
					GetComponentInChildren<Animator>().speed = 1.0f;
				}
    		}
    	}
		
		if(!invulnerable){
            if(takingDamage){
            	// Destruction waits until the 0.1-second hit flash set in ApplyDamage has ended,
            	// so the killing hit shows first. isDead limits HandleDestruction to a single
            	// call.
            	if(gameController.gameTime > damageTimer){
            		if(skinnedMesh){
						GetComponentInChildren<SkinnedMeshRenderer>().materials = normalMaterials;	
					}else{
						GetComponent<MeshRenderer>().materials = normalMaterials;	
					}
            		takingDamage = false;

            		if(hitPoints <= 0){
                        if(!isDead){
                            isDead = true;
                            HandleDestruction();
                        }         
                    }                    
            	}
            }
		}
		if(!shieldComponentsDestroyed){
			CheckShieldComponents();
		}
	
	}
	
	private void CheckShieldComponents(){
		// With an empty shieldComponents list this stays true, so the part can be damaged from its
		// first unpaused frame. Once set, the flag is never cleared.
		bool destroyedState = true;
		foreach (BossComponentInfo info in shieldComponents) {
			int infoHitPoints = info.bossComponentObject.GetComponent<BossComponent>().hitPoints;
			if( infoHitPoints > 0){
				destroyedState = false;
			}
		}
		if(destroyedState){
			shieldComponentsDestroyed = true;
		}
	}
	
	public void SetGunVariables(float componentProjectileSpeed, int componentProjectileDamage, float componentProjectileLifetime, GameObject componentProjectilePool, ProjectileType componentProjectileType){
		projectileSpeed = componentProjectileSpeed;
		projectileDamage = componentProjectileDamage;
		projectileLifetime = componentProjectileLifetime;
		projectileType = componentProjectileType;
		enemyProjectilePool = componentProjectilePool;
	}
	
	
	public void HandleShooting(){
		// Outside the game controller's active zone nothing fires and no sound plays.
		if(!gameController.isWithinActiveZone(transform.position)){
			return;
		}
		PlayProjectileSound();
		foreach (GameObject gun in gunList) {
			// Only the gun's yaw is kept and the spawn height is flattened to zero, so shots
			// travel on the horizontal plane.
			Vector3 bulletRotation = new Vector3(0,gun.transform.eulerAngles.y,0);
			Vector3 bulletPosition = new Vector3(gun.transform.position.x, 0f , gun.transform.position.z);
			enemyProjectilePool.GetComponent<EnemyProjectilePool>().GetProjectile(projectileType).GetComponent<Projectile>().Fire(bulletPosition, Quaternion.Euler(bulletRotation), projectileSpeed, projectileDamage, projectileLifetime, false, projectileType);
		}
	}
	
	private void PlayProjectileSound(){
		switch(projectileType){
			case ProjectileType.Normal:
				sfxController.PlayEnemyProjectileSound();
				break;
			case ProjectileType.Rocket:
				sfxController.PlayEnemyRocketSound();
	    		break;
    	}		
	}
	
	/// <summary>
	/// The object is hidden and untagged but not destroyed, and an explosion prefab is spawned in
	/// its place.
	/// </summary>
	public virtual void HandleDestruction(){
	    sfxController.PlayExplosion();
		if(skinnedMesh){
			GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
	    }else{
	    	GetComponentInChildren<MeshRenderer>().enabled = false;
	    }
		tag = "Untagged";
	    GameObject destroyClone = (GameObject)Instantiate(destroyPrefab, transform.position, transform.rotation);
		destroyClone.GetComponent<MovingExplosion>().Begin(0.0f, false);
	}
	
	public void ApplyDamage(int damageAmount){
		if(invulnerable){
			return;
		}
		// Hit points clamp at zero: 3 hit points taking 5 damage leave 0.
		if(hitPoints-damageAmount < 0){
			hitPoints = 0;
		}else{
			hitPoints = hitPoints-damageAmount;
		}
		// Further hits during the flash still lower hit points but do not restart the timer or
		// replay the impact sound.
		if(takingDamage){
			return;
		}
		else{
			sfxController.PlayImpactSound();
			damageTimer = gameController.gameTime + 0.1f;
			takingDamage = true;
			if(skinnedMesh){
				GetComponentInChildren<SkinnedMeshRenderer>().materials = hitMaterials;			
			}else{
				GetComponent<MeshRenderer>().materials = hitMaterials;	
			}
		}	
	}
	
	public void SetDead(bool deadState){
	    isDead = deadState;
	}
	
	void OnTriggerEnter(Collider hitObject){
		if(isDead){
			return;
		}
        if(hitObject.gameObject.tag == "PlayerProjectile"){
        	if(shieldComponentsDestroyed){
        		ApplyDamage(hitObject.GetComponent<Projectile>().damage);
        	}
    		// A player projectile is returned to its pool even while shields hold, so it is
    		// absorbed without doing damage.
    		hitObject.GetComponent<Projectile>().Pool();
        }
		if(hitObject.gameObject.tag == "Player"){
           	// Contact with the player deals one point, and only when no hit flash is running.
           	if(!takingDamage){
           		if(shieldComponentsDestroyed){
					ApplyDamage(1);
           		}
           }
        }
	}
	
}
