/*
 * Declares the boss's three fire modes plus a no-fire mode, and five phases.
 */
using UnityEngine;

public enum BossFireMode
{
	fireModeOne,
	fireModeTwo,
	fireModeThree,
	noFireMode
}

public enum BossPhase
{
	phaseOne,
	phaseTwo,
	phaseThree,
	phaseFour,
	phaseFive
}
