/*
 * Scrolls one road tile toward negative z by speed per call; past z -100 it raises DestroyRoad for
 * RoadManager and removes this component.
 */
using UnityEngine;
public class RoadTile : MonoBehaviour {
	
	Transform currentTile;
	
	public void MakeReferences () {
		currentTile = transform;
	}
	
	public void MoveTile(float speed) {
		currentTile.transform.position = new Vector3(currentTile.transform.position.x, currentTile.transform.position.y, currentTile.transform.position.z - speed);
		
		if(currentTile.transform.position.z < -100) {
			GeneralEvents.DestroyRoad(gameObject, speed);
			Destroy(this);
		}
	}
}
