using UnityEngine;

/// <summary>
/// The aiming laser: while shown it sweeps between -AimHalfAngle and +AimHalfAngle degrees around
/// straight up, at AimBaseSpeed plus the extra speed earned by goals.
/// </summary>
public class AimCycler : MonoBehaviour {

	private float angle;
	private float extraSpeed;
	private float sweep = 1f;

	public void Show(bool state){
		gameObject.SetActive(state);
	}

	public void IncreaseExtraSpeed(float amount){
		extraSpeed += amount;
	}

	public void ResetExtraSpeed(){
		extraSpeed = 0f;
	}

	/// <summary>
	/// Angle 0 points up (+y); positive angles turn to the left.
	/// </summary>
	public Vector2 GetAimDirection(){
		float radians = angle * Mathf.Deg2Rad;
		return new Vector2(-Mathf.Sin(radians), Mathf.Cos(radians));
	}

	void Update(){
		float halfAngle = Globals.GetAimHalfAngle();

		angle += sweep * (Globals.GetAimBaseSpeed() + extraSpeed) * Time.deltaTime;

		if(angle > halfAngle){
			angle = halfAngle;
			sweep = -1f;
		}
		else if(angle < -halfAngle){
			angle = -halfAngle;
			sweep = 1f;
		}

		transform.localEulerAngles = new Vector3(0, 0, angle);
	}
}
