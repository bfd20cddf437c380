/*
 * Drives one enemy once Begin has handed it a flight path; until then Update and collisions do
 * nothing. Each frame it follows a queue of maneuvers built in Begin, fires its guns from the
 * projectile pool by one of three timing rules, and destroys itself when it leaves the enemy
 * bounds. Damage lowers hit points and shows hit materials for 0.1 s, and only when that flash
 * ends does a dead enemy explode, score, roll loot and vanish. The boss controllers in Levels
 * derive from it and can override its virtual methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyController : MonoBehaviour {

	public int hitPoints = 1;
	public EnemyMoveSpeed enemyMoveSpeed = EnemyMoveSpeed.Mid;
	/// <summary>
	/// Set in Begin from the enum's numeric value, in units per second along the current heading.
	/// </summary>
	protected float moveSpeed;

	public bool skinnedMesh;
	public EnemyShootType shootType;
	public float shootDelay = 1.5f;
	/// <summary>
	/// Game time after which the next shot may fire. It starts at 0, so the first check once
	/// shooting is allowed fires at once.
	/// </summary>
	protected float shootTime;
	public float volleyDelay = 3.0f;
	public float volleyDuration = 2.0f;
	/// <summary>
	/// Marks the end of the current volley or of the pause after it, depending on onVolley.
	/// </summary>
	private float volleyTime;
	private bool onVolley;

	public ProjectileType projectileType;
	public float projectileSpeed = 100.0f;
	public int projectileDamage = 1;
	public float projectileLifetime = 2.0f;

	public List<GameObject> gunList;
	protected GameObject enemyProjectilePool;

	public Material[] normalMaterials;
	public Material[] hitMaterials;
	protected bool takingDamage;
	private float damageTimer;

	public GameObject destroyPrefab;
	public GameObject pointsPrefab;
	public int enemyScore = 10;
	public float dropPercentage = 10.0f;
	public bool isRare;
	/// <summary>
	/// -1 means the enemy belongs to no swarm.
	/// </summary>
	private int swarmID = -1;

	private List<Maneuver> maneuverList = new List<Maneuver>();
	private Maneuver currentManeuver;
	protected bool maneuverUnderway;
	protected float maneuverStartTime;
	protected Vector3 startOrientation;

	protected bool initialized = false;
	protected bool isDying;
	private bool enemyPaused;

	protected GameController gameController;
	protected SFXController sfxController;
	protected ScenarioManager scenarioManager;

	// Use this for initialization
	public virtual void Start () {

		gameController = (GameController)FindObjectOfType(typeof(GameController));
		sfxController = (SFXController)FindObjectOfType(typeof(SFXController));
		scenarioManager = (ScenarioManager)FindObjectOfType(typeof(ScenarioManager));
	}

	// Update is called once per frame
	public virtual void Update () {

		if(!initialized)
			return;

		// The animator is frozen only on the first paused frame and resumed on the first unpaused
		// one; everything below is skipped while paused.
		if(gameController.gameState == GameController.GameState.Paused)
		{
			if(!enemyPaused)
			{
				enemyPaused = true;

				if(skinnedMesh)
					GetComponentInChildren<Animator>().speed = 0.0f;
			}
			return;
		}
		else
		{
			if(enemyPaused)
			{
				enemyPaused = false;

				if(skinnedMesh)
					GetComponentInChildren<Animator>().speed = 1.0f;
			}
		}

		// Death waits for the hit flash: hit points are checked only when the 0.1 s flash ends,
		// and isDying stops a second HandleDestruction.
		if(takingDamage)
		{
			if(gameController.gameTime > damageTimer)
			{
				SetMaterials(normalMaterials);
				takingDamage = false;

				if(hitPoints <= 0 && !isDying)
				{
					isDying = true;
					HandleDestruction();
				}
			}
		}

		if(isDying)
		{
			HandleDeathSequence();
			return;
		}

		HandleManeuvers();
		HandleShooting();
		CheckBounds();
	}

	void SetMaterials(Material[] materials)
	{
		if(skinnedMesh)
			GetComponentInChildren<SkinnedMeshRenderer>().materials = materials;
		else
			GetComponentInChildren<MeshRenderer>().materials = materials;
	}

	/// <summary>
	/// Takes the next maneuver when the last one ends and records the time and heading at its
	/// start, so each orientation offset is relative to the heading at that moment.
	/// </summary>
	public virtual void HandleManeuvers()
	{
		if(!maneuverUnderway)
		{
			// The last maneuver of a flight path carries on until the enemy leaves the field.
			if(maneuverList.Count > 0)
			{
				currentManeuver = maneuverList[0];
				maneuverList.RemoveAt(0);
			}

			maneuverUnderway = true;
			maneuverStartTime = gameController.gameTime;
			startOrientation = transform.rotation.eulerAngles;
		}

		// delta is the share of executionTime gone, so 0.15 s into a 0.3 s turn gives 0.5, half
		// the turn. LerpAngle clamps it to 1, so after executionTime the heading holds while
		// movement goes on until maneuverTime.
		float delta = (gameController.gameTime - maneuverStartTime)/currentManeuver.executionTime;
		Vector3 targetOrientation = startOrientation + currentManeuver.targetOrientationOffset;

		float xRot = Mathf.LerpAngle(startOrientation.x, targetOrientation.x, delta);
		float yRot = Mathf.LerpAngle(startOrientation.y, targetOrientation.y, delta);
		float zRot = Mathf.LerpAngle(startOrientation.z, targetOrientation.z, delta);
		transform.rotation = Quaternion.Euler(new Vector3(xRot, yRot, zRot));

		transform.position += transform.forward * moveSpeed * currentManeuver.movementSpeedFraction * Time.deltaTime;

		if(currentManeuver.playerAvoid || currentManeuver.playerApproach)
		{
			GameObject player = gameController.GetPlayer();
			if(player != null)
			{
				// The drift runs along world x, toward the player's x or, when avoiding, away from
				// it, whatever the enemy's heading.
				float towardsPlayer = player.transform.position.x > transform.position.x ? 1.0f : -1.0f;
				if(currentManeuver.playerAvoid)
					towardsPlayer = -towardsPlayer;
				transform.position += Vector3.right * towardsPlayer * currentManeuver.avoidApproachSpeed * Time.deltaTime;
			}
		}

		// The next maneuver is taken on the following call.
		if(gameController.gameTime > maneuverStartTime + currentManeuver.maneuverTime)
			maneuverUnderway = false;
	}

	public virtual void HandleShooting()
	{
		// No shots go out before the first maneuver, during maneuvers that forbid shooting, or
		// without guns.
		if(currentManeuver == null || !currentManeuver.allowShooting || gunList.Count == 0)
			return;

		// Only shoot while on screen
		if(!gameController.isWithinActiveZone(collider.bounds))
			return;

		switch(shootType)
		{

		case EnemyShootType.Delay:

			if(gameController.gameTime > shootTime)
			{
				FireGuns();
				shootTime = gameController.gameTime + shootDelay;
			}
			break;

		case EnemyShootType.Volley:

			// Volley fire alternates. With the Bomber's 0.3 s delay, 1 s volley and 2 s pause,
			// about four shots go out, then two seconds pass without any.
			if(onVolley)
			{
				if(gameController.gameTime > shootTime)
				{
					FireGuns();
					shootTime = gameController.gameTime + shootDelay;
				}

				if(gameController.gameTime > volleyTime)
				{
					onVolley = false;
					volleyTime = gameController.gameTime + volleyDelay;
				}
			}
			else
			{
				if(gameController.gameTime > volleyTime)
				{
					onVolley = true;
					volleyTime = gameController.gameTime + volleyDuration;
				}
			}
			break;

		case EnemyShootType.RandomFrequency:

			if(gameController.gameTime > shootTime)
			{
				FireGuns();
				// Each wait is drawn between half and twice shootDelay, so the Gunship's 1.5 gives
				// 0.75 to 3 s.
				shootTime = gameController.gameTime + Random.Range(shootDelay*0.5f, shootDelay*2.0f);
			}
			break;
		}
	}

	void FireGuns()
	{
		// One sound plays per firing however many guns there are, and each gun takes its own
		// projectile from the pool.
		PlayProjectileSound();

		foreach(GameObject gun in gunList)
		{
			// Only the yaw and the x, z position are kept, so every shot starts at height 0 and
			// flies level whatever the gun's height or tilt.
			Vector3 bulletRotation = new Vector3(0, gun.transform.eulerAngles.y, 0);
			Vector3 bulletPosition = new Vector3(gun.transform.position.x, 0, gun.transform.position.z);
			enemyProjectilePool.GetComponent<EnemyProjectilePool>().GetProjectile(projectileType).GetComponent<Projectile>().Fire(bulletPosition, Quaternion.Euler(bulletRotation), projectileSpeed, projectileDamage, projectileLifetime, false, projectileType);
		}
	}

	private void PlayProjectileSound()
	{
		switch(projectileType)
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
	/// Leaving the enemy bounds removes the enemy silently, with no explosion, score or loot roll.
	/// </summary>
	public virtual void CheckBounds()
	{
		if(!gameController.isWithinEnemyBounds(transform.position))
			Destroy(gameObject);
	}

	/// <summary>
	/// Hit points stop at 0, so 3 less 5 gives 0. The sound and hit materials start only if no
	/// flash is running, but damage still counts during one.
	/// </summary>
	public void ApplyDamage(int damageAmount)
	{
		if(hitPoints-damageAmount < 0)
			hitPoints = 0;
		else
			hitPoints = hitPoints-damageAmount;

		if(!takingDamage)
		{
			sfxController.PlayImpactSound();
			damageTimer = gameController.gameTime + 0.1f;
			takingDamage = true;
			SetMaterials(hitMaterials);
		}
	}

	public virtual void OnTriggerEnter(Collider hitObject)
	{
		if(!initialized || isDying)
			return;

		if(hitObject.gameObject.tag == "PlayerProjectile")
		{
			ApplyDamage(hitObject.GetComponent<Projectile>().damage);
			hitObject.GetComponent<Projectile>().Pool();
		}

		if(hitObject.gameObject.tag == "Player")
		{
			// Contact with the player costs 1 hit point, at most once per flash.
			if(!takingDamage)
				ApplyDamage(1);
		}
	}

	public virtual void HandleDestruction()
	{
		sfxController.PlayExplosion();

		// The explosion inherits moveSpeed. The points text appears 5 units up and is pitched 90
		// degrees to face the downward camera.
		GameObject explosion = (GameObject)Instantiate(destroyPrefab, transform.position, transform.rotation);
		explosion.GetComponent<MovingExplosion>().Begin(moveSpeed, false);

		GameObject newPoints = (GameObject)Instantiate(pointsPrefab, transform.position + Vector3.up * 5.0f, Quaternion.Euler(90.0f, 0.0f, 0.0f));
		newPoints.GetComponent<PointsController>().Begin("" + enemyScore, false);

		gameController.AddScore(enemyScore, isRare);
		gameController.IncrementEnemiesKilled();
		if(swarmID != -1)
			gameController.SwarmerKilled(swarmID);

		scenarioManager.LootRoll(transform.position, dropPercentage, 0.0f);

		Destroy(gameObject);
	}

	public virtual void HandleDeathSequence()
	{
	}

	// This is how all enemies will be initialized.
	public virtual void Begin(EnemyInfo enemyInfo)
	{
		moveSpeed = (int)enemyMoveSpeed;
		swarmID = enemyInfo.swarmID;
		// FireGuns depends on this pool, found by the tag given to the enemy pool in Levels.
		enemyProjectilePool = GameObject.FindGameObjectWithTag("EnemyProjectilePool1");

		Vector3 straight = Vector3.zero;
		Vector3 left = new Vector3(0, -90, 0);
		Vector3 right = new Vector3(0, 90, 0);

		switch(enemyInfo.flightPathType)
		{
		case FlightPathType.Straight:
			maneuverList.Add(new Maneuver(straight, 1.0f, 0.1f, 10.0f, false, false, true, 0.0f));
			break;
		case FlightPathType.StraightAvoid:
			maneuverList.Add(new Maneuver(straight, 1.0f, 0.1f, 10.0f, true, false, true, 40.0f));
			break;
		case FlightPathType.StraightApproach:
			maneuverList.Add(new Maneuver(straight, 1.0f, 0.1f, 10.0f, false, true, true, 40.0f));
			break;
		case FlightPathType.CornerLeft:
			maneuverList.Add(new Maneuver(straight, 1.0f, 0.1f, 1.0f, false, false, true, 0.0f));
			maneuverList.Add(new Maneuver(left, 0.5f, 0.3f, 0.4f, false, false, false, 0.0f));
			maneuverList.Add(new Maneuver(straight, 1.0f, 0.1f, 10.0f, false, false, true, 0.0f));
			break;
		case FlightPathType.CornerRight:
			maneuverList.Add(new Maneuver(straight, 1.0f, 0.1f, 1.0f, false, false, true, 0.0f));
			maneuverList.Add(new Maneuver(right, 0.5f, 0.3f, 0.4f, false, false, false, 0.0f));
			maneuverList.Add(new Maneuver(straight, 1.0f, 0.1f, 10.0f, false, false, true, 0.0f));
			break;
		case FlightPathType.UTurn:
			maneuverList.Add(new Maneuver(straight, 1.0f, 0.1f, 1.2f, false, false, true, 0.0f));
			maneuverList.Add(new Maneuver(new Vector3(0, 180, 0), 0.6f, 1.0f, 1.2f, false, false, false, 0.0f));
			maneuverList.Add(new Maneuver(straight, 1.0f, 0.1f, 10.0f, false, false, true, 0.0f));
			break;
		case FlightPathType.CurvedLeft:
			maneuverList.Add(new Maneuver(left, 1.0f, 3.0f, 3.0f, false, false, true, 0.0f));
			maneuverList.Add(new Maneuver(straight, 1.0f, 0.1f, 10.0f, false, false, true, 0.0f));
			break;
		case FlightPathType.CurvedRight:
			maneuverList.Add(new Maneuver(right, 1.0f, 3.0f, 3.0f, false, false, true, 0.0f));
			maneuverList.Add(new Maneuver(straight, 1.0f, 0.1f, 10.0f, false, false, true, 0.0f));
			break;
		case FlightPathType.Wiggle:
			maneuverList.Add(new Maneuver(new Vector3(0, -30, 0), 1.0f, 0.4f, 0.6f, false, false, true, 0.0f));
			// The yaw vectors passed here sum to zero: -30, three pairs of +60 and -60, then +30.
			for(int i = 0; i < 3; i++)
			{
				maneuverList.Add(new Maneuver(new Vector3(0, 60, 0), 1.0f, 0.6f, 0.8f, false, false, true, 0.0f));
				maneuverList.Add(new Maneuver(new Vector3(0, -60, 0), 1.0f, 0.6f, 0.8f, false, false, true, 0.0f));
			}
			maneuverList.Add(new Maneuver(new Vector3(0, 30, 0), 1.0f, 0.4f, 10.0f, false, false, true, 0.0f));
			break;
		}

		// A small random heading deviation
		if(enemyInfo.enemyAllowDeviation)
			transform.Rotate(new Vector3(0, Random.Range(-10.0f, 10.0f), 0));

		// Set last, so Update and OnTriggerEnter act only once the path is built.
		initialized = true;
	}
}
