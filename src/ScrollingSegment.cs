/*
 * Holds a public, inspector-editable list of fixed spawn point GameObjects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollingSegment : MonoBehaviour {

	public List<GameObject> fixedSpawnPoints = new List<GameObject>();
}
