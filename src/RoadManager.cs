/*
 * Keeps two road tiles active and recycles them. UpdateRoad moves both; a tile passing its end
 * point raises onRoadDestroyed; ResetRoad then either moves it back to the front or, after a
 * random count of tiles, swaps in a tile of another randomly chosen type.
 */
using UnityEngine;
using System.Collections.Generic;
public class RoadManager : MonoBehaviour {
	
	public Transform GroundTilesHolder;
	List<GameObject> availableTiles = new List<GameObject>();
	GameObject[] activeTiles = new GameObject[2];
	RoadTile[] activeTilesComponents = new RoadTile[2];
	Vector3 initialPoz;
	int availableTilesCount;
   	int currentTile;
	int i;
	int roadLength;
	bool changeTile;

	void OnEnable () {
		GeneralEvents.onRoadDestroyed += ResetRoad;
	}
	void OnDisable () {
		GeneralEvents.onRoadDestroyed -= ResetRoad;
	}
	
	// Use this for initialization
	void Start () {
		
		//ADD AVAILABLE TILES IN ORDER
		for(int i = 1; i <= GroundTilesHolder.childCount/2;i++){
			// Collects Tile1 to TileN and then Tile1b to TileNb, N being half the children. With
			// six children the list is Tile1, Tile2, Tile3, Tile1b, Tile2b, Tile3b, so index k+N
			// holds the b variant of type k.
			for(int j = 0; j < GroundTilesHolder.childCount; j++){
				if(GroundTilesHolder.GetChild(j).name == "Tile"+i){
					availableTiles.Add(GroundTilesHolder.GetChild(j).gameObject);
				}
			}
		}
		
		for(int i = 1; i <= GroundTilesHolder.childCount/2;i++){
			for(int j = 0; j < GroundTilesHolder.childCount; j++){
				if(GroundTilesHolder.GetChild(j).name == "Tile"+i+"b"){
					availableTiles.Add(GroundTilesHolder.GetChild(j).gameObject);
				}
			}
		}
		
		//SET THE VARIABLES
		availableTilesCount = availableTiles.Count/2;
		GroundTilesHolder = null;
		currentTile = 0;
		
		//ACTIVATE THE FIRST TILE FROM AVAILABLE TILES IN ORDER
		activeTiles[0] = availableTiles[0];
		activeTiles[0].SetActive(true);
		activeTilesComponents[0] = activeTiles[0].AddComponent<RoadTile>();
		activeTilesComponents[0].MakeReferences();
		activeTiles[0].transform.localPosition = new Vector3(0, 0, -100);
		
		//ACTIVATE THE SECOND TILE FROM AVAILABLE TILES/2 IN ORDER
		
		activeTiles[1] = availableTiles[availableTilesCount];
		activeTilesComponents[1] = activeTiles[1].AddComponent<RoadTile>();
		activeTilesComponents[1].MakeReferences();
		activeTiles[1].SetActive(true);
		
		//SET THE ROAD LENGTH IN TILES
		roadLength = 4;
	}
	
	/// <summary>
	/// Each tile's RoadTile component removes itself when it fires this event, so every tile made
	/// active here gets a new one.
	/// </summary>
	void ResetRoad(GameObject road, float speed) {
		roadLength--;
		
		if(roadLength > 0){
			GameObject passedTile = activeTiles[0];
			activeTiles[0].transform.position = new Vector3(0, 0, 100f);
			activeTiles[0] = activeTiles[1];
			activeTilesComponents[0] = activeTilesComponents[1];
			
			// changeTile is set when a new type starts, so its first recycle brings in that type's
			// b variant and deactivates the old tile; later recycles reuse the passed tile, giving
			// X, Xb, X, Xb.
			if(changeTile){
				activeTiles[1] = availableTiles[currentTile + availableTiles.Count/2];
				activeTiles[1].SetActive(true);
				passedTile.SetActive(false);
				
				passedTile.transform.position = new Vector3(0, 0, 100f);
				changeTile = false;
			}else{
				activeTiles[1] = passedTile;
			}
			
			activeTilesComponents[1] = activeTiles[1].AddComponent<RoadTile>();
			activeTilesComponents[1].MakeReferences();
			activeTiles[0].transform.position = new Vector3(0, 0, -speed);
		}else{
			activeTiles[0].SetActive(false);
			
			activeTiles[0].transform.position = new Vector3(0, 0, 100f);
			activeTiles[0] = activeTiles[1];
			activeTilesComponents[0] = activeTilesComponents[1];
			
			int previousTile = currentTile;
			// Integer Random.Range excludes the upper bound, so this draws a plain-tile index,
			// redrawn until it differs from the last type; roadLength becomes 3 or 4.
			currentTile = Random.Range(0, availableTiles.Count/2);
			while(currentTile == previousTile){
				currentTile = Random.Range(0, availableTiles.Count/2);
			}
			
			roadLength = Random.Range(3, 5);
			changeTile = true;
			
			activeTiles[1] = availableTiles[currentTile];
			activeTilesComponents[1] = activeTiles[1].AddComponent<RoadTile>();
			activeTilesComponents[1].MakeReferences();
			activeTiles[1].SetActive(true);
			
			activeTiles[0].transform.position = new Vector3(0, 0, -speed);
		}
	}
	
	public void UpdateRoad(float speed) {
		
		for(i = 0; i < 2; i++) {
            activeTilesComponents[i].MoveTile(speed);
        }
	}
}
