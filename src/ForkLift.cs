/*
 * Moves a forklift's fork up while O is held and down while L is held, and tracks which load sits
 * on the fork. Movement stays within minLift and maxLift of the fork's local height and stops when
 * a box cast finds something in the way. The downward cast starts at the fork point. The upward
 * cast starts from the carried object's own top box if one is held, and from the fork point
 * otherwise. Each frame a cast above the fork picks up the first Forklift_obj it finds, or
 * releases the held one once nothing is hit.
 */
using UnityEngine;

public class ForkLift : MonoBehaviour {
	public Transform lift;
	public float minLift;
	public float maxLift;
	public Transform boxCast_point_down;
	Forklift_obj forklift_obj;
	Transform check_box_up;
	/// <summary>
	/// Half extents 0.49 wide, 0.04 thick and 1 deep, which gives a thin slab the shape of the
	/// fork.
	/// </summary>
	Vector3 boxcast_half_Extents = new Vector3(0.49f, 0.04f, 1);
	Vector3 check_box_up_halfSize;

	void Start() {
	}

	void Update() {
		if (Input.GetKey(KeyCode.O)) {
			Lift_process(1);
		}
		if (Input.GetKey(KeyCode.L)) {
			Lift_process(0);
		}
		Check_pickUp_Object();
	}
	public void Lift_process(int id_direction) {
		if (id_direction == 0) {

			Vector3 lift_pos = lift.localPosition;
			if (lift_pos.y > minLift) {
				bool isBlocked = Physics.BoxCast(boxCast_point_down.position, boxcast_half_Extents, -boxCast_point_down.up, boxCast_point_down.rotation, 0.065f);
				if (!isBlocked) {
					// Translate works in the lift's local space here, moving it one unit per
					// second.
					lift.Translate(-Vector3.up * Time.deltaTime);
				}
			}

		}

		 else
		if (id_direction == 1) {
			if (lift.localPosition.y < maxLift) {
				if (check_box_up) {
					// With a load, the load's top box is tested so the load stops before it hits a
					// ceiling, not only the fork.
					bool isBlocked = Physics.BoxCast(check_box_up.position, check_box_up_halfSize, Vector3.up, check_box_up.rotation, 0.12f);
					if (!isBlocked) {
						lift.Translate(Vector3.up * Time.deltaTime);
					}
				} else {
					bool isBlocked = Physics.BoxCast(boxCast_point_down.position, boxcast_half_Extents, boxCast_point_down.up, boxCast_point_down.rotation, 0.12f);
					if (!isBlocked) {
						lift.Translate(Vector3.up * Time.deltaTime);
					}
				}
			}
		}
	}
	void Check_pickUp_Object() {

		RaycastHit hit;
		// The cast starts 0.05 below the fork point, so a load resting on the fork lies ahead of
		// the cast's start.
		if (Physics.BoxCast(boxCast_point_down.position - boxCast_point_down.up * 0.05f, boxcast_half_Extents, boxCast_point_down.up, out hit, boxCast_point_down.rotation, 1)) {
			Debug.Log("hit" + hit.collider.name);
			if (!forklift_obj) {
				// The component is looked up on the root of the hit collider's hierarchy.
				forklift_obj = hit.collider.transform.root.gameObject.GetComponent<Forklift_obj>();
					if (forklift_obj) {
						forklift_obj.Start_Destroy(false);
						check_box_up = forklift_obj.check_box_up;
						// Half of the top box's local scale, e.g. a scale of (2,1,3) gives
						// (1,0.5,1.5).
						check_box_up_halfSize = new Vector3(check_box_up.localScale.x * 0.5f, check_box_up.localScale.y * 0.5f, check_box_up.localScale.z * 0.5f);
					}
			}
		} else {
			if (forklift_obj) {
				forklift_obj.Start_Destroy(true);
				forklift_obj = null;
				check_box_up = null;
			}
		}
	}
}
