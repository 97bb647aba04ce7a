/*
 * Builds a walking path of car points for a seeker to reach a car door and hands it synchronously
 * to a callback with a bool. The seeker's position in the car's local space selects quadrant 0 to
 * 3, and car_points 0 to 3 are the matching corners. Paths to car_points[4] pass false and paths
 * to car_points[5] pass true. GetIn chooses the door from which door points are active; the two
 * door methods each force one door.
 */
using UnityEngine;
using System.Collections.Generic;

public class Path_find_at_car {

    public static void GetIn (Transform[] car_points, Transform car, Transform seeker, System.Action<Transform[], bool> callback) {
        List<Transform> points = new List<Transform>();
		bool isReverse = false;
        // The quadrant tests run in order, so a point on an axis takes the first match; for
        // example, x 0 and z 2 gives quadrant 0.
        Vector3 dir = car.InverseTransformPoint(seeker.position);
        int cor = 0;
        if (dir.x <= 0 && dir.z >= 0) {
            cor = 0;
        } else if (dir.x >= 0 && dir.z >= 0) {
            cor = 1;
        } else if (dir.x >= 0 && dir.z <= 0) {
            cor = 2;
        } else if (dir.x <= 0 && dir.z <= 0) {
            cor = 3;
        }
		// With point 4 inactive, this builds the same path as GetIn_Right_door; with point 5
		// inactive, the same as GetIn_Left_door.
		if (!car_points [4].gameObject.activeSelf) {
			isReverse = true;
			if (cor == 0) {
				points.Add (car_points [0]);
				points.Add (car_points [1]);
				points.Add (car_points [5]);
			} else if (cor == 1) {
				points = comparable_path_points (car_points [1], car_points [5], seeker);
			} else if (cor == 2) {
				points = comparable_path_points (car_points [2], car_points [5], seeker);
			} else if (cor == 3) {
				points.Add (car_points [3]);
				points.Add (car_points [2]);
				points.Add (car_points [5]);
			}
		} else if (!car_points [5].gameObject.activeSelf) {
			isReverse = false;
			if (cor == 0) {
				points = comparable_path_points (car_points [0], car_points [4], seeker);
			} else if (cor == 1) {
				points.Add (car_points [1]);
				points.Add (car_points [0]);
				points.Add (car_points [4]);
			} else if (cor == 2) {
				points.Add (car_points [2]);
				points.Add (car_points [3]);
				points.Add (car_points [4]);
			} else if (cor == 3) {
				points = comparable_path_points (car_points [3], car_points [4], seeker);
			}
		} else {
			if (cor == 0) {
				isReverse = false;
				points = comparable_path_points (car_points [0], car_points [4], seeker);
			} else if (cor == 1) {
				isReverse = true;
				points = comparable_path_points (car_points [1], car_points [5], seeker);
			} else if (cor == 2) {
				isReverse = true;
				points = comparable_path_points (car_points [2], car_points [5], seeker);
			} else if (cor == 3) {
				isReverse = false;
				points = comparable_path_points (car_points [3], car_points [4], seeker);
			}
		}

		Transform[] path_tr = new Transform[points.Count];
		for (int i = 0; i < path_tr.Length; i++) {
			path_tr [i] = points [i];
		}
		callback (path_tr, isReverse);
    }

	/// <summary>
	/// Always ends at car_points[5]. From quadrants 0 and 3 the path walks its own corner, then the
	/// adjacent corner, then the door.
	/// </summary>
	public static void GetIn_Right_door (Transform[] car_points, Transform car, Transform seeker, System.Action<Transform[], bool> callback) {
		List<Transform> points = new List<Transform>();
		Vector3 dir = car.InverseTransformPoint(seeker.position);
		int cor = 0;
		if (dir.x <= 0 && dir.z >= 0) {
			cor = 0;
		} else if (dir.x >= 0 && dir.z >= 0) {
			cor = 1;
		} else if (dir.x >= 0 && dir.z <= 0) {
			cor = 2;
		} else if (dir.x <= 0 && dir.z <= 0) {
			cor = 3;
		}
		if (cor == 0) {
			points.Add (car_points [0]);
			points.Add (car_points [1]);
			points.Add (car_points [5]);
		} else if (cor == 1) {
			points = comparable_path_points (car_points [1], car_points [5], seeker);
		} else if (cor == 2) {
			points = comparable_path_points (car_points [2], car_points [5], seeker);
		} else if (cor == 3) {
			points.Add (car_points [3]);
			points.Add (car_points [2]);
			points.Add (car_points [5]);
		}

		Transform[] path_tr = new Transform[points.Count];
		for (int i = 0; i < path_tr.Length; i++) {
			path_tr [i] = points [i];
		}
		callback (path_tr, true);
	}


	/// <summary>
	/// Always ends at car_points[4]. From quadrants 1 and 2 the path walks its own corner, then the
	/// adjacent corner, then the door.
	/// </summary>
	public static void GetIn_Left_door (Transform[] car_points, Transform car, Transform seeker, System.Action<Transform[], bool> callback) {
		List<Transform> points = new List<Transform>();
		Vector3 dir = car.InverseTransformPoint(seeker.position);
		int cor = 0;
		if (dir.x <= 0 && dir.z >= 0) {
			cor = 0;
		} else if (dir.x >= 0 && dir.z >= 0) {
			cor = 1;
		} else if (dir.x >= 0 && dir.z <= 0) {
			cor = 2;
		} else if (dir.x <= 0 && dir.z <= 0) {
			cor = 3;
		}
		if (cor == 0) {
			points = comparable_path_points (car_points [0], car_points [4], seeker);
		} else if (cor == 1) {
			points.Add (car_points [1]);
			points.Add (car_points [0]);
			points.Add (car_points [4]);
		} else if (cor == 2) {
			points.Add (car_points [2]);
			points.Add (car_points [3]);
			points.Add (car_points [4]);
		} else if (cor == 3) {
			points = comparable_path_points (car_points [3], car_points [4], seeker);
		}

		Transform[] path_tr = new Transform[points.Count];
		for (int i = 0; i < path_tr.Length; i++) {
			path_tr [i] = points [i];
		}
		callback (path_tr, false);
	}

	/// <summary>
	/// Compares squared distances from the seeker. If the corner is at least as far as the door,
	/// the path is just the door: a corner at distance 3 (9) and a door at 2 (4) gives only the
	/// door. Otherwise the path is the corner, then the door: distances 1 and 4 give both.
	/// </summary>
	static List<Transform> comparable_path_points (Transform pointA, Transform pointB, Transform seeker) {
		List<Transform> pathNew = new List<Transform>();
		Vector3 direction = pointA.position - seeker.position;
		if (direction.sqrMagnitude >= (pointB.position - seeker.position).sqrMagnitude)  {
			pathNew.Add (pointB);
		} else {
			pathNew.Add (pointA);
			pathNew.Add (pointB);
		}
		return pathNew;
	}

	//END CLASS
	}
