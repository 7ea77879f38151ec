/*
 * Sets up the players on the field for each round. It picks looks for the goalie, opponents and
 * teammates from paired sprite and animator arrays, and decides which opponents are on the field.
 * shuffledOpponents holds a permutation of opponent indices, and its first opponentsActive entries
 * are the active ones; ClearAllOpponents, AddOpponent and ReShuffleActive keep that prefix in step
 * with what is shown.
 */
using UnityEngine;
using System.Collections;

public class PlayerManager : MonoBehaviour {

	public Sprite[] opponentStartingSprite;
	public RuntimeAnimatorController[] opponentAnimationSets;

	public Sprite[] teammateStartingSprite;
	public RuntimeAnimatorController[] teammateAnimationSets;

	public GameObject goalie;

	public GameObject[] teammates;
	public GameObject[] opponents;

	private int opponentsActive;
	public int startingOpponents;

	private int[] shuffledOpponents;

	void Awake(){
		shuffledOpponents = new int[opponents.Length];
		for(int i = 0; i < shuffledOpponents.Length; i++){
			shuffledOpponents[i] = i;
		}
	}

	/// <summary>
	/// Swaps random pairs of entries as many times as there are opponents; since only swaps are
	/// made, the array stays a permutation of 0..n-1.
	/// </summary>
	private void Shuffle(){
		int a;
		
		int posA;
		int posB;

		for(int i = 0; i < shuffledOpponents.Length; i++){
			posA = Random.Range(0, shuffledOpponents.Length);
			posB = Random.Range(0, shuffledOpponents.Length);
			
			
			a = shuffledOpponents[posA];
			
			shuffledOpponents[posA] = shuffledOpponents[posB];
			
			shuffledOpponents[posB] = a;
			
		}

	}

	/// <summary>
	/// Each sprite array is indexed with the index drawn for its animator array, so it must be at
	/// least as long; startingOpponents must not exceed the opponent count.
	/// </summary>
	public void ClearAllOpponents(){

		// random goalie
		int randomIndex = Random.Range(0, opponentAnimationSets.Length);
		goalie.GetComponent<Animator>().runtimeAnimatorController = opponentAnimationSets[randomIndex];
		goalie.GetComponent<SpriteRenderer>().sprite = opponentStartingSprite[randomIndex];

		opponentsActive = 0;

		// all inactive
		for(int i = 0; i < opponents.Length; i++){
			opponents[i].SetActive(false);
		}

		Shuffle();

		for(int j = 0; j < startingOpponents; j++){
			opponents[shuffledOpponents[j]].SetActive(true);
		}

		// RANDOMIZE ALL STUFF
		for(int j = 0; j < opponents.Length; j++){
			randomIndex = Random.Range(0, opponentAnimationSets.Length);
			opponents[shuffledOpponents[j]].GetComponent<Animator>().runtimeAnimatorController = opponentAnimationSets[randomIndex];
			opponents[shuffledOpponents[j]].GetComponent<SpriteRenderer>().sprite = opponentStartingSprite[randomIndex];
		}
		
		for(int j = 0; j < teammates.Length; j++){
			randomIndex = Random.Range(0, teammateAnimationSets.Length);
			teammates[j].GetComponent<Animator>().runtimeAnimatorController = teammateAnimationSets[randomIndex];
			teammates[j].GetComponent<SpriteRenderer>().sprite = teammateStartingSprite[randomIndex];
		}

		opponentsActive = startingOpponents;
	}

	/// <summary>
	/// Activates the next opponent in shuffled order, and does nothing once all are active.
	/// </summary>
	public void AddOpponent(){
		if(opponentsActive < opponents.Length){
			opponents[shuffledOpponents[opponentsActive]].SetActive(true);
			opponentsActive++;
		}
	}

	/// <summary>
	/// Keeps the number of active opponents but picks a new set of them.
	/// </summary>
	private void ReShuffleActive(){
		for(int j = 0; j < opponents.Length; j++){
			opponents[j].SetActive(false);
		}

		Shuffle();

		for(int j = 0; j < opponentsActive; j++){
			opponents[shuffledOpponents[j]].SetActive(true);
		}
	}

	/// <summary>
	/// Waits 0.33 seconds before setting the goalie shuffling and moving.
	/// </summary>
	private IEnumerator RandomizeGoalie(){
		yield return new WaitForSeconds(0.33f);
		SoccerDude g = goalie.gameObject.GetComponent<SoccerDude>();
		g.mover.animator.DoShuffle();
		g.RandomizeMovement();
	}

	public void RandomizeAll(){
		StartCoroutine(RandomizeGoalie());

		ReShuffleActive();

		for(int i = 0; i < opponents.Length; i++){
			
			opponents[shuffledOpponents[i]].GetComponent<SoccerDude>().RandomizeMovement();
		}

		// start at 1 to skip the first teammate
		for(int i = 1; i < teammates.Length; i++){
			teammates[i].GetComponent<SoccerDude>().RandomizeMovement();
		}
	}

	/// <summary>
	/// Returns the midpoint of two distinct random teammates; for example, (1,2,0) and (3,0,0) give
	/// (2,1,0). It needs at least two teammates, or the loop never ends.
	/// </summary>
	public Vector3 GetPointBetweenTwoTeammates(){

		int a = Random.Range(0, teammates.Length);
		int b = a;

		while(b == a){
			b = Random.Range(0, teammates.Length);
		}

		Vector3 pos = teammates[a].gameObject.transform.position + teammates[b].gameObject.transform.position;

		pos/=2.0f;

		return pos;
	}

	public void EnsureOpponentsAreMoving(){
		for(int i = 0; i < opponents.Length; i++){
			opponents[shuffledOpponents[i]].GetComponent<SoccerDude>().RandomizeMovement();
		}
	}

}
