/*
 * Moves the object along an ellipse with radii ellipseX and ellipseY around its start while its
 * SoccerDude is moving. Randomize sets the random phase and speed, and z is forced to 0.
 */
using UnityEngine;

public class MoveInEllipse : Move {

	public float ellipseX = 1.0f;
	public float ellipseY = 0.7f;

	private float randomizeTimeOffset;
	private float speedModifier;

	private SoccerDude dude;

	public void Start(){
		originalPosition = gameObject.transform.position;
		dude = GetComponent<SoccerDude>();
	}

	public override void Randomize(){
		randomizeTimeOffset = Random.Range(0.0f, 5.0f);
		speedModifier = Random.Range(-1.5f, 1.5f);
		
		// Keeps the speed's magnitude between 0.5 and 1.5 with a random sign that sets the
		// direction; for example, 0.2 becomes 0.5.
		if(speedModifier < 0 && speedModifier > -0.5f){
			speedModifier = -0.5f;
		}
		if(speedModifier > 0 && speedModifier < 0.5f){
			speedModifier = 0.5f;
		}
		animator.DoRun();
	}

	public override void Update(){
		if(dude.isMoving){
			float x = originalPosition.x + (ellipseX * Mathf.Cos(speedModifier * (Time.time + randomizeTimeOffset)));
			float y = originalPosition.y + (ellipseY * Mathf.Sin(speedModifier * (Time.time + randomizeTimeOffset)));
			
			gameObject.transform.position = new Vector3(x, y, 0);
		}

		base.Update();
	}

}
