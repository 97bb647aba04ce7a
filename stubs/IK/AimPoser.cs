// Stand-in for the IK package's pose picker (AimPoser), with the member the game added to its
// poses (id_pose): each pose covers the directions within yaw degrees of its own direction, round
// the up axis; GetPose gives the first pose that covers the asked local direction, else the last
// pose, the default.
using UnityEngine;

public class AimPoser : MonoBehaviour
{
    [System.Serializable]
    public class Pose
    {
        public Vector3 direction;
        public float yaw = 90f;
        public int id_pose;

        public bool IsInDirection(Vector3 d)
        {
            return Vector3.Angle(new Vector3(direction.x, 0f, direction.z), new Vector3(d.x, 0f, d.z)) <= yaw;
        }
    }

    public Pose[] poses = new Pose[0];

    public Pose GetPose(Vector3 localDirection)
    {
        for (int i = 0; i < poses.Length - 1; i++)
            if (poses[i].IsInDirection(localDirection)) return poses[i];
        return poses.Length > 0 ? poses[poses.Length - 1] : null;
    }
}
