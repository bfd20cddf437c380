/*
 * Boss enemy built on EnemyController. Shield components must all die before the hull takes
 * damage, and their death switches the boss to phase two. Begin builds the maneuver lists and sets
 * initialized. HandleManeuvers plays the two intro maneuvers once and then loops the current
 * phase's list. HandleShooting fires according to the active maneuver's fire mode. Each frame the
 * combined hull and shield hit points go to the GameController, and destruction runs a timed
 * series of explosions before loot, score and removal of the boss object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable so each boss component can be assigned and flagged in the inspector.
/// </summary>
[System.Serializable]
public class BossComponentInfo
{
		public GameObject bossComponentObject;
	
		public bool	shieldComponent;
	
		/// <summary>
		/// Set by GetBossComponentHitpoints once a shield component's hit points reach zero or
		/// below. Shooting, targeting and the phase check skip dead components.
		/// </summary>
		public	bool	isDead;
}

/// <summary>
/// One leg of the boss path. It holds a world target position, a target Euler orientation, a speed
/// multiplier on moveSpeed, the seconds over which to rotate, and the minimum seconds before the
/// leg may end. It also carries the fire mode to use while the leg runs.
/// </summary>
public class BossManeuver
{
		public Vector3	targetPosition;
	
		public Vector3	targetOrientation;
	
		public float	movementSpeedFraction;
	
		public	float	rotationExecutionTime;
	
		public	float	maneuverExecutionTime;
	
		public	BossFireMode maneuverFireMode;

		public BossManeuver(Vector3 position, Vector3 orientation, float speed, float rotExecTime, float execTime, BossFireMode fireMode)
		{
				targetPosition = position;
			
				targetOrientation = orientation;
			
				movementSpeedFraction = speed;
			
				rotationExecutionTime = rotExecTime;
			
				maneuverExecutionTime = execTime;
			
				maneuverFireMode = fireMode;
		}
}

public class WormBossController : EnemyController
{
		public		List<BossComponentInfo> bossComponents;
	
		private		BossPhase		bossPhase;
	
		private		BossManeuver	currentBossManeuver;
	
		private		List			<BossManeuver> bossIntroManeuverList = new List<BossManeuver>(); 
	
		private		List			<BossManeuver> bossPhase1ManeuverList = new List<BossManeuver>();  
	
		private		List			<BossManeuver> bossPhase2ManeuverList = new List<BossManeuver>();  
	
		/// <summary>
		/// Becomes true once every component is dead. After that the hull accepts damage and
		/// fireModeOne has nothing left to fire.
		/// </summary>
		private		bool			blockingComponentsDestroyed;
	
		/// <summary>
		/// Game time at which the death sequence finishes and the boss is removed.
		/// </summary>
		private		float			bossDeathTime;
	
		private		float			bossDeathDuration = 3.0f;
	
		private		float			bossDeathNextExplosion;
	
		private		float			bossDeathExplosionInterval = 0.25f;
	
		/// <summary>
		/// Index of the next maneuver in the current phase list; SetPhase resets it to 0.
		/// </summary>
		private		int				currentManeuverId;
	
		private		Vector3			targetPosition;
	
		/// <summary>
		/// Registers the boss section with the total of hull and shield hit points so the display
		/// starts full.
		/// </summary>
		public override void Start()
		{
				base.Start();
			
				gameController.SetBossSection(true, hitPoints + GetBossComponentHitpoints());
		}
	
		/// <summary>
		/// Starts the death sequence: the first explosion comes 0.1 s later and the final removal
		/// bossDeathDuration (3 s) later. The scenario manager is told of the kill immediately.
		/// </summary>
		public override void HandleDestruction()
		{
				bossDeathTime = gameController.gameTime + bossDeathDuration;
			
				bossDeathNextExplosion = gameController.gameTime + 0.1f;
			
				scenarioManager.BossKilled();
		}
	
		
		/// <summary>
		/// GetBossComponentHitpoints also refreshes the isDead flags, so the call on the next line
		/// must stay before the phase check.
		/// </summary>
		public override void Update ()
		{
				gameController.SetBossHP(hitPoints + GetBossComponentHitpoints());
			
				if (!blockingComponentsDestroyed)
				{
						bool phase2 = true;

						foreach (BossComponentInfo component in bossComponents)
						{
								if (!component.isDead)
									phase2 = false;
						}
		
						// The switch to phase two happens once: blockingComponentsDestroyed stops
						// this check from running again, so the maneuver index is not reset every
						// frame.
						if (phase2)
						{
								SetPhase(BossPhase.phaseTwo);
						
								blockingComponentsDestroyed = true;
						}
				}
				
				base.Update();
				
		}
	
		/// <summary>
		/// Sums hit points of shield components only and marks any at zero or below as dead. For
		/// example, components at 10 and 0 give 10, and the second one is flagged dead.
		/// </summary>
		private int GetBossComponentHitpoints()
		{
				int value = 0;
			
				foreach (BossComponentInfo component in bossComponents)
				{
						if (component.shieldComponent)
						{
								int hp = component.bossComponentObject.GetComponent<BossComponent>().hitPoints;
								value += hp;
							
								if (hp <= 0)
								{
										component.isDead = true;
								}
						}
				}
			
				return value;
		}
	
		/// <summary>
		/// Every bossDeathExplosionInterval (0.25 s) until bossDeathTime, an explosion appears at a
		/// random x and z inside the collider bounds, 5 units above the boss. With the 3 s duration
		/// that gives about a dozen blasts before the final payout.
		/// </summary>
		public override void HandleDeathSequence()
		{
			if (gameController.gameTime > bossDeathNextExplosion)
			{
					ApplyDamage(0);
				
					sfxController.PlayExplosion();
					
					float randomStartPositionX = Random.Range(collider.bounds.min.x, collider.bounds.max.x);
					float randomStartPositionZ = Random.Range(collider.bounds.min.z, collider.bounds.max.z);
					
					GameObject newExplosion = Instantiate(destroyPrefab, new Vector3(randomStartPositionX, transform.position.y+5, randomStartPositionZ), transform.rotation) as GameObject;
					
					newExplosion.GetComponent<MovingExplosion>().Begin(0.0f, false);
				
					bossDeathNextExplosion = gameController.gameTime + bossDeathExplosionInterval;
			}
			
			if (gameController.gameTime > bossDeathTime)
			{
				sfxController.PlayBossDeathSound();

				// Roll for powerups
				scenarioManager.LootRoll(transform.position + new Vector3(-13,0,0), dropPercentage, 100.0f);
				scenarioManager.LootRoll(transform.position + new Vector3(13,0,0), dropPercentage, 100.0f);

				// Create a points explosion.
				GameObject newPoints = Instantiate(pointsPrefab, transform.position, Quaternion.Euler(90,0,0)) as GameObject;
				
				// Concatenating with an empty string turns the integer score into the text shown.
				newPoints.GetComponent<PointsController>().Begin(""+enemyScore, true);
			
				GameObject newExplosion = Instantiate(destroyPrefab, transform.position, transform.rotation) as GameObject;
			
				newExplosion.GetComponent<MovingExplosion>().Begin(0.0f, false);
			
				gameController.AddScore(enemyScore, false);
			
				gameController.IncrementBossKills();

				// Destroy the parent that contains the components as well as this boss controller.
				Destroy(gameObject);
			}
		}
	
		/// <summary>
		/// Resetting the index makes the new phase start from its first maneuver.
		/// </summary>
		void SetPhase(BossPhase newPhase)
		{
				currentManeuverId = 0;
			
				bossPhase = newPhase;
		}
	
		/// <summary>
		/// While a maneuver runs, the boss moves straight toward its target at moveSpeed times the
		/// speed fraction, and its rotation is interpolated from where the maneuver started. The
		/// leg ends only when the boss is close and maneuverExecutionTime has passed. When no
		/// maneuver is running, the next one is chosen and its start time and orientation are
		/// recorded.
		/// </summary>
		public override void HandleManeuvers()
		{
				if (maneuverUnderway)
				{
						// Check to see if we have reached the target position
						if (Vector3.Distance(transform.position, currentBossManeuver.targetPosition) < 4+(moveSpeed*currentBossManeuver.movementSpeedFraction*Time.deltaTime))
						{
								if (gameController.gameTime > maneuverStartTime + currentBossManeuver.maneuverExecutionTime)
								{
										// Ensure correct target orientation.
										transform.rotation = Quaternion.Euler(currentBossManeuver.targetOrientation);
									
										maneuverUnderway = false;
										return;
								}
						}
						else
						{
								Vector3 moveDirection = Vector3.Normalize(currentBossManeuver.targetPosition - transform.position);
				
								transform.position += moveDirection * (moveSpeed*currentBossManeuver.movementSpeedFraction)*Time.deltaTime;
						}
					
						// Handle orientation
						float delta = (gameController.gameTime - maneuverStartTime)/currentBossManeuver.rotationExecutionTime;

						float xRot = Mathf.LerpAngle(startOrientation.x, currentBossManeuver.targetOrientation.x, delta);
						float yRot = Mathf.LerpAngle(startOrientation.y, currentBossManeuver.targetOrientation.y, delta);
						float zRot = Mathf.LerpAngle(startOrientation.z, currentBossManeuver.targetOrientation.z, delta);
					
						transform.rotation = Quaternion.Euler(new Vector3(xRot, yRot, zRot));
				}
				else
				{
						maneuverUnderway = true;
					
						// Check through the intro maneuvers first; otherwise handle boss phase maneuvers.
						if (bossIntroManeuverList.Count > 0)
						{
								currentBossManeuver = bossIntroManeuverList[0];
						
								bossIntroManeuverList.RemoveAt(0);
						}
						else
						{
								switch (bossPhase)
								{
										// Figure out the maneuver.
										case BossPhase.phaseOne:
										// The index wraps only when the next maneuver is picked.
										// With ten entries, ids 0 to 9 play, and then id 10 wraps
										// to 0.
										if (currentManeuverId >= bossPhase1ManeuverList.Count)
												currentManeuverId = 0;
										
										currentBossManeuver = bossPhase1ManeuverList[currentManeuverId];
										break;
								
										case BossPhase.phaseTwo:
										if (currentManeuverId >= bossPhase2ManeuverList.Count)
												currentManeuverId = 0;
										
										currentBossManeuver = bossPhase2ManeuverList[currentManeuverId];
										break;
								}
							
								currentManeuverId++;
						}
					
						// Handle maneuver execution time transition factors
						maneuverStartTime = gameController.gameTime;
						
						startOrientation = transform.rotation.eulerAngles;
				}
		}
	
		public override void HandleShooting()
		{
			
						// No shot is taken before the first maneuver is chosen or during legs set
						// to noFireMode.
						if (currentBossManeuver == null || currentBossManeuver.maneuverFireMode == BossFireMode.noFireMode) return;
					
						switch (currentBossManeuver.maneuverFireMode)
						{
								// Triple sided fire
								case BossFireMode.fireModeOne:
								// Each living component fires through its own HandleShooting,
								// using the gun settings it received in Begin. Once every
								// component is dead, the timer still advances but nothing fires.
								if (gameController.gameTime > shootTime)
								{
										// Execute weapon component fire.
										if (!blockingComponentsDestroyed)
										{
												foreach (BossComponentInfo component in bossComponents)
												{
													if (!component.isDead)
														component.bossComponentObject.GetComponent<BossComponent>().HandleShooting();
												}
										}
					
										shootTime = gameController.gameTime + shootDelay;
								}
								break;
								
								// Quad rifle fire
								case BossFireMode.fireModeTwo:
								if (gameController.gameTime > shootTime)
								{
										// Hull guns fire only while the boss is inside the active
										// zone, but the timer resets either way.
										bool inZone = gameController.isWithinActiveZone(transform.position);
			
										if (inZone)
										{
												PlayProjectileSound();
												
												foreach (GameObject gun in gunList)
												{
														// Each gun fires along its own yaw, flattened to the
														// y = 0 plane, using a projectile drawn from the
														// shared pool.
														Vector3 gunOrientation = new Vector3(0, gun.transform.eulerAngles.y, 0);
				
														Vector3 startPosition = new Vector3(gun.transform.position.x, 0, gun.transform.position.z);
				
														enemyProjectilePool.GetComponent<EnemyProjectilePool>().GetProjectile(projectileType).GetComponent<Projectile>().Fire(startPosition, Quaternion.Euler(gunOrientation), projectileSpeed, projectileDamage, projectileLifetime, false, projectileType);
												}
										}
			
										// The hull guns fire faster than the components: a
										// shootDelay of 2 s gives a 1.5 s interval.
										shootTime = gameController.gameTime + shootDelay * 0.75f;
								}
								break;
						}

				
		}
	
		/// <summary>
		/// The sound matches the projectile type; any other type plays nothing.
		/// </summary>
		private void PlayProjectileSound()
		{
				switch (projectileType)
				{
						case ProjectileType.Normal:
						sfxController.PlayEnemyProjectileSound();
						break;
			
						case ProjectileType.Rocket:
						sfxController.PlayEnemyRocketSound();
						break;
				}
		}
	
		/// <summary>
		/// Collisions are ignored until Begin has finished or while the boss is dying. Player
		/// projectiles are always returned to their pool, but they damage the hull only once the
		/// shields are gone.
		/// </summary>
		public override void OnTriggerEnter(Collider hitObject)
		{
				if (!initialized || isDying == true) return;
			
				if (hitObject.gameObject.tag == "PlayerProjectile")
				{
						if (blockingComponentsDestroyed)
							ApplyDamage(hitObject.GetComponent<Projectile>().damage);
					
						hitObject.GetComponent<Projectile>().Pool();
				}
			
				if (hitObject.gameObject.tag == "Player" )
				{
						// Touching the player costs the hull 1 point, only once the shields are
						// gone and while takingDamage is false.
						if (!takingDamage && blockingComponentsDestroyed)
							ApplyDamage(1);
				}
		}
	
		/// <summary>
		/// Takes score, projectile pool tag and damage from bossInfo. Projectile speed, lifetime
		/// and type come from the fields this class already holds, and all of them are passed to
		/// every component's guns. The maneuver lists are then built and moveSpeed is set.
		/// initialized is set last, so collisions stay ignored until setup is complete.
		/// </summary>
		public override void Begin(EnemyInfo bossInfo)
		{
			enemyScore = bossInfo.enemyScore;
			// A GameObject with this tag must exist, because both the hull guns and the components
			// draw projectiles from it.
			enemyProjectilePool = GameObject.FindGameObjectWithTag(bossInfo.projectilePoolTag);
			projectileDamage = bossInfo.enemyProjectileDamage;
				
				// Set boss component gun variables.
				for (int i = 0; i < bossComponents.Count; i++)
				{
					bossComponents[i].bossComponentObject.GetComponent<BossComponent>().SetGunVariables(projectileSpeed, projectileDamage, projectileLifetime, enemyProjectilePool, projectileType );
				}
				
				// Set up boss maneuvers.
				// Intro flyover
				bossIntroManeuverList.Add(new BossManeuver(new Vector3(400f, -100, 700), new Vector3(0,40,0), 1.0f, 0.1f, 0.1f, BossFireMode.noFireMode));
				
				bossIntroManeuverList.Add(new BossManeuver(new Vector3(-500f, 0, 275), new Vector3(0,110,0), 10.0f, 0.1f, 0.1f, BossFireMode.noFireMode));
				
				// Phase One ... Diamond
				bossPhase1ManeuverList.Add(new BossManeuver(new Vector3(800f, 0, -50), new Vector3(0,110,0), 1.0f, 0.1f, 0.1f, BossFireMode.fireModeOne));
				bossPhase1ManeuverList.Add(new BossManeuver(new Vector3(500f, 0, 275), new Vector3(0,250,0), 10.0f, 0.1f, 0.1f, BossFireMode.fireModeOne));
				bossPhase1ManeuverList.Add(new BossManeuver(new Vector3(-800f, 0, -50), new Vector3(0,250,0), 1.0f, 0.1f, 0.1f, BossFireMode.fireModeOne));
				bossPhase1ManeuverList.Add(new BossManeuver(new Vector3(-500f, 0, 150), new Vector3(0,90,0), 10.0f, 0.1f, 0.1f, BossFireMode.fireModeOne));
				bossPhase1ManeuverList.Add(new BossManeuver(new Vector3(800f, 0, 150), new Vector3(0,90,0), 1.0f, 0.1f, 0.1f, BossFireMode.fireModeOne));
				bossPhase1ManeuverList.Add(new BossManeuver(new Vector3(700f, 0, 350), new Vector3(0,315,0), 10.0f, 0.1f, 0.1f, BossFireMode.fireModeOne));
				bossPhase1ManeuverList.Add(new BossManeuver(new Vector3(0, 0, 300), new Vector3(0,180,0), 10.0f, 0.1f, 0.1f, BossFireMode.fireModeOne));
				bossPhase1ManeuverList.Add(new BossManeuver(new Vector3(0, 0, -450), new Vector3(0,180,0), 1.0f, 0.1f, 0.1f, BossFireMode.fireModeOne));
				bossPhase1ManeuverList.Add(new BossManeuver(new Vector3(-700.0f, 0, -200), new Vector3(0,45,0), 10.0f, 0.1f, 0.1f, BossFireMode.fireModeOne));
			
				bossPhase1ManeuverList.Add(new BossManeuver(new Vector3(-500.0f, 0, 275), new Vector3(0,110,0), 10.0f, 0.1f, 0.1f, BossFireMode.fireModeOne));
				
				
				// Phase Two ... Diamond
				bossPhase2ManeuverList.Add(new BossManeuver(new Vector3(800f, 0, -50), new Vector3(0,110,0), 2.0f, 0.1f, 0.1f, BossFireMode.fireModeTwo));
				bossPhase2ManeuverList.Add(new BossManeuver(new Vector3(500f, 0, 275), new Vector3(0,250,0), 10.0f, 0.1f, 0.1f, BossFireMode.fireModeTwo));
				bossPhase2ManeuverList.Add(new BossManeuver(new Vector3(-800f, 0, -50), new Vector3(0,250,0), 2.0f, 0.1f, 0.1f, BossFireMode.fireModeTwo));
				bossPhase2ManeuverList.Add(new BossManeuver(new Vector3(-500f, 0, 150), new Vector3(0,90,0), 10.0f, 0.1f, 0.1f, BossFireMode.fireModeTwo));
				bossPhase2ManeuverList.Add(new BossManeuver(new Vector3(800f, 0, 150), new Vector3(0,90,0), 2.0f, 0.1f, 0.1f, BossFireMode.fireModeTwo));
				bossPhase2ManeuverList.Add(new BossManeuver(new Vector3(700f, 0, 350), new Vector3(0,315,0), 10.0f, 0.1f, 0.1f, BossFireMode.fireModeTwo));
				bossPhase2ManeuverList.Add(new BossManeuver(new Vector3(0, 0, 300), new Vector3(0,180,0), 10.0f, 0.1f, 0.1f, BossFireMode.fireModeTwo));
				bossPhase2ManeuverList.Add(new BossManeuver(new Vector3(0, 0, -450), new Vector3(0,180,0), 2.0f, 0.1f, 0.1f, BossFireMode.fireModeTwo));
				bossPhase2ManeuverList.Add(new BossManeuver(new Vector3(-700.0f, 0, -200), new Vector3(0,45,0), 10.0f, 0.1f, 0.1f, BossFireMode.fireModeTwo));
				
				bossPhase2ManeuverList.Add(new BossManeuver(new Vector3(-500.0f, 0, 275), new Vector3(0,110,0), 10.0f, 0.1f, 0.1f, BossFireMode.fireModeTwo));

			
			// Values per formerly-enemy conventions
			moveSpeed = (int)enemyMoveSpeed;

			initialized = true;
			
		}
	
		// Do not clampPosition
		public override void CheckBounds()
		{
				
		}
}
