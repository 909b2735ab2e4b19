using UnityEngine;

// Ground raycast system for the character's object

public class StickToTerrain : MonoBehaviour {

    Rigidbody rg;
	float ang;

	// Use this for initialization
	void Start () {
		rg = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {

	}

	void LateUpdate(){
		// Velocity is cleared and rotation frozen every frame so physics never moves the object;
		// only the transform code below does.
		rg.velocity = Vector3.zero;
		rg.freezeRotation = true;
		rg.velocity = Vector3.zero;
		RaycastHit hit;
		// Mask with only bit 8 set, so only layer 8 is hit.
		int layerMask = 1 << 8;
		// The ray starts one unit above along local up, so ground is still found when the object
		// sinks slightly.
		if(Physics.Raycast(transform.position+transform.up, -transform.up,out hit, Mathf.Infinity, layerMask))
		{
			// Raycast is a system that fires a ray against mesh and does something when ray collides with the object (in this case only snaps the object to the ground)
			transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, hit.point.y , 1f ), transform.position.z );
			// A fixed t of 0.025 per frame eases the tilt toward the surface normal, so the speed
			// depends on frame rate.
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(Vector3.Cross(transform.right, hit.normal), hit.normal), 0.025f);
			float forwardSpeed = 0;
			float sideSpeed = 0;
			if(Mathf.DeltaAngle(transform.eulerAngles.x,0) > 10 || Mathf.DeltaAngle(transform.eulerAngles.x,0) < -10 ||
			Mathf.DeltaAngle(transform.eulerAngles.z,0) > 10 || Mathf.DeltaAngle(transform.eulerAngles.z,0) < -10){

			// Beyond ±10° of tilt the object slides downhill. Example: x = 20° gives DeltaAngle of
			// -20, so forwardSpeed is deltaTime × 4.
			forwardSpeed += Time.deltaTime * -(Mathf.DeltaAngle(transform.eulerAngles.x,0) / 5);
			sideSpeed += Time.deltaTime * (Mathf.DeltaAngle(transform.eulerAngles.z,0) / 5);

			if(sideSpeed > 0){
				ang = Mathf.Lerp(ang, 2, 0.025f);
			}
			else{
				ang = Mathf.Lerp(ang, -2, 0.025f);
			}


			transform.Translate(sideSpeed, 0, forwardSpeed);

			}
		}
	}
}
