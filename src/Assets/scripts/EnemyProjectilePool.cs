/*
 * Creates two fixed sets of enemy projectiles up front, one from the normal prefab and one from
 * the homing prefab. It then lends them out in a repeating round-robin order instead of
 * instantiating new ones while the game runs. GetProjectile does not check whether a projectile is
 * still in flight, and it depends on Start having filled both lists first.
 */
using UnityEngine;

using System.Collections.Generic;

public class EnemyProjectilePool : MonoBehaviour {

		public GameObject 	enemyProjectilePrefab;
	
		public GameObject	enemyHomingPrefab;
	
		/// <summary>
		/// Index of the next normal projectile to hand out, in the range 0 to poolSize-1.
		/// </summary>
		private int			poolPosition;

		private int			homingPoolPosition;

		public int			poolSize;

		public int			homingPoolSize;
	
		private List		<GameObject> enemyProjectilePool;

		private List		<GameObject> enemyHomingPool;
	
		// Use this for initialization
		void Start ()
		{
		
				enemyProjectilePool = new List<GameObject>();
	
				enemyHomingPool = new List<GameObject>();
			
				// Every pooled object is created at the pool's own position and keeps the size set
				// in the inspector.
				for (int i = 0; i < poolSize; i++)
				{
						GameObject newProjectile = Instantiate(enemyProjectilePrefab, transform.position, Quaternion.identity) as GameObject;
	
						enemyProjectilePool.Add(newProjectile);
				}

				for (int i =0; i < homingPoolSize; i++)
				{
						GameObject newHoming = Instantiate(enemyHomingPrefab, transform.position, Quaternion.identity) as GameObject;
						enemyHomingPool.Add(newHoming);
				}
	
		}
	
		public GameObject GetProjectile(ProjectileType projectileType)
		{
			switch (projectileType)
			{
						case ProjectileType.Normal:
			
						// Return a preexisting object and update position in pool and indication of whether its used.
						if (poolPosition < poolSize - 1)
						{
								// Returns the slot the cursor was on and then advances. With
								// poolSize 3, calls return index 0, then 1, then 2 through the
								// else branch, which resets the cursor to 0, so the order repeats.
								poolPosition++;

								return enemyProjectilePool[poolPosition-1];
						}
						else
						{					
								// The last slot is handed out here and the cursor wraps, so no
								// index past poolSize-1 is read.
								poolPosition = 0;
			
								return enemyProjectilePool[poolSize-1];
						}
							
						case ProjectileType.Rocket:
				
						// ProjectileType.Rocket draws from the homing pool with the same
						// wrap-around sequence.
						if (homingPoolPosition < homingPoolSize - 1)
						{
								homingPoolPosition++;

								return enemyHomingPool[homingPoolPosition-1];
						}
						else
						{
								homingPoolPosition = 0;
			
								return enemyHomingPool[homingPoolSize-1];
						}
			}
			
			// Any projectile type other than Normal or Rocket gets null.
			return null;
		}
	
		// Update is called once per frame
		void Update ()
		{
			
		}
}
