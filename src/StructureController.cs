/*
 * Drives a scrolling structure that stays inert until Begin supplies score, projectile pool and
 * scroll speed. After that, each unpaused frame moves it toward negative z, fires its guns in one
 * of three timing modes, and removes it past a z limit. Player projectiles hitting it inside the
 * active zone subtract hit points and start a 0.1 s hit-material flash. Death is resolved only
 * when that flash ends, which spawns the explosion, wreck and points popup and grants score.
 */
using UnityEngine;
using System.Collections.Generic;

public class StructureController : MonoBehaviour {

	public bool skinnedMesh;
	public EnemyShootType shootType;
	public float shootDelay = 1.5f;
	private float shootTime;
	public float volleyDelay = 3.0f;
	public float volleyDuration = 2.0f;
	private float volleyTime;
	private bool onVolley;
	public float projectileSpeed = 10.0f;
	
	public ProjectileType projectileType;

	public int projectileDamage = 1;
	public float projectileLifetime = 2.0f;

	public List<GameObject> gunList;
	private bool hasGuns;

	private GameObject enemyProjectilePool;

	public Material[] normalMaterials;
	public Material[] hitMaterials;
	private bool takingDamage;
	private float damageTimer;

	private float moveSpeed;
	/// <summary>
	/// Since movement is only along -z, this z limit bounds the structure's lifetime.
	/// </summary>
	private float destroyDistance = -58.0f;
	public int hitPoints = 1;

	public GameObject destroyedPrefab;
	public GameObject destroyEffect;
	public GameObject pointsPrefab;
	private int enemyScore = 10;
	public float dropPercentage = 10.0f;

	private bool initialized = false;

	private bool enemyPaused;

	private GameController gameController;
	private ScenarioManager scenarioManager;
	private SFXController sfxController;

	// Use this for initialization
	void Start () {

		gameController = (GameController)FindObjectOfType(typeof(GameController));
		scenarioManager = (ScenarioManager)FindObjectOfType(typeof(ScenarioManager));
		sfxController = (SFXController)FindObjectOfType(typeof(SFXController));

		// With an empty gunList, HandleShooting is skipped entirely.
		if(gunList.Count > 0)
			hasGuns = true;
	}
	
	// Update is called once per frame
	void Update () {

		if(!initialized)
			return;

		// The animator is frozen once on pause and restored once on resume. While paused,
		// movement, shooting and damage resolution are skipped.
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

		if(takingDamage)
		{
			if(gameController.gameTime > damageTimer)
			{
				if(skinnedMesh)
					GetComponentInChildren<SkinnedMeshRenderer>().materials = normalMaterials;
				else
					GetComponentInChildren<MeshRenderer>().materials = normalMaterials;

				takingDamage = false;

				// This check runs only after the flash ends, so hits during the flash have already
				// reduced hitPoints.
				if(hitPoints <= 0)
				{
					sfxController.PlayExplosion();
					scenarioManager.LootRoll(transform.position, dropPercentage, 80.0f);
					gameController.AddScore(enemyScore, false);

					GameObject explosion =  (GameObject)Instantiate(destroyEffect, transform.position, transform.rotation);
					explosion.GetComponent<MovingExplosion>().Begin(moveSpeed, true);
					
					GameObject newPiece = (GameObject)Instantiate(destroyedPrefab, transform.position, transform.rotation);
					// The wreck gets a default EnemyInfo but the same scroll speed, so it keeps
					// moving at this structure's rate.
					newPiece.GetComponent<StructureController>().Begin(new EnemyInfo(), moveSpeed);
					
					GameObject newPoints = (GameObject) Instantiate(pointsPrefab, transform.position + Vector3.up * 5.0f, Quaternion.Euler(90.0f, 0.0f, 0.0f));
					newPoints.GetComponent<PointsController>().Begin("" + enemyScore, false);

					Destroy(gameObject);
				}
			}
		}

		HandleMoving();
		
		if(hasGuns)
			HandleShooting();

		CheckDistance();
	}

	void CheckDistance()
	{
		
		if(transform.position.z < destroyDistance)
			Destroy(gameObject);
	}
	
	void HandleMoving()
	{
		
		transform.position += -Vector3.forward * moveSpeed * Time.deltaTime;
	}
	
	void HandleShooting()
	{
		
		switch(shootType)
		{
			
		case EnemyShootType.Delay:

			// When FireGuns declines because the structure is outside the active zone, the next
			// try comes after 0.5 s instead of shootDelay.
			if(gameController.gameTime > shootTime)
			{
				if(FireGuns())
					shootTime = gameController.gameTime + shootDelay;
				else
					shootTime = gameController.gameTime + 0.5f;
			}
			break;

		case EnemyShootType.Volley:

			// Alternates between firing every shootDelay for volleyDuration and resting for
			// volleyDelay. For example, with 1.5, 2 and 3, it fires up to twice in 2 s, then rests
			// 3 s.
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

				// Each gap is drawn from half to double shootDelay, e.g. 0.75 to 3 s for 1.5.
				float newShootDelay = Random.Range(shootDelay*0.5f, shootDelay * 2.0f);
				
				shootTime = gameController.gameTime + newShootDelay;
			}
			break;
		}

	}
	
	bool FireGuns()
	{

		// Only actually fire if we're within the screen bounds
		if(gameController.isWithinActiveZone(transform.position))
		{
			PlayProjectileSound();
			
			foreach(GameObject gun in gunList)
			{
				
				// Only the gun's yaw is kept, so shots travel level whatever the gun's pitch or
				// roll.
				Vector3 bulletRotation = new Vector3(0.0f, gun.transform.eulerAngles.y, 0.0f);
				
				// Each gun draws one projectile from the pool found by Begin and fires it with
				// momentum on.
				enemyProjectilePool.GetComponent<EnemyProjectilePool>().GetProjectile(projectileType).GetComponent<Projectile>().Fire(
					gun.transform.position, 
					Quaternion.Euler(bulletRotation), 
					projectileSpeed, 
					projectileDamage, 
					projectileLifetime,
					true,
					projectileType);
			}

			return true;
		}

		return false;
	}
	
	
	void PlayProjectileSound()
	{
		
		// Only Normal and Rocket have a sound here; power types fire silently.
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
	/// Hit points drop on every hit. The sound and material swap happen only when no flash is
	/// running, so rapid hits do not extend the flash.
	/// </summary>
	void ApplyDamage(int damageAmount)
	{
		hitPoints -= damageAmount;
		
		if(!takingDamage)
		{

			sfxController.PlayStructureImpactSound();

			damageTimer = gameController.gameTime + 0.1f;
			takingDamage = true;
			
			if(skinnedMesh)
				GetComponentInChildren<SkinnedMeshRenderer>().materials = hitMaterials;
			else
				GetComponentInChildren<MeshRenderer>().materials = hitMaterials;
		}
	}
	
	void OnTriggerEnter(Collider hitObject)
	{

		if(!initialized)
			return;

		if(hitObject.gameObject.tag == "PlayerProjectile")
		{
			// Hits outside the active zone neither damage the structure nor consume the
			// projectile.
			if(gameController.isWithinActiveZone(transform.position))
			{
				ApplyDamage(hitObject.GetComponent<Projectile>().damage);
				hitObject.GetComponent<Projectile>().Pool();
			}
		}


	}


	// This is how all enemies will be initialized.
	public void Begin(EnemyInfo enemyInfo, float scrollSpeed)
	{


		enemyScore = enemyInfo.enemyScore;
		enemyProjectilePool = GameObject.FindGameObjectWithTag(enemyInfo.projectilePoolTag);
		projectileDamage = enemyInfo.enemyProjectileDamage;

		moveSpeed = scrollSpeed;

		initialized = true;
	}

}
