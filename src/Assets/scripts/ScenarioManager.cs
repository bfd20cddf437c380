/*
 * Runs the game's spawning over time and raises difficulty in steps. Start builds fixed tables of
 * spawn patterns and ranked flight paths, then UpdateSuitableLists filters those tables and the
 * inspector lists down to what the current scenarioDifficulty allows. Each unpaused frame, Update
 * advances the level clock. Then UpdateScenario lets HandleDifficulty step the level or open a
 * boss section, starts at most one new rare pattern, regular pattern or boss, spawns the due
 * points of every live pattern, and offers a structure to EnvironmentScroller. BossKilled,
 * LootRoll and ResetScenario are called from outside, and spawning reads only the filtered lists,
 * so every difficulty change must refill them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenarioManager : MonoBehaviour {

    // Scenario information

	public List<SpawnInfo> spawnList;
    /// <summary>
    /// Boss candidates. UpdateSuitableLists keeps each entry whose spawnDifficulty is at or below
    /// the current difficulty, with no upper bound, and the boss spawn reads spawnPrefab,
    /// spawnPosition and spawnRotation from the chosen one.
    /// </summary>
    public List<SpawnInfo> bossList;
    /// <summary>
    /// Structure candidates passed to EnvironmentScroller.AddStructureSpawn; filtered by
    /// spawnDifficulty only.
    /// </summary>
    public List<SpawnInfo> structureSpawnList;

    /// <summary>
    /// Prefab for the rare spawn, which runs on its own timer and does not draw from the suitable
    /// spawn list.
    /// </summary>
    public GameObject rareSpawnPrefab;

    // Handling spawns

    private List<SpawnInfo> suitableSpawnList = new List<SpawnInfo>();
    /// <summary>
    /// The filtered lists are rebuilt from scratch by UpdateSuitableLists, and the spawning code
    /// indexes only these, never the inspector lists.
    /// </summary>
    private List<SpawnInfo> suitableBossList = new List<SpawnInfo>();
    private List<SpawnInfo> suitableStructureSpawnList = new List<SpawnInfo>();

    /// <summary>
    /// Regular templates built once by DefineSpawnPatterns; starting a pattern copies a template's
    /// point list, so the template itself is never consumed.
    /// </summary>
    private List<SpawnPattern> spawnPatterns = new List<SpawnPattern>();
    /// <summary>
    /// Keeps the order of spawnPatterns, so a fixed index into it can name different templates at
    /// different difficulties.
    /// </summary>
    private List<SpawnPattern> suitableDifficultyPatterns = new List<SpawnPattern>();
    /// <summary>
    /// Never filtered by difficulty: all swarm templates are eligible whenever a swarm enemy is
    /// picked.
    /// </summary>
    private List<SpawnPattern> swarmPatterns = new List<SpawnPattern>();

    /// <summary>
    /// Seconds of pause after each level step; HandleDifficulty pushes nextPatternTime this far
    /// ahead, which in a boss step also delays the boss.
    /// </summary>
    public float intermissionTime = 4;

    /// <summary>
    /// Set true just before each UpdateSuitableLists call, which sets it false at its end; the
    /// regular spawn branch will not start a pattern while it is true.
    /// </summary>
    private bool updatingSuitableLists;

    // Difficulty handling

    public float bossIntermissionTime = 6;

    /// <summary>
    /// Starts at 1 and only rises: by one at each level step that is not a boss step, and by one in
    /// BossKilled.
    /// </summary>
    private int scenarioDifficulty = 1;
    /// <summary>
    /// Seconds of play counted outside boss sections; only ResetScenario zeroes it, so level
    /// thresholds are cumulative multiples of levelDuration.
    /// </summary>
    private float scenarioTime = 0;

    /// <summary>
    /// The level step fires once scenarioTime passes scenarioDifficulty * levelDuration, e.g. past
    /// 40 seconds while at difficulty 2 with the default 20.
    /// </summary>
    public float levelDuration = 20;
    /// <summary>
    /// The step that brings bossLevelCounter up to this value opens a boss section instead of
    /// raising difficulty.
    /// </summary>
    public int levelsBetweenBosses = 3;
    /// <summary>
    /// Counts level steps since the last boss section; reset to 0 when one begins.
    /// </summary>
    private int bossLevelCounter = 0;

    /// <summary>
    /// True from the boss step until BossKilled; while set, scenarioTime stops and the rare,
    /// regular and structure spawns are all skipped.
    /// </summary>
    private bool bossSection = false;
    /// <summary>
    /// With bossSection these gate the boss spawn: a boss is created only while bossSection is true
    /// and both flags are false. The boss step clears both, and the spawn sets bossSpawned at once
    /// so later frames skip it.
    /// </summary>
    private bool bossSpawned = false;
    private bool bossKilled = false;

    // Flight path difficulties

    private List<FlightPathInfo> flightPathsByDifficulty = new List<FlightPathInfo>();
    /// <summary>
    /// Flight paths whose difficulty is at or below the current one, in RankFlightPaths order, with
    /// the acute and obtuse subsets split out for enemies that need one kind.
    /// </summary>
    private List<FlightPathInfo> suitableDifficultyFlightPaths = new List<FlightPathInfo>();
    /// <summary>
    /// Straight is added first in RankFlightPaths with difficulty 1, so it is element 0 here at
    /// every difficulty; the rare spawn relies on that.
    /// </summary>
    private List<FlightPathInfo> suitableObtuseFlightPaths = new List<FlightPathInfo>();
    /// <summary>
    /// With the ranking in RankFlightPaths this list has no entries until difficulty 15, when
    /// CornerLeft, CornerRight and UTurn become eligible.
    /// </summary>
    private List<FlightPathInfo> suitableAcuteFlightPaths = new List<FlightPathInfo>();

    // Loot

    public List<PowerUpInfo> powerUpList;
    /// <summary>
    /// Created by LootRoll without any roll whenever dropPercentage exceeds 100.
    /// </summary>
    public GameObject specialPowerUpPrefab;

    /// <summary>
    /// Index into suitableBossList of the last boss spawned, -1 when none yet; the boss pick steps
    /// past it so the same index is not chosen twice running.
    /// </summary>
    private int previousBossId = -1;

    // Boss fight information

    public GameObject bossWarningPrefab;

    // Controls for spawning patterns

    public float maxPatternInterval = 3.0f;
    /// <summary>
    /// Floor for currentPatternInterval; HandleDifficulty clamps to it.
    /// </summary>
    public float minimumPatternInterval = 1.5f;
    /// <summary>
    /// Subtracted at every level step, boss steps included. With the defaults 3.0, 0.1 and 1.5 the
    /// floor is reached after 15 steps.
    /// </summary>
    public float patternIntervalDecrement = 0.1f;

    /// <summary>
    /// Live gap in seconds between the starts of consecutive patterns; Start and ResetScenario set
    /// it to maxPatternInterval.
    /// </summary>
    private float currentPatternInterval = 3.0f;
    /// <summary>
    /// Absolute game time after which the next pattern, or the boss in a boss section, may start.
    /// It is pushed forward by each started pattern, each level step and BossKilled.
    /// </summary>
    private float nextPatternTime = 3.0f;

    /// <summary>
    /// Absolute game time of the next structure attempt: the first at 5 seconds, then 3 seconds
    /// after each structure is added.
    /// </summary>
    private float nextStructureTime = 5.0f;

    // Controlling swarms

    private bool wasSwarm = false;
    /// <summary>
    /// Each swarm pattern started gets a value no earlier one used, because after every swarm start
    /// the id is raised by either a skipped swarm pick or a non-swarm pick before it can be used
    /// again. All enemies of one swarm pattern share the value.
    /// </summary>
    private int swarmID;

    // Controlling rare spawns

    public float minRareSpawnInterval = 240.0f;
    /// <summary>
    /// Bounds of the random delay between rare spawns, drawn after each rare spawn and on reset.
    /// </summary>
    public float maxRareSpawnInterval = 600.0f;

    /// <summary>
    /// Absolute game time of the next rare spawn. Start does not randomize it, so the first rare
    /// spawn after Start uses this initializer; ResetScenario and each rare spawn draw a new time.
    /// </summary>
    private float rareSpawnTime = 240.0f;

    // Other

    private GameController gameController;
    /// <summary>
    /// Found once in Start; BossMessage plays its warning sound.
    /// </summary>
    private SFXController sfxController;
    /// <summary>
    /// Takes structure spawns and reports how many structures it holds; structures are only offered
    /// while that count is below 5.
    /// </summary>
    private EnvironmentScroller environmentScroller;

    // Working lists

    private List<SpawnPattern> currentSpawnPatterns = new List<SpawnPattern>();
    /// <summary>
    /// Removal is deferred through these scratch lists because a List cannot be changed while a
    /// foreach runs over it. Both are cleared after each use so they start every frame empty.
    /// </summary>
    private List<SpawnPattern> removeSpawnPatterns = new List<SpawnPattern>();
    private List<SpawnPatternPoint> removeSpawnPatternPoints = new List<SpawnPatternPoint>();

    /// <summary>
    /// Finds the scene controllers, builds the fixed pattern and flight path tables, and fills the
    /// suitable lists for difficulty 1. The tables must exist before UpdateSuitableLists runs,
    /// since it filters them.
    /// </summary>
    void Start () {

        // Programmatic controllers

		gameController = (GameController)FindObjectOfType(typeof(GameController));
        environmentScroller = (EnvironmentScroller)FindObjectOfType(typeof(EnvironmentScroller));
        sfxController = (SFXController)FindObjectOfType(typeof(SFXController));

        // Both only append, and ResetScenario does not call them again, so each table is built
        // once per component.
        DefineSpawnPatterns();
        RankFlightPaths();

        currentPatternInterval = maxPatternInterval;

        updatingSuitableLists = true;

        UpdateSuitableLists();
	}

    public void ResetScenario()
    {
        bossSection = false;
        bossSpawned = false;
        bossKilled = false;

        scenarioDifficulty = 1;
        scenarioTime = 0;
        bossLevelCounter = 0;
        previousBossId = -1;

        wasSwarm = false;

        currentPatternInterval = maxPatternInterval;
        // Compared with gameController.gameTime, so after a reset the first pattern waits until
        // game time passes maxPatternInterval.
        nextPatternTime = currentPatternInterval;
        nextStructureTime = 5.0f;

        // Unlike Start, a reset draws the first rare spawn time at random between the bounds.
        rareSpawnTime = Random.Range(minRareSpawnInterval, maxRareSpawnInterval);

        // Patterns still in progress are dropped, so their unspawned points never appear; enemies
        // already created are not touched here.
        currentSpawnPatterns.Clear();

        updatingSuitableLists = true;
        UpdateSuitableLists();
    }

	void Update () {

        // Stop updates if the gameController is paused

        if (gameController.gameState == GameController.GameState.Paused)
            return;

        // Update the scenario now
        UpdateScenarioTime();
        // The clock advances before UpdateScenario calls HandleDifficulty, so a level step happens
        // in the same frame its threshold is crossed.
        UpdateScenario();
	}

    /// <summary>
    /// Only Playing time counts, and not during a boss section, so a boss fight does not use up the
    /// next level's duration.
    /// </summary>
    private void UpdateScenarioTime() {

        // Update scenario time (level time)

        if (gameController.gameState == GameController.GameState.Playing && bossSection == false)
            scenarioTime += Time.deltaTime;
    }

    /// <summary>
    /// Per-frame spawning pass in a fixed order: difficulty first so the lists are current, then at
    /// most one new rare or regular pattern or boss, then due points of every live pattern, removal
    /// of finished patterns, and last a structure attempt. A pattern created this frame spawns
    /// nothing this frame: its start time equals gameTime, and a point needs gameTime strictly
    /// greater than start plus delay.
    /// </summary>
    private void UpdateScenario()
    {
        // Handle difficulty

        HandleDifficulty();

        // If it is time to spawn a new pattern lets do it

        if (gameController.gameTime > rareSpawnTime && !bossSection)
        {
            // Rare spawns take priority over a regular pattern and do not check
            // updatingSuitableLists; they reuse a regular template's points with rareSpawnPrefab.
            SpawnPattern newPattern = new SpawnPattern();

            newPattern.spawnPatternStartTime = gameController.gameTime;
            newPattern.spawnPatternEnemyPrefab = rareSpawnPrefab;
            // Index 7 of the filtered list, traced through DefineSpawnPatterns. Below difficulty
            // 10, two earlier templates are filtered out, so this is the single point at (-360, 0,
            // 120) facing 90 degrees. From difficulty 10 on it is the point at (-360, 0, 180)
            // facing 90 degrees. The copy keeps the template's own list intact.
            newPattern.spawnPatternPoints = new List<SpawnPatternPoint>(suitableDifficultyPatterns[7].spawnPatternPoints);
            newPattern.spawnPatternAllowDeviation = false;
            // Element 0 is Straight at every difficulty, so every rare spawn flies straight.
            newPattern.spawnPatternFlightPathType = suitableObtuseFlightPaths[0].flightPathType;
            currentSpawnPatterns.Add(newPattern);
            // The regular timer is pushed back as well, so no regular pattern starts right behind
            // the rare one.
            rareSpawnTime = gameController.gameTime + Random.Range(minRareSpawnInterval, maxRareSpawnInterval);
            nextPatternTime = gameController.gameTime + currentPatternInterval;
        }
        else if (gameController.gameTime > nextPatternTime && !updatingSuitableLists && !bossSection)
        {
            SpawnPattern newPattern = new SpawnPattern();

            newPattern.spawnPatternStartTime = gameController.gameTime;

            // The int overload of Random.Range excludes its maximum, so this picks an index from 0
            // to Count - 1.
            int randomSpawn = Random.Range(0, suitableSpawnList.Count);
            newPattern.spawnPatternEnemyPrefab = suitableSpawnList[randomSpawn].spawnPrefab;

            int randomPattern;

            // If this is a swarm, then we must spawn with the swarm patterns

            if (suitableSpawnList[randomSpawn].isSwarm == true)
            {
                // Unless we are still just spawning this enemy, in which case it is too soon to spawn:
                // this pattern stays empty, and the next swarm comes with a new id

                if (wasSwarm == true)
                {
                    // Example: three swarm picks in a row give a swarm pattern with id n, then a
                    // skipped slot that raises the id to n + 1, then a swarm pattern with id n +
                    // 1. The skipped pattern still gets a flight path below, is still queued, and
                    // still restarts the timer. If its point list is empty, the loop below removes
                    // it on its first pass.
                    wasSwarm = false;
                    swarmID++;
                }
                else
                {
                    // Any swarm template may be used here; none are held back by difficulty.
                    randomPattern = Random.Range(0, swarmPatterns.Count);
                    newPattern.spawnPatternPoints = new List<SpawnPatternPoint>(swarmPatterns[randomPattern].spawnPatternPoints);
                    newPattern.spawnPatternAllowDeviation = swarmPatterns[randomPattern].spawnPatternAllowDeviation;
                    // The point loop copies swarmID into each enemy's EnemyInfo only when isSwarm
                    // is true on the pattern.
                    newPattern.isSwarm = true;
                    newPattern.swarmID = swarmID;
                    wasSwarm = true;
                }
            }
            else
            {
                // Regular enemies draw from the difficulty-filtered templates and take that
                // template's deviation setting.
                randomPattern = Random.Range(0, suitableDifficultyPatterns.Count);
                newPattern.spawnPatternPoints = new List<SpawnPatternPoint>(suitableDifficultyPatterns[randomPattern].spawnPatternPoints);
                newPattern.spawnPatternAllowDeviation = suitableDifficultyPatterns[randomPattern].spawnPatternAllowDeviation;
                wasSwarm = false; // Reset this here
                // Raising the id here keeps a later swarm pattern from reusing the id of an
                // earlier one.
                swarmID++;
            }

            // Set up the flight path

            switch (suitableSpawnList[randomSpawn].flightPathType)
            {
                // The enemy's SpawnInfo decides which filtered list the path comes from; Any draws
                // from every path eligible at this difficulty.
                case FlightPathDescriptor.Any:
                    int randomIndex = Random.Range(0, suitableDifficultyFlightPaths.Count);
                    newPattern.spawnPatternFlightPathType = suitableDifficultyFlightPaths[randomIndex].flightPathType;
                    break;

                case FlightPathDescriptor.Acute:
                    // The acute list only gains entries at difficulty 15 (see RankFlightPaths).
                    randomIndex = Random.Range(0, suitableAcuteFlightPaths.Count);
                    newPattern.spawnPatternFlightPathType = suitableAcuteFlightPaths[randomIndex].flightPathType;
                    break;

                case FlightPathDescriptor.Obtuse:
                    randomIndex = Random.Range(0, suitableObtuseFlightPaths.Count);
                    newPattern.spawnPatternFlightPathType = suitableObtuseFlightPaths[randomIndex].flightPathType;
                    break;
            }

            currentSpawnPatterns.Add(newPattern);

            // The interval counts from this pattern's start, not from its last point, so a long
            // pattern can still be spawning when the next one begins.
            nextPatternTime = gameController.gameTime + currentPatternInterval;
        }

        // The boss step set nextPatternTime to intermissionTime ahead, so with the default of 4
        // the boss appears about 4 seconds after the warning.
        if (gameController.gameTime > nextPatternTime && bossSection == true && bossSpawned == false && bossKilled == false)
        {
            // Set before creating the boss so later frames skip this block while the boss lives.
            bossSpawned = true;

            // Example with three bosses and previousBossId 2: a roll of 2 becomes 3, which wraps
            // to 0. With a single boss the wrap returns index 0 again, so that boss repeats.
            int randomBoss = Random.Range(0, suitableBossList.Count);

            if (randomBoss == previousBossId)
            {
                randomBoss++;

                if (randomBoss > suitableBossList.Count - 1)
                    randomBoss = 0;
            }

            previousBossId = randomBoss;

            // The boss gets score 500, damage 1 and the named projectile pool; every other
            // EnemyInfo field keeps its default.
            EnemyInfo bossInfo = new EnemyInfo();

            bossInfo.projectilePoolTag = "EnemyProjectilePool1";
            bossInfo.enemyScore = 500;
            bossInfo.enemyProjectileDamage = 1;

            // Position and rotation come from the boss's SpawnInfo rather than from a spawn
            // pattern.
            GameObject newBoss = (GameObject)Instantiate(suitableBossList[randomBoss].spawnPrefab, suitableBossList[randomBoss].spawnPosition, Quaternion.Euler(suitableBossList[randomBoss].spawnRotation));

            // SendMessage calls Begin on each MonoBehaviour of the boss object that defines it,
            // so, unlike SpawnEnemy, the boss needs no EnemyController.
            newBoss.SendMessage("Begin", bossInfo);
        }

        // Go through all spawn patterns

        foreach (SpawnPattern spawnPattern in currentSpawnPatterns)
        {
            // See if the pattern has anything left to do

            if (spawnPattern.spawnPatternPoints.Count > 0)
            {
                // See if the start time for the spawn has occurred

                foreach (SpawnPatternPoint spawnPatternPoint in spawnPattern.spawnPatternPoints)
                {
                    // Each point is checked on every frame, so points of one pattern can fire in
                    // different frames; the swarm templates' delays of 0, 0.5 and 1 come out as
                    // three waves.
                    if (gameController.gameTime > spawnPattern.spawnPatternStartTime + spawnPatternPoint.spawnDelay)
                    {
                        // Spawn the enemy

                        EnemyInfo enemyInfo = new EnemyInfo();

                        // Flight path and deviation are set per pattern, so all enemies of one
                        // pattern share them.
                        enemyInfo.flightPathType = spawnPattern.spawnPatternFlightPathType;
                        enemyInfo.enemyAllowDeviation = spawnPattern.spawnPatternAllowDeviation;

                        // Non-swarm enemies keep the default swarmID of EnemyInfo.
                        if (spawnPattern.isSwarm == true)
                            enemyInfo.swarmID = spawnPattern.swarmID;

                        // The point's Vector3 rotation is used as Euler angles in degrees.
                        SpawnEnemy(spawnPattern.spawnPatternEnemyPrefab, spawnPatternPoint.spawnPoint, Quaternion.Euler(spawnPatternPoint.spawnRotation), enemyInfo);

                        // Remove this spawn pattern point for the next update

                        removeSpawnPatternPoints.Add(spawnPatternPoint);
                    }
                }

                // Remove applicable spawn pattern points

                foreach (SpawnPatternPoint spawnPatternPoint in removeSpawnPatternPoints)
                    spawnPattern.spawnPatternPoints.Remove(spawnPatternPoint);

                // Two live patterns made from the same template hold the same point objects,
                // because only the list was copied. Clearing here for each pattern keeps points
                // spawned by one pattern from being removed from the other.
                removeSpawnPatternPoints.Clear();
            }
            else
            {
                // Nothing left to do, so mark this pattern for removal

                removeSpawnPatterns.Add(spawnPattern);
            }
        }

        // Remove finished spawn patterns

        foreach (SpawnPattern removeSpawnPattern in removeSpawnPatterns)
        {
            // A pattern is removed one frame after its last point spawned, because emptiness is
            // checked before spawning.
            currentSpawnPatterns.Remove(removeSpawnPattern);
        }

        removeSpawnPatterns.Clear();

        // Structure spawning

        if (gameController.gameTime > nextStructureTime && !bossSection && environmentScroller.GetStructureListLength() < 5)
        {
            // The prefab and this EnemyInfo go to EnvironmentScroller instead of being
            // instantiated here; structures get a fixed score of 10 and shooting values
            // independent of difficulty.
            EnemyInfo structureInfo = new EnemyInfo();

            structureInfo.projectilePoolTag = "EnemyProjectilePool1";
            structureInfo.enemyScore = 10;
            structureInfo.enemyShootDelay = 1.5f;
            structureInfo.enemyProjectileSpeed = 200;
            structureInfo.enemyProjectileDamage = 1;
            structureInfo.enemyProjectileLifetime = 2.0f;

            // Picks any structure eligible at the current difficulty.
            int randomStructure = Random.Range(0, suitableStructureSpawnList.Count);

            environmentScroller.AddStructureSpawn(suitableStructureSpawnList[randomStructure].spawnPrefab, structureInfo);

            // The 3-second gap starts only when a structure is added. While the scroller holds 5
            // or more, or during a boss section, the check repeats each frame, and a structure is
            // offered as soon as both conditions allow.
            nextStructureTime = gameController.gameTime + 3.0f;
        }
	}

    /// <summary>
    /// Rebuilds every filtered list from the inspector lists and the fixed tables for the current
    /// scenarioDifficulty. All seven lists are cleared first, so nothing carries over from an
    /// earlier level, and entries keep their source order. Callers change scenarioDifficulty before
    /// calling it.
    /// </summary>
    private void UpdateSuitableLists()
    {
        // Clear all of the - suitable - lists

        suitableSpawnList.Clear();
        suitableBossList.Clear();
        suitableDifficultyPatterns.Clear();
        suitableDifficultyFlightPaths.Clear();
        suitableAcuteFlightPaths.Clear();
        suitableObtuseFlightPaths.Clear();
        suitableStructureSpawnList.Clear();

        // For all non-boss enemies

        foreach (SpawnInfo spawnInfo in spawnList)
        {
            // Regular enemies have a window of difficulties: spawnDifficulty is the lowest and
            // spawnMaxDifficulty the highest, with -1 meaning no upper limit. Example: 2 and 4
            // make an enemy eligible at 2, 3 and 4 only.
            if (spawnInfo.spawnDifficulty <= scenarioDifficulty)
            {
                if (spawnInfo.spawnMaxDifficulty == -1 || spawnInfo.spawnMaxDifficulty >= scenarioDifficulty)
                    suitableSpawnList.Add(spawnInfo);
            }
        }

        // Get a boss spawn suitable for this current level

        foreach (SpawnInfo bossSpawnInfo in bossList)
        {
            // Bosses have only a lower bound, so once eligible they stay eligible.
            if (bossSpawnInfo.spawnDifficulty <= scenarioDifficulty)
            {
                suitableBossList.Add(bossSpawnInfo);
            }
        }

        // For spawn patterns that are appropriate for the current difficulty

        foreach (SpawnPattern spawnPattern in spawnPatterns)
        {
            if (spawnPattern.spawnPatternDifficulty <= scenarioDifficulty)
            {
                suitableDifficultyPatterns.Add(spawnPattern);
            }
        }

        // For flight paths that are appropriate for the current difficulty

        foreach(FlightPathInfo flightPathInfo in flightPathsByDifficulty)
        {
            // Each eligible path goes into the full list and into at most one of the acute and
            // obtuse lists; a path with any other descriptor would be in the full list only.
            if (flightPathInfo.flightPathDifficulty <= scenarioDifficulty)
            {
                suitableDifficultyFlightPaths.Add(flightPathInfo);

                if (flightPathInfo.flightPathDescriptor == FlightPathDescriptor.Acute)
                    suitableAcuteFlightPaths.Add(flightPathInfo);
                    
                else if (flightPathInfo.flightPathDescriptor == FlightPathDescriptor.Obtuse)
                    suitableObtuseFlightPaths.Add(flightPathInfo);
            }
        }

        // For environment structures

        foreach (SpawnInfo structureInfo in structureSpawnList)
        {
            if (structureInfo.spawnDifficulty <= scenarioDifficulty)
            {
                suitableStructureSpawnList.Add(structureInfo);
            }
        }

        // Cleared only after every list is refilled.
        updatingSuitableLists = false;
    }

    /// <summary>
    /// Called from outside when the boss dies. It ends the boss section, raises the difficulty that
    /// the boss step held back, and waits bossIntermissionTime seconds before regular patterns
    /// resume. scenarioTime stood still during the fight, so the next level step comes one
    /// levelDuration of play later: at difficulty 4 with 20-second levels, the threshold is 80
    /// against a clock near 60.
    /// </summary>
    public void BossKilled()
    {
        nextPatternTime = gameController.gameTime + bossIntermissionTime;

        // Raised before the lists are rebuilt, so the refill sees the new level.
        scenarioDifficulty++;

        bossKilled = true;
        bossSection = false;
        bossSpawned = false;

        updatingSuitableLists = true;

        UpdateSuitableLists();
    }

    /// <summary>
    /// Worked example with levelDuration 20 and levelsBetweenBosses 3. Past scenarioTime 20 the
    /// counter is 1 and difficulty becomes 2. Past 40 the counter is 2 and difficulty becomes 3.
    /// Past 60 the counter reaches 3, so the boss section opens with difficulty still 3. The clock
    /// then stops until BossKilled raises difficulty to 4.
    /// </summary>
    private void HandleDifficulty()
    {
        // If we are in a playing state, handle the difficulty 

        if (gameController.gameState != GameController.GameState.Playing)
            return;

        // See if its time to advance the difficulty

        if (scenarioTime > (scenarioDifficulty * levelDuration) && bossSection == false)
        {
            // Boss steps are counted too; the counter resets only when a boss section opens.
            bossLevelCounter++;

            // Every step opens a pause before the next pattern; in a boss step the same pause
            // delays the boss.
            nextPatternTime = gameController.gameTime + intermissionTime;

            // Decrement the pattern time to make the game experience seem faster

            if (currentPatternInterval > minimumPatternInterval)
                currentPatternInterval -= patternIntervalDecrement;

            // Catches a subtraction that overshoots the floor. If float rounding leaves the
            // interval at 1.5000001, the first check subtracts again, and this one brings the
            // resulting 1.4 back to 1.5.
            if (currentPatternInterval < minimumPatternInterval)
                currentPatternInterval = minimumPatternInterval;

            if (bossLevelCounter == levelsBetweenBosses)
            {
                // The warning is shown at the boss step itself, intermissionTime before the boss
                // is created.
                BossMessage();

                bossLevelCounter = 0;

                // While set, the threshold check above is skipped and scenarioTime stops, so no
                // further step fires until BossKilled.
                bossSection = true;
                bossSpawned = false;
                bossKilled = false;
            }
            else
            {
                // Difficulty is held on a boss step; BossKilled raises it instead, so each level
                // value is reached once.
                scenarioDifficulty++;
            }

            // Update the spawn points list

            updatingSuitableLists = true;

            // Rebuilt in the same frame, so the spawn code that runs next in UpdateScenario sees
            // the new level.
            UpdateSuitableLists();
        }
    }

    /// <summary>
    /// Plays the warning sound and creates the warning object, whose PointsController is given the
    /// text to show.
    /// </summary>
    private void BossMessage()
    {
        sfxController.PlayBossWarningSound();

        // Only x follows the camera; the height of 5 and depth of 140 are fixed, and the object is
        // turned 90 degrees about x.
        Vector3 bossMessagePosition = new Vector3(Camera.main.transform.position.x, 5.0f, 140.0f);

        GameObject bossWarning = (GameObject)Instantiate(bossWarningPrefab, bossMessagePosition, Quaternion.Euler(90, 0, 0));
        PointsController pointsController = bossWarning.GetComponent<PointsController>();
        pointsController.Begin("Boss Incoming!", true);
    }

    /// <summary>
    /// Instantiates a regular enemy and passes its EnemyInfo to EnemyController.Begin, so each
    /// prefab used by patterns must carry an EnemyController.
    /// </summary>
    private void SpawnEnemy(GameObject prefab, Vector3 startPosition, Quaternion startRotation, EnemyInfo enemyInfo)
    {
        // Create the enemy

        GameObject newEnemy = (GameObject)Instantiate(prefab, startPosition, startRotation);

        // Begin the enemy once they are created

        EnemyController newEnemyController = newEnemy.GetComponent<EnemyController>();
        newEnemyController.Begin(enemyInfo);
    }

    /// <summary>
    /// Lets other objects read the current level without changing it.
    /// </summary>
    public int GetScenarioDifficulty()
    {
        return scenarioDifficulty;
    }

    /// <summary>
    /// Creates loot at lootPosition with y forced to 0. dropPercentage is a chance in percent: a 0
    /// to 100 roll must be below it, so 0 never drops, and values over 100 skip the roll and always
    /// give the special power-up. The quality, rolled or forced, is compared with each
    /// PowerUpInfo.dropQuality, and one eligible prefab is picked with even odds. Example: quality
    /// 70 against thresholds 0, 50 and 80 leaves the first two.
    /// </summary>
    public void LootRoll(Vector3 lootPosition, float dropPercentage, float forcedQuality)
    {
        // Is this a specialPowerUp?

        if (dropPercentage > 100f)
        {
            Instantiate(specialPowerUpPrefab, new Vector3(lootPosition.x, 0, lootPosition.z), Quaternion.identity);
            return;
        }

        // See if the loot drops

        float dropProbability = Random.Range(0.0f, 100.0f);

        if (dropProbability < dropPercentage)
        {
            // Select the quality

            float dropQuality = Random.Range(0.0f, 100.0f);

            // Values of 1 or less leave the random quality in place.
            if (forcedQuality > 1f)
                dropQuality = forcedQuality;

            // Create a list of applicable items

            List<GameObject> dropList = new List<GameObject>();

            foreach (PowerUpInfo powerUpInfo in powerUpList)
            {
                // Higher quality never removes an item: each threshold at or below the quality
                // stays eligible.
                if (dropQuality >= powerUpInfo.dropQuality)
                {
                    dropList.Add(powerUpInfo.powerUpPrefab);
                }
            }

            // If every threshold is above the quality, nothing drops even though the drop roll
            // passed.
            if (dropList.Count == 0)
                return;

            // Drop an item from the list of applicable drops

            int index = Random.Range(0, dropList.Count);
            Instantiate(dropList[index], new Vector3(lootPosition.x, 0, lootPosition.z), Quaternion.identity);
        }
    }

    /// <summary>
    /// Fixed table of each flight path type, the lowest difficulty at which it may be chosen, and
    /// whether it counts as acute or obtuse. Resulting eligibility: Straight from 1; CurvedLeft and
    /// CurvedRight from 5; StraightApproach, StraightAvoid and Wiggle from 10; CornerLeft,
    /// CornerRight and UTurn, the only acute ones, from 15. Straight has to stay first, since the
    /// rare spawn takes element 0 of the obtuse list.
    /// </summary>
    private void RankFlightPaths()
    {
        // Define how difficult (ordinal) the flight patterns are

        FlightPathInfo flightPathInfo = new FlightPathInfo();
        flightPathInfo.flightPathType = FlightPathType.Straight;
        flightPathInfo.flightPathDifficulty = 1;
        flightPathInfo.flightPathDescriptor = FlightPathDescriptor.Obtuse;
        flightPathsByDifficulty.Add(flightPathInfo);

        flightPathInfo = new FlightPathInfo();
        flightPathInfo.flightPathType = FlightPathType.StraightApproach;
        flightPathInfo.flightPathDifficulty = 10;
        flightPathInfo.flightPathDescriptor = FlightPathDescriptor.Obtuse;
        flightPathsByDifficulty.Add(flightPathInfo);

        flightPathInfo = new FlightPathInfo();
        flightPathInfo.flightPathType = FlightPathType.StraightAvoid;
        flightPathInfo.flightPathDifficulty = 10;
        flightPathInfo.flightPathDescriptor = FlightPathDescriptor.Obtuse;
        flightPathsByDifficulty.Add(flightPathInfo);

        flightPathInfo = new FlightPathInfo();
        flightPathInfo.flightPathType = FlightPathType.CornerLeft;
        flightPathInfo.flightPathDifficulty = 15;
        flightPathInfo.flightPathDescriptor = FlightPathDescriptor.Acute;
        flightPathsByDifficulty.Add(flightPathInfo);

        flightPathInfo = new FlightPathInfo();
        flightPathInfo.flightPathType = FlightPathType.CornerRight;
        flightPathInfo.flightPathDifficulty = 15;
        flightPathInfo.flightPathDescriptor = FlightPathDescriptor.Acute;
        flightPathsByDifficulty.Add(flightPathInfo);

        flightPathInfo = new FlightPathInfo();
        flightPathInfo.flightPathType = FlightPathType.CurvedLeft;
        flightPathInfo.flightPathDifficulty = 5;
        flightPathInfo.flightPathDescriptor = FlightPathDescriptor.Obtuse;
        flightPathsByDifficulty.Add(flightPathInfo);

        flightPathInfo = new FlightPathInfo();
        flightPathInfo.flightPathType = FlightPathType.CurvedRight;
        flightPathInfo.flightPathDifficulty = 5;
        flightPathInfo.flightPathDescriptor = FlightPathDescriptor.Obtuse;
        flightPathsByDifficulty.Add(flightPathInfo);

        flightPathInfo = new FlightPathInfo();
        flightPathInfo.flightPathType = FlightPathType.UTurn;
        flightPathInfo.flightPathDifficulty = 15;
        flightPathInfo.flightPathDescriptor = FlightPathDescriptor.Acute;
        flightPathsByDifficulty.Add(flightPathInfo);

        flightPathInfo = new FlightPathInfo();
        flightPathInfo.flightPathType = FlightPathType.Wiggle;
        flightPathInfo.flightPathDifficulty = 10;
        flightPathInfo.flightPathDescriptor = FlightPathDescriptor.Obtuse;
        flightPathsByDifficulty.Add(flightPathInfo);
    }

    /// <summary>
    /// Builds 34 regular templates and 3 swarm templates. The regular ones are: single enemies at
    /// the top edge (z 300) and both sides (x 360 or -360), three-enemy lines from difficulty 5,
    /// four-enemy timed columns from 10, and five-enemy timed sweeps from 15. With Unity's yaw, 180
    /// heads along -z, 90 along +x and 270 along -x. Order in spawnPatterns matters, because the
    /// rare spawn uses a fixed index of the filtered list.
    /// </summary>
    private void DefineSpawnPatterns()
    {
        // Define spawn patterns

        SpawnPattern newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        SpawnPatternPoint newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(0, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        // spawnDelay is seconds after the pattern's start time; 0 means the first frame after the
        // pattern starts.
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(60, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-60, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(120, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-120, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        // From x 180, a yaw of 225 heads toward -x and -z, angled inward across the field; the
        // mirrored template at x -180 uses 135.
        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 10;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(180, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 225, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 10;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-180, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 135, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        // This is spawnPatterns[7], the template the rare spawn uses from difficulty 10 on.
        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 180);
        newPatternPoint.spawnRotation = new Vector3(0, 90, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        // A yaw of 100 turns the +x heading slightly toward -z, and 80 turns it slightly toward
        // +z; the right-side templates mirror this with 260 and 280.
        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 180);
        newPatternPoint.spawnRotation = new Vector3(0, 100, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        // spawnPatterns[9]: below difficulty 10, the two templates at x 180 and -180 are filtered
        // out, so this becomes index 7 of the filtered list and the rare spawn's position.
        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 120);
        newPatternPoint.spawnRotation = new Vector3(0, 90, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 120);
        newPatternPoint.spawnRotation = new Vector3(0, 100, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 60);
        newPatternPoint.spawnRotation = new Vector3(0, 90, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 60);
        newPatternPoint.spawnRotation = new Vector3(0, 80, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 10;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 0);
        newPatternPoint.spawnRotation = new Vector3(0, 90, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 10;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 0);
        newPatternPoint.spawnRotation = new Vector3(0, 80, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 180);
        newPatternPoint.spawnRotation = new Vector3(0, 270, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 180);
        newPatternPoint.spawnRotation = new Vector3(0, 260, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 120);
        newPatternPoint.spawnRotation = new Vector3(0, 270, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 120);
        newPatternPoint.spawnRotation = new Vector3(0, 260, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 60);
        newPatternPoint.spawnRotation = new Vector3(0, 270, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 1;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 60);
        newPatternPoint.spawnRotation = new Vector3(0, 280, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 10;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 0);
        newPatternPoint.spawnRotation = new Vector3(0, 270, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 10;
        newSpawnPattern.spawnPatternAllowDeviation = true;

        // Starts further out than the other right-side templates, at x 430.
        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(430, 0, 0);
        newPatternPoint.spawnRotation = new Vector3(0, 280, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        // From difficulty 5: three enemies with no delay appear in one frame as a line. Deviation
        // is off for every multi-enemy template.
        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 5;
        newSpawnPattern.spawnPatternAllowDeviation = false;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-50, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(0, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(50, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 5;
        newSpawnPattern.spawnPatternAllowDeviation = false;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-110, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-60, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-10, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 5;
        newSpawnPattern.spawnPatternAllowDeviation = false;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(110, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(60, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(10, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 5;
        newSpawnPattern.spawnPatternAllowDeviation = false;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 160);
        newPatternPoint.spawnRotation = new Vector3(0, 90, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 110);
        newPatternPoint.spawnRotation = new Vector3(0, 90, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 60);
        newPatternPoint.spawnRotation = new Vector3(0, 90, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 5;
        newSpawnPattern.spawnPatternAllowDeviation = false;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 160);
        newPatternPoint.spawnRotation = new Vector3(0, 270, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 110);
        newPatternPoint.spawnRotation = new Vector3(0, 270, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 60);
        newPatternPoint.spawnRotation = new Vector3(0, 270, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        // Delays of 0, 0.4, 0.8 and 1.2 release a column from z 180 down to z 0, one enemy every
        // 0.4 seconds after the pattern starts.
        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 10;
        newSpawnPattern.spawnPatternAllowDeviation = false;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 180);
        newPatternPoint.spawnRotation = new Vector3(0, 90, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 120);
        newPatternPoint.spawnRotation = new Vector3(0, 90, 0);
        newPatternPoint.spawnDelay = 0.4f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 60);
        newPatternPoint.spawnRotation = new Vector3(0, 90, 0);
        newPatternPoint.spawnDelay = 0.8f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-360, 0, 0);
        newPatternPoint.spawnRotation = new Vector3(0, 90, 0);
        newPatternPoint.spawnDelay = 1.2f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 10;
        newSpawnPattern.spawnPatternAllowDeviation = false;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 180);
        newPatternPoint.spawnRotation = new Vector3(0, 270, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 120);
        newPatternPoint.spawnRotation = new Vector3(0, 270, 0);
        newPatternPoint.spawnDelay = 0.4f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 60);
        newPatternPoint.spawnRotation = new Vector3(0, 270, 0);
        newPatternPoint.spawnDelay = 0.8f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(360, 0, 0);
        newPatternPoint.spawnRotation = new Vector3(0, 270, 0);
        newPatternPoint.spawnDelay = 1.2f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        // Sweeps across the top from x -120 to 120, one enemy every 0.4 seconds; the next template
        // runs the same sweep from right to left.
        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 15;
        newSpawnPattern.spawnPatternAllowDeviation = false;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-120, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-60, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0.4f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(0, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0.8f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(60, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 1.2f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(120, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 1.6f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 15;
        newSpawnPattern.spawnPatternAllowDeviation = false;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(120, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(60, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0.4f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(0, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0.8f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-60, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 1.2f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-120, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 1.6f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        // The outer pair appears first, the pair at x 60 and -60 at 0.5 seconds, and the centre
        // last at 1 second. Points need not be listed in delay order, since each one is checked
        // every frame.
        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 15;
        newSpawnPattern.spawnPatternAllowDeviation = false;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(120, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(60, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0.5f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(0, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 1.0f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-60, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0.5f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-120, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        // The reverse order: centre first at 0, then x 60 and -60 at 0.5, then the outer pair at 1
        // second.
        newSpawnPattern = new SpawnPattern();
        newSpawnPattern.spawnPatternDifficulty = 15;
        newSpawnPattern.spawnPatternAllowDeviation = false;

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(120, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 1f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(60, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0.5f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(0, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-60, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 0.5f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        newPatternPoint = new SpawnPatternPoint();
        newPatternPoint.spawnPoint = new Vector3(-120, 0, 300);
        newPatternPoint.spawnRotation = new Vector3(0, 180, 0);
        newPatternPoint.spawnDelay = 1f;
        newSpawnPattern.spawnPatternPoints.Add(newPatternPoint);

        spawnPatterns.Add(newSpawnPattern);

        // Each swarm template has ten points in three waves at 0, 0.5 and 1 second. The waves of
        // three share the same spots at x -50, 0 and 50, and the middle wave of four sits at 25
        // and 75 either side.
        SpawnPattern spawnPattern = new SpawnPattern();
        spawnPattern.spawnPatternDifficulty = 1;
        spawnPattern.spawnPatternAllowDeviation = false;

        // The point variables are reused across swarm templates, but each is given a new object
        // before being added, so no two templates share a point.
        SpawnPatternPoint patternPoint1 = new SpawnPatternPoint();
        patternPoint1.spawnPoint = new Vector3(-50, 0, 300);
        patternPoint1.spawnRotation = new Vector3(0, 180, 0);
        patternPoint1.spawnDelay = 0;
        spawnPattern.spawnPatternPoints.Add(patternPoint1);

        SpawnPatternPoint patternPoint2 = new SpawnPatternPoint();
        patternPoint2.spawnPoint = new Vector3(0, 0, 300);
        patternPoint2.spawnRotation = new Vector3(0, 180, 0);
        patternPoint2.spawnDelay = 0;
        spawnPattern.spawnPatternPoints.Add(patternPoint2);

        SpawnPatternPoint patternPoint3 = new SpawnPatternPoint();
        patternPoint3.spawnPoint = new Vector3(50, 0, 300);
        patternPoint3.spawnRotation = new Vector3(0, 180, 0);
        patternPoint3.spawnDelay = 0;
        spawnPattern.spawnPatternPoints.Add(patternPoint3);

        SpawnPatternPoint patternPoint4 = new SpawnPatternPoint();
        patternPoint4.spawnPoint = new Vector3(75, 0, 300);
        patternPoint4.spawnRotation = new Vector3(0, 180, 0);
        patternPoint4.spawnDelay = 0.5f;
        spawnPattern.spawnPatternPoints.Add(patternPoint4);

        SpawnPatternPoint patternPoint5 = new SpawnPatternPoint();
        patternPoint5.spawnPoint = new Vector3(25, 0, 300);
        patternPoint5.spawnRotation = new Vector3(0, 180, 0);
        patternPoint5.spawnDelay = 0.5f;
        spawnPattern.spawnPatternPoints.Add(patternPoint5);

        SpawnPatternPoint patternPoint6 = new SpawnPatternPoint();
        patternPoint6.spawnPoint = new Vector3(-25, 0, 300);
        patternPoint6.spawnRotation = new Vector3(0, 180, 0);
        patternPoint6.spawnDelay = 0.5f;
        spawnPattern.spawnPatternPoints.Add(patternPoint6);

        SpawnPatternPoint patternPoint7 = new SpawnPatternPoint();
        patternPoint7.spawnPoint = new Vector3(-75, 0, 300);
        patternPoint7.spawnRotation = new Vector3(0, 180, 0);
        patternPoint7.spawnDelay = 0.5f;
        spawnPattern.spawnPatternPoints.Add(patternPoint7);

        SpawnPatternPoint patternPoint11 = new SpawnPatternPoint();
        patternPoint11.spawnPoint = new Vector3(-50, 0, 300);
        patternPoint11.spawnRotation = new Vector3(0, 180, 0);
        patternPoint11.spawnDelay = 1;
        spawnPattern.spawnPatternPoints.Add(patternPoint11);

        SpawnPatternPoint patternPoint12 = new SpawnPatternPoint();
        patternPoint12.spawnPoint = new Vector3(0, 0, 300);
        patternPoint12.spawnRotation = new Vector3(0, 180, 0);
        patternPoint12.spawnDelay = 1;
        spawnPattern.spawnPatternPoints.Add(patternPoint12);

        SpawnPatternPoint patternPoint13 = new SpawnPatternPoint();
        patternPoint13.spawnPoint = new Vector3(50, 0, 300);
        patternPoint13.spawnRotation = new Vector3(0, 180, 0);
        patternPoint13.spawnDelay = 1;
        spawnPattern.spawnPatternPoints.Add(patternPoint13);

        // Goes to swarmPatterns, not spawnPatterns, so it never enters suitableDifficultyPatterns
        // and no filter reads its difficulty value.
        swarmPatterns.Add(spawnPattern);

        // The left-side swarm enters from x -360 heading +x: outer waves at z 70, 120 and 170, and
        // the middle wave of four at z 50 to 200.
        spawnPattern = new SpawnPattern();
        spawnPattern.spawnPatternDifficulty = 1;
        spawnPattern.spawnPatternAllowDeviation = false;

        patternPoint1 = new SpawnPatternPoint();
        patternPoint1.spawnPoint = new Vector3(-360, 0, 70);
        patternPoint1.spawnRotation = new Vector3(0, 90, 0);
        patternPoint1.spawnDelay = 0;
        spawnPattern.spawnPatternPoints.Add(patternPoint1);

        patternPoint2 = new SpawnPatternPoint();
        patternPoint2.spawnPoint = new Vector3(-360, 0, 120);
        patternPoint2.spawnRotation = new Vector3(0, 90, 0);
        patternPoint2.spawnDelay = 0;
        spawnPattern.spawnPatternPoints.Add(patternPoint2);

        patternPoint3 = new SpawnPatternPoint();
        patternPoint3.spawnPoint = new Vector3(-360, 0, 170);
        patternPoint3.spawnRotation = new Vector3(0, 90, 0);
        patternPoint3.spawnDelay = 0;
        spawnPattern.spawnPatternPoints.Add(patternPoint3);

        patternPoint4 = new SpawnPatternPoint();
        patternPoint4.spawnPoint = new Vector3(-360, 0, 50);
        patternPoint4.spawnRotation = new Vector3(0, 90, 0);
        patternPoint4.spawnDelay = 0.5f;
        spawnPattern.spawnPatternPoints.Add(patternPoint4);

        patternPoint5 = new SpawnPatternPoint();
        patternPoint5.spawnPoint = new Vector3(-360, 0, 100);
        patternPoint5.spawnRotation = new Vector3(0, 90, 0);
        patternPoint5.spawnDelay = 0.5f;
        spawnPattern.spawnPatternPoints.Add(patternPoint5);

        patternPoint6 = new SpawnPatternPoint();
        patternPoint6.spawnPoint = new Vector3(-360, 0, 150);
        patternPoint6.spawnRotation = new Vector3(0, 90, 0);
        patternPoint6.spawnDelay = 0.5f;
        spawnPattern.spawnPatternPoints.Add(patternPoint6);

        patternPoint7 = new SpawnPatternPoint();
        patternPoint7.spawnPoint = new Vector3(-360, 0, 200);
        patternPoint7.spawnRotation = new Vector3(0, 90, 0);
        patternPoint7.spawnDelay = 0.5f;
        spawnPattern.spawnPatternPoints.Add(patternPoint7);

        patternPoint11 = new SpawnPatternPoint();
        patternPoint11.spawnPoint = new Vector3(-360, 0, 70);
        patternPoint11.spawnRotation = new Vector3(0, 90, 0);
        patternPoint11.spawnDelay = 1;
        spawnPattern.spawnPatternPoints.Add(patternPoint11);

        patternPoint12 = new SpawnPatternPoint();
        patternPoint12.spawnPoint = new Vector3(-360, 0, 120);
        patternPoint12.spawnRotation = new Vector3(0, 90, 0);
        patternPoint12.spawnDelay = 1;
        spawnPattern.spawnPatternPoints.Add(patternPoint12);

        patternPoint13 = new SpawnPatternPoint();
        patternPoint13.spawnPoint = new Vector3(-360, 0, 170);
        patternPoint13.spawnRotation = new Vector3(0, 90, 0);
        patternPoint13.spawnDelay = 1;
        spawnPattern.spawnPatternPoints.Add(patternPoint13);

        swarmPatterns.Add(spawnPattern);

        // Mirror of the left-side swarm: it enters from x 360 heading -x at the same z values.
        spawnPattern = new SpawnPattern();
        spawnPattern.spawnPatternDifficulty = 1;
        spawnPattern.spawnPatternAllowDeviation = false;

        patternPoint1 = new SpawnPatternPoint();
        patternPoint1.spawnPoint = new Vector3(360, 0, 70);
        patternPoint1.spawnRotation = new Vector3(0, 270, 0);
        patternPoint1.spawnDelay = 0;
        spawnPattern.spawnPatternPoints.Add(patternPoint1);

        patternPoint2 = new SpawnPatternPoint();
        patternPoint2.spawnPoint = new Vector3(360, 0, 120);
        patternPoint2.spawnRotation = new Vector3(0, 270, 0);
        patternPoint2.spawnDelay = 0;
        spawnPattern.spawnPatternPoints.Add(patternPoint2);

        patternPoint3 = new SpawnPatternPoint();
        patternPoint3.spawnPoint = new Vector3(360, 0, 170);
        patternPoint3.spawnRotation = new Vector3(0, 270, 0);
        patternPoint3.spawnDelay = 0;
        spawnPattern.spawnPatternPoints.Add(patternPoint3);

        patternPoint4 = new SpawnPatternPoint();
        patternPoint4.spawnPoint = new Vector3(360, 0, 50);
        patternPoint4.spawnRotation = new Vector3(0, 270, 0);
        patternPoint4.spawnDelay = 0.5f;
        spawnPattern.spawnPatternPoints.Add(patternPoint4);

        patternPoint5 = new SpawnPatternPoint();
        patternPoint5.spawnPoint = new Vector3(360, 0, 100);
        patternPoint5.spawnRotation = new Vector3(0, 270, 0);
        patternPoint5.spawnDelay = 0.5f;
        spawnPattern.spawnPatternPoints.Add(patternPoint5);

        patternPoint6 = new SpawnPatternPoint();
        patternPoint6.spawnPoint = new Vector3(360, 0, 150);
        patternPoint6.spawnRotation = new Vector3(0, 270, 0);
        patternPoint6.spawnDelay = 0.5f;
        spawnPattern.spawnPatternPoints.Add(patternPoint6);

        patternPoint7 = new SpawnPatternPoint();
        patternPoint7.spawnPoint = new Vector3(360, 0, 200);
        patternPoint7.spawnRotation = new Vector3(0, 270, 0);
        patternPoint7.spawnDelay = 0.5f;
        spawnPattern.spawnPatternPoints.Add(patternPoint7);

        patternPoint11 = new SpawnPatternPoint();
        patternPoint11.spawnPoint = new Vector3(360, 0, 70);
        patternPoint11.spawnRotation = new Vector3(0, 270, 0);
        patternPoint11.spawnDelay = 1;
        spawnPattern.spawnPatternPoints.Add(patternPoint11);

        patternPoint12 = new SpawnPatternPoint();
        patternPoint12.spawnPoint = new Vector3(360, 0, 120);
        patternPoint12.spawnRotation = new Vector3(0, 270, 0);
        patternPoint12.spawnDelay = 1;
        spawnPattern.spawnPatternPoints.Add(patternPoint12);

        patternPoint13 = new SpawnPatternPoint();
        patternPoint13.spawnPoint = new Vector3(360, 0, 170);
        patternPoint13.spawnRotation = new Vector3(0, 270, 0);
        patternPoint13.spawnDelay = 1;
        spawnPattern.spawnPatternPoints.Add(patternPoint13);

        swarmPatterns.Add(spawnPattern);
    }
}
