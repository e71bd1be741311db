/*
 * Moves one roadside obstacle toward negative z; on a hit it scatters the obstacle's children with
 * tweens and returns its damage. MakeReferences must run first, since it stores the children's
 * local positions and rotations that ResetObstacle restores, by child index, when the scatter
 * ends.
 */
using UnityEngine;
using System.Collections.Generic;
public class RoadObstacle : MonoBehaviour {
	
	Transform currentObstacle;
	List<Transform> childrens = new List<Transform>();
	List<Vector3> positions = new List<Vector3>();
	List<Vector3> rotations = new List<Vector3>();
	bool allowReset;
	float damage;
	
	public void MakeReferences() {
		allowReset = false;
		currentObstacle = transform;
		for(int i = 0; i < currentObstacle.childCount; i++){
			childrens.Add(currentObstacle.GetChild(i));
			positions.Add(currentObstacle.GetChild(i).localPosition);
			rotations.Add(currentObstacle.GetChild(i).localEulerAngles);
		}
		GetComponent<Collider>().enabled = true;
		damage = 20;
	}
	
	public void MoveObstacle(float speed) {
		currentObstacle.transform.position = new Vector3(currentObstacle.transform.position.x, currentObstacle.transform.position.y, currentObstacle.transform.position.z - speed);
		
		// Past z -200 the component removes itself and raises DestroyRoadObstacle; while tutorial
		// step 2 is showing, this also moves on to step 3.
		if(currentObstacle.transform.position.z < -200) {
			DestroyObject();
			if(LevelManager.showTutorial2 && !LevelManager.showTutorial3){
				LevelManager.nrOfObstacles ++;
				if(LevelManager.nrOfObstacles > 0){
					LevelManager.showTutorial2 = false;
					LevelManager.showTutorial3 = true;
					ProjectReferences.InGameInterfaceRef.ShowTutorial(TextManager.GetText(TextIds.tutorialMessage3_id));
				}
			}
		}
	}
	
	public float ObstacleHit() {
		GeneralEvents.HitRoadObstacle(gameObject);

		for(int i = 0; i < currentObstacle.childCount; i++){ 
			// Integer Random.Range gives -5 to 4; each child turns by half of it and moves to x
			// dir, y 30, z -55 over 2 s, with ResetObstacle run when the move ends.
			float dir = Random.Range(-5, 5);
			ProjectReferences.CustomTweenRef.CustomTweenType("RotateBy", currentObstacle.GetChild(i).gameObject, 0, -1, dir/2, 1f, iTween.EaseType.easeOutQuad, false, "OnCompleteTween", null, 0, string.Empty);
			ProjectReferences.CustomTweenRef.CustomTweenType("MoveTo", currentObstacle.GetChild(i).gameObject, dir, 30, -55, 2f, iTween.EaseType.easeOutExpo, false, "ResetObstacle", gameObject, 0, string.Empty);
		}

		return damage;
	}

	void ResetObstacle() {
		for(int i = 0; i < currentObstacle.childCount; i++) {
			currentObstacle.GetChild(i).localPosition = positions[i];
			currentObstacle.GetChild(i).localEulerAngles = rotations[i];
		}
	}

	void DestroyObject() {
		GeneralEvents.DestroyRoadObstacle(gameObject);
		Destroy(this);
	}
}
