/*
 * Scrolls three background layers toward negative z every frame unless the game is paused: ground
 * segments, a sea layer built from the sky prefab, and clouds. Ground segments that pass z -300
 * are destroyed and replaced by a randomly chosen segment 900 units further ahead. A replacement
 * may host the oldest queued structure from structuresToSpawn, which AddStructureSpawn fills and
 * ClearStructureSpawns empties. Sea segments are moved back instead of recreated. Clouds are
 * spawned on a random timer and destroyed past z -200.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a structure prefab with the EnemyInfo handed to its StructureController.Begin when it is
/// placed.
/// </summary>
public class StructureSpawnInfo
{
		public GameObject	structurePrefab;
	
		public EnemyInfo	structureInfo;
}

public class EnvironmentScroller : MonoBehaviour
{
		private		GameController	gameController;
	
		public		List<GameObject>	SegmentList;
	
		public		GameObject		scrollingSkyPrefab;
	
		public		GameObject		cloudPrefab;
	
		/// <summary>
		/// The three starting z slots are 300 apart (600, 300 and the unassigned third slot at 0),
		/// so three segments cover 900 units. That 900 is the jump used when a segment is recycled.
		/// </summary>
		private		float			zPositionOne=600.0f;
	
		private		float			zPositionTwo=300.0f;
	
		private		float			zPositionThree;
	
		private		float			cloudZPosition=400.0f;
	
		private		List			<GameObject> scrollingSegmentList = new List<GameObject>();
	
		/// <summary>
		/// Collected during iteration and applied afterwards, because a List cannot be changed
		/// while a foreach walks it.
		/// </summary>
		private		List			<GameObject> segmentDeleteList = new List<GameObject>();
	
		private 	List			<GameObject> segmentAddList = new List<GameObject>();
	
		private		List			<GameObject> scrollingSeaSegmentList = new List<GameObject>();
	
		private		List			<GameObject> scrollingCloudsList = new List<GameObject>();
	
		private		List			<GameObject> scrollingCloudsDeleteList = new List<GameObject>();
	
		public		float			scrollSpeed = 10.0f;
	
		public		float			seaScrollSpeed = 5.0f;
	
		private 	List<StructureSpawnInfo> structuresToSpawn = new List<StructureSpawnInfo>();

		/// <summary>
		/// cloudFrequencyMax is used as the lower bound and cloudFrequencyMin as the upper bound of
		/// Random.Range, so clouds appear 4 to 12 seconds apart with these defaults.
		/// </summary>
		public 		float 			cloudFrequencyMax = 4.0f;
	
		public		float			cloudFrequencyMin = 12.0f;
	
		private		float			nextCloudTime = 10.0f;
	
		public		float			cloudXPosRange = 100.0f;
	
		public		float			cloudRotateSpeed = 15.0f;
	
		public		float			cloudScrollSpeed = 20.0f;
	
		public		float			cloudLayerDepth = -20.0f;
	
		public		float			environmentLayerDepth = -35.0f;
	
		public		float			seaLayerDepth = -60.0f;
	
		void Start()
		{
				gameController = (GameController) FindObjectOfType(typeof(GameController));
			
				// Uses SegmentList entries 0, 4 and 10, so the list needs at least 11 prefabs.
				GameObject planeStart = Instantiate(SegmentList[0], new Vector3(0, environmentLayerDepth, zPositionOne), Quaternion.identity) as GameObject;
				scrollingSegmentList.Add(planeStart);
	
				GameObject planeMid = Instantiate(SegmentList[4], new Vector3(0, environmentLayerDepth, zPositionTwo), Quaternion.identity) as GameObject;
				scrollingSegmentList.Add(planeMid);
			
				GameObject planeEnd = Instantiate(SegmentList[10], new Vector3(0, environmentLayerDepth, zPositionThree), Quaternion.identity) as GameObject;
				scrollingSegmentList.Add(planeEnd);

				// Sea segments
				GameObject seaStart = Instantiate(scrollingSkyPrefab, new Vector3(0,seaLayerDepth, zPositionOne), Quaternion.identity) as GameObject;
				scrollingSeaSegmentList.Add(seaStart);
			
				GameObject seaMid = Instantiate(scrollingSkyPrefab, new Vector3(0, seaLayerDepth, zPositionTwo), Quaternion.identity) as GameObject;
				scrollingSeaSegmentList.Add(seaMid);
				
				GameObject seaEnd = Instantiate(scrollingSkyPrefab, new Vector3(0, seaLayerDepth, zPositionThree), Quaternion.identity) as GameObject;
				scrollingSeaSegmentList.Add(seaEnd);
			
				// Schedules the first cloud from the current game time.
				nextCloudTime = gameController.gameTime + Random.Range( cloudFrequencyMax, cloudFrequencyMin );
		}

		void Update()
		{
			// While paused, no layer moves and no cloud is spawned.
			if (gameController.gameState == GameController.GameState.Paused) { return; }
			
			
			foreach (GameObject segment in scrollingSegmentList)
			{
					// x and y are rewritten every frame, so only z carries over from the previous
					// position.
					segment.transform.position = new Vector3(0, environmentLayerDepth, segment.transform.position.z - scrollSpeed*Time.deltaTime);
			
					// For example, a segment at z -300.2 is replaced by one at 599.8, which keeps
					// the 300-unit spacing behind the segment that is now furthest ahead.
					if (segment.transform.position.z <= -300)
					{
							// The integer Random.Range excludes its upper bound, so any index in
							// SegmentList can be picked.
							int segmentPicker = Random.Range(0, SegmentList.Count );
					
							GameObject replacementSegment = Instantiate(SegmentList[segmentPicker], new Vector3(0, environmentLayerDepth, segment.transform.position.z + 900.0f), Quaternion.identity) as GameObject;
							
							// Roll for a potential structure spawn
							segmentAddList.Add(replacementSegment);

							// At most one structure is placed per replacement segment, and only on
							// segments whose ScrollingSegment has fixed spawn points. Otherwise
							// the queue waits for a later segment.
							if (structuresToSpawn.Count > 0 && replacementSegment.GetComponent<ScrollingSegment>().fixedSpawnPoints.Count > 0)
							{
									int spawnNumber = Random.Range(0, replacementSegment.GetComponent<ScrollingSegment>().fixedSpawnPoints.Count);
									
									// Select a random rotation.
									float yRot = 90.0f + Random.Range(0, 5)*45.0f;
									
									GameObject structure = Instantiate(structuresToSpawn[0].structurePrefab, replacementSegment.GetComponent<ScrollingSegment>().fixedSpawnPoints[spawnNumber].transform.position, Quaternion.Euler(new Vector3(0,yRot,0))) as GameObject;
									// The structure receives scrollSpeed, matching the ground it
									// sits on.
									structure.GetComponent<StructureController>().Begin(structuresToSpawn[0].structureInfo, scrollSpeed);
									
									// The queue is first-in, first-out: the structure just placed
									// is removed from the front.
									structuresToSpawn.RemoveAt(0);
							}
					
							// Schedule for deletion this particular scrolling segment.
							segmentDeleteList.Add(segment);
					}
			}
	
			// Handle deletion/construction of scrolling segments
			foreach (GameObject segment in segmentDeleteList)
			{
				scrollingSegmentList.Remove(segment);
				Destroy(segment);
			}
	
			segmentDeleteList.Clear();
	
			// Add in new scrollingSegments
			foreach (GameObject segment in segmentAddList)
			{
					scrollingSegmentList.Add(segment);
			}
	
			segmentAddList.Clear();
	
			// Handle sea scroll
			foreach (GameObject segment in scrollingSeaSegmentList)
			{
				// Sea segments move at their own, slower seaScrollSpeed.
				segment.transform.position = new Vector3(0, seaLayerDepth, segment.transform.position.z - seaScrollSpeed*Time.deltaTime);
				
				if (segment.transform.position.z <= -300)
				{
						// Sea segments are recycled in place by jumping 900 units forward, so the
						// same three objects are reused indefinitely.
						segment.transform.position = new Vector3(0, seaLayerDepth, segment.transform.position.z + 900);
				}
			}
			
			
			// Handle Clouds
			
			HandleClouds();
		}
	
		/// <summary>
		/// Spawns a cloud at cloudZPosition with a random x within ±cloudXPosRange when the timer
		/// expires. It then moves every cloud toward negative z at cloudScrollSpeed, spins it about
		/// the y axis, and destroys it once it reaches z -200.
		/// </summary>
		void HandleClouds()
		{
				if (gameController.gameTime > nextCloudTime)
				{
					nextCloudTime = gameController.gameTime + Random.Range( cloudFrequencyMax, cloudFrequencyMin );
					
					// Create new cloud
					GameObject cloud = Instantiate(cloudPrefab, new Vector3(Random.Range(-cloudXPosRange, cloudXPosRange), cloudLayerDepth , cloudZPosition), Quaternion.identity) as GameObject;
				
					scrollingCloudsList.Add(cloud);	
				}
			
				foreach (GameObject cloud in scrollingCloudsList)
				{
				
						// Only z changes; the random x chosen at spawn is kept.
						cloud.transform.position = new Vector3(cloud.transform.position.x, cloudLayerDepth , cloud.transform.position.z - cloudScrollSpeed*Time.deltaTime);
						
						cloud.transform.Rotate(new Vector3(0,cloudRotateSpeed*Time.deltaTime,0));
						
						if (cloud.transform.position.z <= -200)
						{
							scrollingCloudsDeleteList.Add(cloud);
						}	
				}
				
				// Handle deletion of scrolling clouds that scroll off the screen.
				foreach (GameObject cloud in scrollingCloudsDeleteList)
				{
					scrollingCloudsList.Remove(cloud);
					Destroy(cloud);
				}
	
				scrollingCloudsDeleteList.Clear();	
		}
	
		/// <summary>
		/// Drops every structure still waiting for a segment.
		/// </summary>
		public void ClearStructureSpawns()
		{
				structuresToSpawn.Clear();
		}
	
		/// <summary>
		/// Queues a structure at the back; it is placed on a later replacement ground segment.
		/// </summary>
		public void AddStructureSpawn(GameObject structurePrefab, EnemyInfo structureInfo)
		{
			StructureSpawnInfo newStructure = new StructureSpawnInfo();
			newStructure.structurePrefab = structurePrefab;
			newStructure.structureInfo = structureInfo;
			
			structuresToSpawn.Add(newStructure);
		}

		/// <summary>
		/// Number of structures still queued.
		/// </summary>
		public int GetStructureListLength()
		{
				return structuresToSpawn.Count;
		}
	
}
