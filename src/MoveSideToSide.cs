/*
 * Slides the object back and forth along x over a span of xOffset centred on its start, at 0.33
 * speed and a random phase, while its SoccerDude is moving.
 */
using UnityEngine;

public class MoveSideToSide : Move {

	public float xOffset = 1.0f;
	private float randomizeTimeOffset;

	private SoccerDude dude;

	public override void Randomize(){
		randomizeTimeOffset = Random.Range(0.0f, 5.0f);
		animator.DoRun();
	}

	public void Start(){
		originalPosition = gameObject.transform.position;
		dude = GetComponent<SoccerDude>();
		Randomize();
	}

	public override void Update(){

		if(dude.isMoving){
			transform.position = new Vector3(originalPosition.x - (xOffset/2.0f) + Mathf.PingPong(Time.time * 0.33f + randomizeTimeOffset, xOffset), originalPosition.y, originalPosition.z);
		}

		base.Update();
	}

}
