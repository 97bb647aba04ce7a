/*
 * Controls the rigidbody of an object the forklift can carry. When picked up with
 * Start_Destroy(false), it makes sure a rigidbody exists and reports itself to Storage_mission.
 * When released with true, it reports null, and Update removes the rigidbody once the object has
 * stayed at exactly zero velocity for 5 seconds; any movement restarts that wait.
 */
using UnityEngine;

public class Forklift_obj : MonoBehaviour {

	[HideInInspector]
	public Storage_mission scr_Storage_mission;

	public bool isStart_destroy;
	public Rigidbody my_rigidbody;

	public bool isTimer;
	float timer;
	public Transform check_box_up;
	public string stock_name;
	bool isSend;
	public int id_stock;
	public int id_place;
	public int id_width;

	void Update() {

		if (isStart_destroy) {
			if(my_rigidbody) {
				if (my_rigidbody.velocity == Vector3.zero) {
					if (!isTimer) {
						isTimer = true;
						// Coming to rest at Time.time 12 removes the rigidbody after 17.
						timer = Time.time + 5;
						Debug.Log("start timer");
					}
					if (timer < Time.time) {
						Destroy(my_rigidbody);
						my_rigidbody = null;
						isStart_destroy = false;
						isTimer = false;
						Debug.Log(name + " RB destroyed");
					}

				}
				else {
					if (isTimer) {
						isTimer = false;
					}
				}
			}	
		}
	}
	public void Start_Destroy(bool isStart) {
		// Every call restarts the rest timer, so picking up an object again cancels a pending
		// removal.
		if (isStart_destroy != isStart) {
			isStart_destroy = isStart;
		}
		if (isTimer) {
			isTimer = false;
		}
		if (!isStart) {
			if (!my_rigidbody) {
				my_rigidbody = gameObject.AddComponent<Rigidbody>();
				my_rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
				my_rigidbody.mass = 300;
				my_rigidbody.angularDrag = 5;
			}
		}

		if (scr_Storage_mission) {
			if (!isStart_destroy) {
				// This skips a repeat Take_object for an object the mission already holds.
				if (scr_Storage_mission.temp_object != this)
					scr_Storage_mission.Take_object(this);
			} else {
				scr_Storage_mission.Take_object(null);
			}
		}
	}
}
