/*
 * Creates a fixed set of projectile copies at startup and hands them out in round-robin order, so
 * the same objects are reused instead of new ones being made.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerProjectilePool : MonoBehaviour
{
	
	public GameObject playerProjectilePrefab;
	private int poolPosition;
	public int poolSize;
	private List<GameObject> playerProjectilePool;
	
	void Start ()
	{
		this.playerProjectilePool = new List<GameObject>();
		for (int i = 0; i < this.poolSize; i++)
		{
			this.playerProjectilePool.Add(Object.Instantiate(this.playerProjectilePrefab, base.transform.position, Quaternion.identity) as GameObject);
		}
	}
	
	/// <summary>
	/// Hands out indices in a cycle. With poolSize 3, calls return 0, 1, 2, then 0 again.
	/// </summary>
	public GameObject GetProjectile()
	{
		// The last slot is served here so the position can wrap to 0.
		if (this.poolPosition >= this.poolSize - 1)
		{
			this.poolPosition = 0;
			return this.playerProjectilePool[this.poolSize - 1];
		}
		this.poolPosition++;
		return this.playerProjectilePool[this.poolPosition - 1];
	}
	
	void Update ()
	{
	}
}
