/*
 * Moves a pooled projectile until its lifetime ends or it leaves the projectile bounds, then
 * returns it to the pool. A projectile either flies straight or homes as a rocket. Fire activates
 * it with position, speed, damage and type, and Pool deactivates it. Update does nothing while
 * pooled is true. All timers are measured against gameController.gameTime. Rockets acquire a
 * target and then yaw toward it every frame, while their speed ramps up over the lifetime.
 */
using UnityEngine;
using System.Collections.Generic;

public class Projectile : MonoBehaviour {

	public ProjectileType projectileType;
	private bool paused = false;

	public Material[] normalMaterials;
	public Material[] normalPowerMaterials;
	public Material[] rocketMaterials;
	public Material[] rocketPowerMaterials;

	/// <summary>
	/// True while the instance is unused; starting true keeps a fresh instance idle until Fire.
	/// </summary>
	public bool pooled = true;
	public bool hasParticles;

	public float speed;
	private float initialSpeed;
	public float homingFactor = 50.0f;
	public float rocketMinSpeedMultiplier;
	public float rocketMaxSpeedMultiplier;

	public int damage;

	public float poolTime;
	private float fireTime;

	private bool momentum;

	public bool enemyProjectile;
	private float enemyHomingModifier = 0.2f;

	public float checkPoolBoundsInterval = 0.2f;
	private float checkPoolBoundsTime;
	private float searchTime;
	private bool hasTarget;

	private GameObject rocketTarget;

	private GameController gameController;


	// Use this for initialization
	void Start () {

		gameController = (GameController)FindObjectOfType(typeof(GameController));
	
	}


	void Update () {

		if (pooled)
			return;

		// Pause and resume each act once on the transition, tracked by paused, so particles are
		// not re-paused or replayed every frame.
		if(gameController.gameState == GameController.GameState.Paused)
		{
			if(paused)
				return;
			else
			{
				if(hasParticles)
					GetComponentInChildren<ParticleSystem>().Pause();
				paused = true;
				return;
			}
		}
		else
		{
			if(paused)
			{
				if(hasParticles)
					GetComponentInChildren<ParticleSystem>().Play();
				paused = false;
			}
		}

		// Check pool bounds outside loop.
		if(gameController.gameTime > checkPoolBoundsTime)
		{
			// Lifetime and bounds are checked every checkPoolBoundsInterval seconds of game time,
			// not every frame, e.g. every 0.2 s.
			if((gameController.gameTime > poolTime)||!gameController.isWithinProjectileBounds(transform.position))
			{
				Pool();
				return;
			}
			else
				checkPoolBoundsTime = gameController.gameTime + checkPoolBoundsInterval;
		}


		switch(projectileType)
		{

		case ProjectileType.Normal:

			MoveNormal();
			break;

		case ProjectileType.NormalPower:

			MoveNormal();
			break;

		case ProjectileType.Rocket:

			MoveRocket();
			break;

		case ProjectileType.RocketPower:

			MoveRocket();
			break;
		}


	}


	void MoveNormal()
	{

		transform.position += transform.forward * speed * Time.deltaTime;

		// With momentum, a drift of 40 units per second toward negative z is added on top of the
		// projectile's own heading.
		if(momentum)
			transform.position += -Vector3.forward * 40.0f * Time.deltaTime;

	}

	void MoveRocket()
	{

		// Search for target, if possess, lerp toward target direction
		if((!hasTarget || rocketTarget == null)&&(gameController.gameTime > searchTime))
		{

			// Targets are sought within 250 units, and a failed search is retried only after 0.5
			// s. No turning happens in a search frame, so steering starts on the next frame.
			rocketTarget = FindClosestEnemy(transform.position, 250.0f);
			if(rocketTarget != null)
				hasTarget = true;
			else
				searchTime = gameController.gameTime + 0.5f;
		}
		else if(rocketTarget != null)
		{

			Vector3 targetDirection = Vector3.Normalize(rocketTarget.transform.position - transform.position);
			float leftOrRight = LeftOrRight(transform.forward, targetDirection, transform.up);
			Vector3 currentRotation = transform.rotation.eulerAngles;

			// Yaw changes by homingFactor degrees per second, signed by LeftOrRight. For example,
			// 50 gives 50°/s, and an enemy rocket at modifier 0.2 turns at 10°/s.
			if(enemyProjectile)
				currentRotation += new Vector3(0.0f, leftOrRight * enemyHomingModifier * (homingFactor * Time.deltaTime), 0.0f);
			else
				currentRotation += new Vector3(0.0f, leftOrRight * (homingFactor * Time.deltaTime), 0.0f);

			transform.rotation = Quaternion.Euler(currentRotation);
		}

		// Always accelerate
		float lerp = (gameController.gameTime - fireTime)/(poolTime - fireTime);
		// lerp goes from 0 at fire to 1 at poolTime, and Mathf.Lerp clamps it. For example, if
		// fired at 10 with poolTime 14, at time 12 speed is halfway between the min and max
		// multiples of initialSpeed.
		speed = Mathf.Lerp(initialSpeed*rocketMinSpeedMultiplier, initialSpeed*rocketMaxSpeedMultiplier, lerp);
		transform.position += transform.forward * speed * Time.deltaTime;

		if(momentum)
			transform.position += -Vector3.forward * 40.0f * Time.deltaTime;
	}

	/// <summary>
	/// Stops and clears particles and disables the collider so the projectile stops registering
	/// hits. It then parks the projectile at a fixed position and resets targeting so the next Fire
	/// searches at once.
	/// </summary>
	public void Pool()
	{

		if(hasParticles)
		{
			GetComponentInChildren<ParticleSystem>().Stop();
			GetComponentInChildren<ParticleSystem>().Clear();
		}

		GetComponent<CapsuleCollider>().enabled = false;
		pooled = true;
		transform.position = new Vector3(0.0f, 600.0f, -300.0f);
		hasTarget = false;
		searchTime = 0.0f;
	}
	
	/// <summary>
	/// Needs Start to have found the GameController first. Materials change only when firedType
	/// differs from the previous type.
	/// </summary>
	public void Fire(Vector3 firePosition, Quaternion fireOrientation, float fireSpeed, int fireDamage, 
	                 float fireLifeTime, bool useMomentum, ProjectileType firedType)
	{

		speed = fireSpeed;

		if(enemyProjectile && firedType == ProjectileType.Rocket)
		{
			// Adjust homing factor based on difficulty
			int difficulty = gameController.GetDifficulty();

			if(difficulty >= 20)
			{
				// Below difficulty 20 the modifier stays 0.2; from 20 it rises 0.8 per 20 levels,
				// capped at 1. For example, 30 gives 0.6, and 40 or more gives 1.
				enemyHomingModifier = ((difficulty - 20.0f)/20.0f) * 0.8f + 0.2f;
				if(enemyHomingModifier > 1.0f)
					enemyHomingModifier = 1.0f;
			}
			else
				enemyHomingModifier = 0.2f;
		}

		initialSpeed = speed;

		GetComponent<CapsuleCollider>().enabled = true;

		if(projectileType != firedType)
		{
			
			projectileType = firedType;

			switch(projectileType)
			{
				
			case ProjectileType.Normal:
				
				GetComponentInChildren<MeshRenderer>().materials = normalMaterials;
				break;
				
			case ProjectileType.NormalPower:
				
				GetComponentInChildren<MeshRenderer>().materials = normalPowerMaterials;
				break;
				
			case ProjectileType.Rocket:

				speed = initialSpeed*rocketMinSpeedMultiplier;
				GetComponentInChildren<MeshRenderer>().materials = rocketMaterials;
				break;
				
			case ProjectileType.RocketPower:

				speed = initialSpeed*rocketMinSpeedMultiplier;
				GetComponentInChildren<MeshRenderer>().materials = rocketPowerMaterials;
				break;
			}
		}

		transform.position = firePosition;
		transform.rotation = fireOrientation;
		poolTime = gameController.gameTime + fireLifeTime;
		fireTime = gameController.gameTime;
		damage = fireDamage;
		momentum = useMomentum;

		// Set pool bounds check
		checkPoolBoundsTime = fireTime + checkPoolBoundsInterval;

		if(hasParticles)
			GetComponentInChildren<ParticleSystem>().Play();

		pooled = false;

	}

	/// <summary>
	/// Enemy projectiles return GetPlayer()'s result regardless of range. Otherwise range shrinks
	/// to each closer match, so the nearest Enemy-tagged object within 250 wins, or null if there
	/// is none.
	/// </summary>
	GameObject FindClosestEnemy(Vector3 searchPosition, float range)
	{

		// Enemy missiles all home on the player.
		if(enemyProjectile)
		{
			return gameController.GetPlayer();
		}

		List<GameObject> enemyList = FindAttackableEntities();
		GameObject closestEnemy = null;

		foreach(GameObject enemy in enemyList)
		{

			float distance = Vector3.Distance(searchPosition, enemy.transform.position);

			if(distance < range)
			{

				closestEnemy = enemy;
				range = distance;
			}

		}

		if(closestEnemy != null)
		{
			return closestEnemy;
		}

		return null;
	}

	List<GameObject> FindAttackableEntities()
	{

		List<GameObject> attackers = new List<GameObject>();

		foreach(GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
			attackers.Add(enemy);

		return attackers;
	}

	/// <summary>
	/// The sign of the cross product projected on up gives +1 or -1 for the side the target lies
	/// on. Inside a ±0.1 dead zone, when nearly aligned or directly behind, it returns 0 and the
	/// heading holds.
	/// </summary>
	float LeftOrRight(Vector3 forward, Vector3 targetDirection, Vector3 up)
	{

		Vector3 perp = Vector3.Cross(forward, targetDirection);
		float dir = Vector3.Dot(perp, up);

		if (dir > 0.1f) {
			return 1.0f;
		} else if (dir < -0.1f) {

			return -1.0f;
		} else {
			return 0.0f;
		}
	}
}
