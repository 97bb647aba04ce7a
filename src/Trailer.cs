/*
 * Couples a trailer to a car with a HingeJoint. Touching a trigger named "Trailer_connector"
 * stores the rigidbody of that collider's parent and allows coupling. The T key then toggles the
 * link. Coupling adds the joint, turns the support colliders off and the wheel colliders on.
 * Uncoupling removes the joint and reverses both, so the trailer rests on its supports. The wheels
 * start disabled for that reason.
 */
using UnityEngine;

public class Trailer : MonoBehaviour {
	HingeJoint t_hingeJoint;
	public Collider[] support;
	public WheelCollider[] wheelColliders;
	public bool isConnect;
	public bool isCanConnect;
	Rigidbody carRB;
	public float trt=1000;
	void Start() {
		for (int i = 0; i < wheelColliders.Length; i++) {
			wheelColliders[i].enabled = false;
		}
	}
	void Update() {
		if (Input.GetKeyDown(KeyCode.T)) {
			Connect();
		}
		// If isConnect is set with no joint, Connect couples when a car is in range; otherwise it
		// falls to the uncoupling branch and clears isConnect.
		if (isConnect && !t_hingeJoint) {
			Connect();
		}
	}
	/// <summary>
	/// Toggles the coupling: a car in range couples unless coupled already, and otherwise any joint
	/// is removed and the supports are restored.
	/// </summary>
	void Connect() {
		if (isCanConnect && !t_hingeJoint) {
			CreateHingleJoint();
			t_hingeJoint.connectedBody = carRB;
			isCanConnect = false;
			isConnect = true;
			for (int i = 0; i < support.Length; i++) {
				support[i].enabled = false;
			}
			for (int i = 0; i < wheelColliders.Length; i++) {
				wheelColliders[i].enabled = true;
			}
		} else {
			isConnect = false;
			Destroy(t_hingeJoint);
			for (int i = 0; i < support.Length; i++) {
				support[i].enabled = true;
			}
			for (int i = 0; i < wheelColliders.Length; i++) {
				wheelColliders[i].enabled = false;
			}
		}

	}
	void OnTriggerEnter(Collider other) {
		if (other.name == "Trailer_connector") {
			carRB = other.transform.parent.GetComponent<Rigidbody>();
			isCanConnect = true;
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.name == "Trailer_connector") {
			carRB = null;
			isCanConnect = false;
		}
	}
	void CreateHingleJoint() {
		// The joint goes on the trailer's parent object, which holds the body that swings.
		t_hingeJoint = transform.parent.gameObject.AddComponent<HingeJoint>();
		JointSpring spring = t_hingeJoint.spring;
		JointLimits limits = t_hingeJoint.limits;

		// The anchor lies 3 units forward and 0.27 units down in the parent's local space, and the
		// hinge turns about the vertical axis.
		t_hingeJoint.anchor = new Vector3(0, -0.27f, 3);
		t_hingeJoint.axis = new Vector3(0, 1, 0);

		t_hingeJoint.useSpring = true;
		// Only the damper is set, so the joint resists how fast the trailer swings.
		spring.damper = 100;
		t_hingeJoint.spring = spring;

		t_hingeJoint.useLimits = true;
		// The trailer can swing at most 60 degrees to either side.
		limits.min = -60;
		limits.max = 60;
		t_hingeJoint.limits = limits;

		// This lets the trailer and the car still collide with each other.
		t_hingeJoint.enableCollision = true;
	}
}
