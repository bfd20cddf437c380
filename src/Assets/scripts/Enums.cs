/*
 * Declares the enumerations shared across the game: control schemes, music states, projectile
 * kinds, enemy flight paths, spawn patterns, movement speeds and shooting styles.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;

public enum GameControls
{
	Gamepad,
	TouchDynamic,
	TouchRegions
}

public enum MusicState
{
	menu,
	game,
	boss
}

public enum ProjectileType
{
	Normal,
	NormalPower,
	Rocket,
	RocketPower
}

public enum FlightPathType
{
	Straight,
	StraightAvoid,
	StraightApproach,
	CornerLeft,
	CornerRight,
	UTurn,
	CurvedLeft,
	CurvedRight,
	Wiggle
}

public enum FlightPathDescriptor
{
	Obtuse,
	Acute,
	Any
}

public enum SpawnPatternDescriptor
{
	Normal,
	Swarm
}

/// <summary>
/// Each member has an explicit value that rises by 40, from 80 up to 320, so casting a member to
/// int gives that number rather than its position in the list.
/// </summary>
public enum EnemyMoveSpeed
{
	VerySlow = 80,
	Slow = 120,
	MidSlow = 160,
	Mid = 200,
	MidFast = 240,
	Fast = 280,
	VeryFast = 320
}

public enum EnemyShootType
{
	Delay,
	Volley,
	RandomFrequency
}
