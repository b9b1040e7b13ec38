/*
 * On Awake, rewrites the limits of every HingeJoint2D in the hierarchy by adding that joint's
 * local z rotation, mirroring them when the root is flipped, then caches the Animator.
 * EnablePhysic and DisablePhysic switch between animation and physics by toggling the Animator and
 * making every Rigidbody2D Dynamic or Kinematic.
 */
using UnityEngine;

public class RagdollRefreshJointsScript : MonoBehaviour {

	Animator animator;

	// Use this for initialization
	void Awake () {
		RecurseFixJointsLimit(transform);
		animator = GetComponent<Animator>();
	}
	
	private void RecurseFixJointsLimit (Transform obj) {
		HingeJoint2D hingeJoint = obj.GetComponent<HingeJoint2D>();

		if(hingeJoint) {
			JointAngleLimits2D temp = hingeJoint.limits;
			
			float angle = obj.localEulerAngles.z;
			
			// Example: limit -30 at local angle 350 gives 320, wrapped to -40.
			temp.min = FixedAngle(temp.min + angle);
			temp.max = FixedAngle(temp.max + angle);
			
			// Checks the root's scale, not this joint's.
			if(transform.localScale.x < 0.0f) {
				temp.min = FixedAngle(-temp.min);
				temp.max = FixedAngle(-temp.max);
			}
			
			// Negating reverses the order, so -40..20 becomes 40..-20 and is swapped back.
			if(temp.min > temp.max) {
				float buffer = temp.min;
				temp.min = temp.max;
				temp.max = buffer;
			}
			
			hingeJoint.limits = temp;
		}

		foreach(Transform t in obj) {
			RecurseFixJointsLimit(t);
		}
	}

	float FixedAngle (float value) {
		// Wraps into [-180, 180], e.g. 190 becomes -170.
		while(value > 180.0f) {
			value -= 360.0f;
		}
		
		while(value < -180.0f) {
			value += 360.0f;
		}
		return value;
	}
		
	public void EnablePhysic () {
		animator.enabled = false;

		RecursePhysicsOffOn(transform, true);
	}
	
	public void DisablePhysic () {
		RecursePhysicsOffOn(transform, false);

		animator.enabled = true;
	}
	
	private void RecursePhysicsOffOn (Transform obj, bool value) {
		Rigidbody2D rigidbody = obj.GetComponent<Rigidbody2D>();

		if(rigidbody) {
			if(value) {
				rigidbody.bodyType = RigidbodyType2D.Dynamic;
			}
			else {
				rigidbody.bodyType = RigidbodyType2D.Kinematic;
			}
		}

		foreach(Transform t in obj) {
			RecursePhysicsOffOn(t, value);
		}
	}
}
