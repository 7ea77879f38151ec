/*
 * Pools GetMaxBonusItems extra-time and extra-power-shot items at Awake and, by chance, shows them
 * between two teammates. spawnedItems counts the shown items of both types, so each pickup must
 * report back through ItemPickedUp.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupManager : MonoBehaviour {

	private const float SPAWN_MIN_X = 0.55f;

	public GameObject extraTime;
	public GameObject extraPowerShot;

	[HideInInspector]
	public PlayerManager players;

	private List<GameObject> timeObjects;
	private List<GameObject> powershotObjects;
	private int spawnedItems;

	void Awake(){

		spawnedItems = 0;

		timeObjects = new List<GameObject>();
		powershotObjects = new List<GameObject>();

		for(int i = 0; i < Globals.GetMaxBonusItems(); i++){
			timeObjects.Add(Instantiate(extraTime) as GameObject);
			timeObjects[i].GetComponent<BonusItem>().powerUps = this;

			powershotObjects.Add(Instantiate(extraPowerShot) as GameObject);
			powershotObjects[i].GetComponent<BonusItem>().powerUps = this;

		}
    }

    public void MaybeSpawnAnItem(){

    	// Random.Range on ints returns 0 to 99, so a chance of 25 passes only on 76 to 99, which
    	// is 24 percent.
    	if(spawnedItems < Globals.GetMaxBonusItems() && Random.Range(0, 100) > (100.0f - Globals.GetChanceOfPowerup())){

    		Vector3 pos = players.GetPointBetweenTwoTeammates();

    		// Pushes x out of the band around the centre: 0.2 becomes 0.55, and -0.1 or 0 become
    		// -0.55.
    		if(pos.x > -SPAWN_MIN_X && pos.x <= 0){
    			pos.x = -SPAWN_MIN_X;
    		}
    		else if(pos.x > 0 && pos.x < SPAWN_MIN_X){
    			pos.x = SPAWN_MIN_X;
    		}

    		if(Random.Range(0, 100) > (100.0f - Globals.GetTimeItemWeight())){
    			// Items are picked up in any order, so the slot is the first one hidden.
    			int slot = timeObjects.FindIndex(item => !item.activeSelf);
    			timeObjects[slot].SetActive(true);
    			timeObjects[slot].transform.position = pos;
    		}
    		else{
    			int slot = powershotObjects.FindIndex(item => !item.activeSelf);
    			powershotObjects[slot].SetActive(true);
    			powershotObjects[slot].transform.position = pos;
    		}

    		spawnedItems++;
    	}
    }

    /// <summary>
    /// Hides every pooled item and resets the count.
    /// </summary>
    public void ClearAllItems(){
    	for(int i = 0; i < Globals.GetMaxBonusItems(); i++){
			timeObjects[i].SetActive(false);
			powershotObjects[i].SetActive(false);
		}
		spawnedItems = 0;
    }

    public void ItemPickedUp(){
    	spawnedItems--;
    }
}
