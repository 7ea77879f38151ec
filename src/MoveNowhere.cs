/*
 * Stationary mover: records its start position and never updates facing.
 */
using UnityEngine;

public class MoveNowhere : Move {

	public override void Randomize(){
	}

	public void Start(){
		originalPosition = gameObject.transform.position;
	}

	public override void Update(){
	}

}
