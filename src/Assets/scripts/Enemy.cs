/*
 * Plain data holders passed between spawning, flight and enemy code. Only Maneuver has a
 * constructor; the other classes are filled field by field. PowerUpInfo and SpawnInfo are marked
 * serializable, so Unity can show and save them in inspector lists. EnemyInfo is the bundle that
 * WormBossController.Begin and the structure spawning in EnvironmentScroller read their settings
 * from.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyInfo
{
		public	FlightPathType	flightPathType;

		public	string			projectilePoolTag;
	
		public	int				enemyScore;
	
		public	EnemyShootType	enemyShootType;
	
		public	float			enemyShootDelay;
	
		public	float			enemyProjectileSpeed;
	
		public	int				enemyProjectileDamage;
	
		public	float			enemyProjectileLifetime;
	
		public	bool			enemyAllowDeviation;
	
		public	bool			overLoad;
	
		/// <summary>
		/// Starts at -1 rather than the int default of 0, so an EnemyInfo that is never given a
		/// swarm carries -1.
		/// </summary>
		public	int				swarmID=-1;
}

public class FlightPathInfo
{
		public	FlightPathType			flightPathType;
	
		public	int						flightPathDifficulty;
	
		public	FlightPathDescriptor	flightPathDescriptor;
}

public class Maneuver
{
		public	Vector3		targetOrientationOffset;
	
		public	float		movementSpeedFraction;
	
		public	float		executionTime;
	
		public	float		maneuverTime;
	
		public	bool		playerAvoid;
	
		public	bool		playerApproach;
	
		public	bool		allowShooting;
	
		public	float		avoidApproachSpeed;

		/// <summary>
		/// Arguments are stored in order: orientation offset, speed fraction, execution time,
		/// maneuver time, avoid flag, approach flag, shoot flag, avoid/approach speed. Callers must
		/// keep to this positional order because several neighbouring parameters share a type.
		/// </summary>
		public Maneuver(Vector3 orientation, float speed, float execTime, float manTime, bool avoid, bool approach, bool shoot, float avoidApproach)
		{
				targetOrientationOffset = orientation;
			
				movementSpeedFraction = speed;
			
				executionTime = execTime;
			
				maneuverTime = manTime;
			
				playerAvoid = avoid;
			
				playerApproach = approach;
			
				allowShooting = shoot;
			
				avoidApproachSpeed = avoidApproach;
		}
}

/// <summary>
/// Serializable lets Unity list and edit these entries in the inspector.
/// </summary>
[System.Serializable]
public class PowerUpInfo
{
		public	GameObject	powerUpPrefab;
	
		public	int			dropQuality;
}

[System.Serializable]
public class SpawnInfo
{
		public	GameObject	spawnPrefab;
	
		public	int			spawnDifficulty;
	
		public	int			spawnMaxDifficulty;
	
		public	Vector3		spawnPosition;
	
		public	Vector3		spawnRotation;
	
		public	bool		isSwarm;
	
		/// <summary>
		/// Defaults to Any when the inspector leaves it unset.
		/// </summary>
		public	FlightPathDescriptor	flightPathType = FlightPathDescriptor.Any;
}

public class SpawnPattern
{
		public	int				spawnPatternDifficulty;
	
		public	bool			spawnPatternAllowDeviation;
	
		public	bool			isSwarm;
	
		public	int				swarmID;
	
		public	float			spawnPatternStartTime;
	
		public	GameObject		spawnPatternEnemyPrefab;
	
		public	FlightPathType	spawnPatternFlightPathType;
	
		public	List<SpawnPatternPoint>	spawnPatternPoints = new List<SpawnPatternPoint>();
}

public class SpawnPatternPoint
{
		public	Vector3		spawnPoint;
	
		public	Vector3		spawnRotation;
	
		public	float		spawnDelay;
}

public class SwarmKills
{
		public	int			swarmID;
	
		public	int			killedCount;
}
