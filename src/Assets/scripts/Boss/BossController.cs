/*
 * Drives a multi-part boss through scripted maneuvers and firing modes, keeps damage from reaching
 * it while its listed parts survive, and plays a timed death sequence. Begin fills the maneuver
 * lists and passes projectile settings to each part; until Begin runs, triggers are ignored. Each
 * Update reports the combined hit points of the boss and its shield parts and marks shield parts
 * with none left as dead. It moves to phase two once every listed part is dead. HandleManeuvers
 * plays the intro maneuvers once and then cycles the current phase's list, while HandleShooting
 * fires according to the current maneuver's fire mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossController : EnemyController
{
	private BossPhase bossPhase;
	private BossManeuver currentBossManeuver;
	private List<BossManeuver> bossIntroManeuverList = new List<BossManeuver>();
	private List<BossManeuver> bossPhase1ManeuverList = new List<BossManeuver>();
	private List<BossManeuver> bossPhase2ManeuverList = new List<BossManeuver>();
	
	public List<BossComponentInfo> bossComponents;
	private bool blockingComponentsDestroyed;
	
	private float bossDeathDuration = 3f;
	private float bossDeathExplosionInterval = 0.25f;	
	private float bossDeathTime;
	private float bossDeathNextExplosion;
	
	private int currentManeuverId;
	
	private Vector3 targetPosition;
	
	public override void Start(){
		base.Start();
		// The boss bar starts from the core's hit points plus those of every shield part.
		gameController.SetBossSection(true, hitPoints+GetBossComponentHitpoints());
	}
	
	public override void HandleDestruction(){
		// Sets the timers read by HandleDeathSequence: the first extra explosion about 0.1 seconds
		// later, and final removal three seconds later.
		bossDeathTime = gameController.gameTime + bossDeathDuration;
		bossDeathNextExplosion = gameController.gameTime + 0.1f;
		scenarioManager.BossKilled();
	}
	
	// Update is called once per frame
	public override void Update () {
		gameController.SetBossHP(hitPoints+GetBossComponentHitpoints());
		
		// Once every entry in bossComponents is flagged dead, the boss switches to phase two
		// exactly once. The same flag also lets the core take damage and lets its own guns fire in
		// fire mode one.
		if(!blockingComponentsDestroyed){
			bool destroyedState = true;
			foreach (BossComponentInfo info in bossComponents) {
				if( info.isDead == false){
					destroyedState = false;
				}
			}
			if(destroyedState){
				SetPhase(BossPhase.phaseTwo);
			blockingComponentsDestroyed = true;
			}
		}
		base.Update();	
	}
	
	/// <summary>
	/// Sums hit points of shield parts only, and as a side effect flags each of them dead when it
	/// reaches zero. Parts not marked as shield are never flagged here.
	/// </summary>
	private int GetBossComponentHitpoints(){
		int totalHPApplicable = 0;
		foreach (BossComponentInfo info in bossComponents) {
			if(info.shieldComponent == true){
				int infoHitPoints = info.bossComponentObject.GetComponent<BossComponent>().hitPoints;
				totalHPApplicable += infoHitPoints;
				if( infoHitPoints <= 0){
					info.isDead = true;
				}	
			}
		}
		return totalHPApplicable;
	}
	
	public override void HandleDeathSequence(){
		// Explosions repeat every 0.25 seconds at a random x and z inside the collider bounds, 5
		// units above the boss. About twelve play during the three seconds before the final step.
		if(gameController.gameTime > bossDeathNextExplosion){
			ApplyDamage(0);
			sfxController.PlayExplosion();
			float randomPosX = Random.Range(collider.bounds.min.x, collider.bounds.max.x);
			float randomPosZ = Random.Range(collider.bounds.min.z, collider.bounds.max.z);
	    	GameObject destroyClone = (GameObject)Instantiate(destroyPrefab, new Vector3(randomPosX, transform.position.y+5f, randomPosZ), transform.rotation);
			destroyClone.GetComponent<MovingExplosion>().Begin(0.0f, false);
			bossDeathNextExplosion = gameController.gameTime + bossDeathExplosionInterval;
		}
		// Final step: two guaranteed loot rolls 13 units either side, a points popup, a last
		// explosion, then score and the boss-kill count are added before the boss object is
		// destroyed.
		if(gameController.gameTime > bossDeathTime){
			sfxController.PlayBossDeathSound();
			scenarioManager.LootRoll(transform.position + new Vector3(-13f, 0.0f, 0.0f), dropPercentage, 100f);
			scenarioManager.LootRoll(transform.position + new Vector3(13f, 0.0f, 0.0f), dropPercentage, 100f);
			GameObject pointsClone = (GameObject)Instantiate(pointsPrefab, transform.position, Quaternion.Euler(90f, 0.0f, 0.0f));
			pointsClone.GetComponent<PointsController>().Begin(""+enemyScore, true);
			GameObject destroyClone = (GameObject)Instantiate(destroyPrefab, transform.position, transform.rotation);
			destroyClone.GetComponent<MovingExplosion>().Begin(0.0f, false);
			gameController.AddScore(enemyScore, false);
			gameController.IncrementBossKills();
			Destroy(gameObject);	
		}
	}
	
	private void SetPhase(BossPhase newPhase){
		// Resetting the index makes a new phase start from its first maneuver.
		currentManeuverId = 0;
		bossPhase = newPhase;
	}
	
	public override void HandleManeuvers(){		

		if(maneuverUnderway == true){
			// Arrival means being within the distance covered in one frame at 200 units per
			// second. The boss then holds still until the maneuver's execution time has passed
			// since it began.
			if(Vector3.Distance(transform.position, currentBossManeuver.targetPosition) < 200f*Time.deltaTime){
				if(gameController.gameTime > maneuverStartTime + currentBossManeuver.maneuverExecutionTime){
					maneuverUnderway = false;
					return;
				}
				
			}else{
				transform.position += Vector3.Normalize(currentBossManeuver.targetPosition - transform.position)*moveSpeed*currentBossManeuver.movementSpeedFraction*Time.deltaTime;			
			}
			// LerpAngle clamps delta to 0..1, so rotation finishes after rotationExecutionTime.
			// For example, with 4 seconds, 2 seconds in, the yaw is halfway from its start to the
			// target.
			float delta = (gameController.gameTime - maneuverStartTime )/(currentBossManeuver.rotationExecutionTime);
			float xRot = Mathf.LerpAngle(startOrientation.x, currentBossManeuver.targetOrientation.x, delta);
			float yRot = Mathf.LerpAngle(startOrientation.y, currentBossManeuver.targetOrientation.y, delta);
			float zRot = Mathf.LerpAngle(startOrientation.z, currentBossManeuver.targetOrientation.z, delta);
			transform.rotation = Quaternion.Euler(new Vector3(xRot, yRot, zRot));
		}else{
			maneuverUnderway = true;
			// Intro maneuvers are consumed in order and never repeat. After them the phase list is
			// cycled, and the index wraps back to 0 past its end.
			if(bossIntroManeuverList.Count > 0){
				currentBossManeuver = bossIntroManeuverList[0];		
				bossIntroManeuverList.RemoveAt(0);

			}else{
				switch(bossPhase){
					case BossPhase.phaseOne:
						if(currentManeuverId >= bossPhase1ManeuverList.Count){
		                    currentManeuverId = 0;
		                }
		                currentBossManeuver = bossPhase1ManeuverList[currentManeuverId];	
						break;
					case BossPhase.phaseTwo:
						if(currentManeuverId >= bossPhase2ManeuverList.Count){
		                    currentManeuverId = 0;
		                }
		                currentBossManeuver = bossPhase2ManeuverList[currentManeuverId];	
						break;
				}
				currentManeuverId++;	
			}

	        // Capturing the start time and orientation here makes the rotation blend from wherever
	        // the previous maneuver left the boss.
	        maneuverStartTime = gameController.gameTime;
	        startOrientation = transform.rotation.eulerAngles;
		}	
	} 
	
	public override void HandleShooting(){
		if(currentBossManeuver == null || currentBossManeuver.maneuverFireMode == BossFireMode.noFireMode){
			return;
		}
		switch(currentBossManeuver.maneuverFireMode){
			case BossFireMode.fireModeOne:
				if(gameController.gameTime > shootTime){
		        	// While blocking parts live, each living part fires its own guns, subject to
		        	// that part's active-zone check. After they are gone, the core fires its own
		        	// guns with a sound.
		        	if(blockingComponentsDestroyed){
		        		PlayProjectileSound();
			        	foreach (GameObject gun in gunList) {
							Vector3 bulletRotation = new Vector3(0,gun.transform.eulerAngles.y,0);
							Vector3 bulletPosition = new Vector3(gun.transform.position.x, 0f , gun.transform.position.z);
							enemyProjectilePool.GetComponent<EnemyProjectilePool>().GetProjectile(projectileType).GetComponent<Projectile>().Fire(bulletPosition, Quaternion.Euler(bulletRotation), projectileSpeed, projectileDamage, projectileLifetime, false, projectileType);
						}
		        	}else{
			        	foreach(BossComponentInfo info in bossComponents){
			        		if(info.isDead == false){
			        			info.bossComponentObject.GetComponent<BossComponent>().HandleShooting();
			        		}
			        	}
		        	}
		        	shootTime = gameController.gameTime + shootDelay;
		        }
				break;
			case BossFireMode.fireModeTwo:
		        if(gameController.gameTime > shootTime){
		        	foreach (GameObject gun in gunList) {
						Vector3 bulletRotation = new Vector3(0,gun.transform.eulerAngles.y,0);
						Vector3 bulletPosition = new Vector3(gun.transform.position.x, 0f , gun.transform.position.z);
						enemyProjectilePool.GetComponent<EnemyProjectilePool>().GetProjectile(projectileType).GetComponent<Projectile>().Fire(bulletPosition, Quaternion.Euler(bulletRotation), projectileSpeed, projectileDamage, projectileLifetime, false, projectileType);
					}
		        	// Fire mode two fires the core guns without a sound at twice the rate: a
		        	// shootDelay of 1 second gives a volley every 0.5 seconds.
		        	shootTime = gameController.gameTime + (shootDelay * 0.5f);
		        }
				break;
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
	
	public override void OnTriggerEnter(Collider hitObject){	
		if(!initialized || isDying){
			return;
		}
        if(hitObject.gameObject.tag == "PlayerProjectile"){
        	if(blockingComponentsDestroyed){
        		ApplyDamage(hitObject.GetComponent<Projectile>().damage);
        	}
        	// Player projectiles are pooled whether or not they did damage.
        	hitObject.GetComponent<Projectile>().Pool();
        }
		if(hitObject.gameObject.tag == "Player"){
           	if(!takingDamage){
           		if(blockingComponentsDestroyed){
					ApplyDamage(1);
           		}
           }
        }
	}
	
	public override void Begin(EnemyInfo bossInfo){	
		enemyScore = bossInfo.enemyScore;
        // The pool is found by the tag carried in the info. Projectile speed, lifetime and type
        // keep this controller's own values and are copied unchanged to every part.
        enemyProjectilePool = GameObject.FindGameObjectWithTag(bossInfo.projectilePoolTag);
        
        projectileDamage = bossInfo.enemyProjectileDamage;
        
        foreach (BossComponentInfo info in bossComponents) {
           	info.bossComponentObject.GetComponent<BossComponent>().SetGunVariables(projectileSpeed, projectileDamage, projectileLifetime, enemyProjectilePool, projectileType);
        }

		// Two intro maneuvers, then three per phase. Phase two reuses phase one's target positions
		// and orientations with fire mode two.
		bossIntroManeuverList.Add(new BossManeuver(new Vector3(100f, -100f, 300f), new Vector3(0f, 0f, 0f), 1.0f, 1.0f, 0.1f, BossFireMode.noFireMode));
		bossIntroManeuverList.Add(new BossManeuver(new Vector3(0f, 0f, 300f), new Vector3(0f, 0f, 0f), 1.0f, 1.0f, 0.1f, BossFireMode.noFireMode));
		bossPhase1ManeuverList.Add(new BossManeuver(new Vector3(-100f, 0.0f, 180f), new Vector3(0f, 0f, 0f), 1.0f, 2f, 0.1f, BossFireMode.fireModeOne));
		bossPhase1ManeuverList.Add(new BossManeuver(new Vector3(100f, 0f, 180f), new Vector3(0f, -180.0f, 30f), 1.0f, 2f, 4.0f, BossFireMode.fireModeOne));
		bossPhase1ManeuverList.Add(new BossManeuver(new Vector3(0f, 0f, 80f), new Vector3(0f, 0f, -30f), 1.0f, 2f, 0.1f, BossFireMode.fireModeOne));
		
		bossPhase2ManeuverList.Add(new BossManeuver(new Vector3(-100f, 0.0f, 180f), new Vector3(0f, 0f, 0f), 1.8f, 2f, 0.1f, BossFireMode.fireModeTwo));
		bossPhase2ManeuverList.Add(new BossManeuver(new Vector3(100f, 0f, 180f), new Vector3(0f, -180.0f, 30f), 1.8f, 2f, 2.0f, BossFireMode.fireModeTwo));
		bossPhase2ManeuverList.Add(new BossManeuver(new Vector3(0f, 0f, 80f), new Vector3(0f, 0f, -30f), 1.8f, 2f, 0.1f, BossFireMode.fireModeTwo));
		
		// enemyMoveSpeed is truncated to a whole number. initialized is set last, so trigger
		// handling starts only after all setup is done.
		moveSpeed = (int)enemyMoveSpeed;
		initialized = true;
	}
	
    public override void CheckBounds(){
        //Do nothing. This allows the boss to wander through the entire zone, not just 
        //have it hidden in the later screens of the zone.
    }
	
}
