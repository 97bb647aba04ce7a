/*
 * Lets the player character grab and drag an object through a HingeJoint. transform_object("0")
 * finds the player through the main camera's PlayerCamera target and asks AimPoser for a pose
 * based on the player's direction. It then snaps the player to that pose's stand point, sets IK
 * hand goals, attaches the joint, and slows turning and movement. Any other value undoes these
 * changes. The rigidbody turns kinematic 2 s after Start and 3 s after each release, through a
 * deadline checked in Update.
 */
using UnityEngine;

public class Pull_up_object : MonoBehaviour {

    [HideInInspector]
    public Type_pick_Obj type = Type_pick_Obj.Garbage;
    public Pos_directional_source[] pos_directional_sources;

    public float turn_m_speed_pull, turn_s_speed_pull;
    float turn_m_speed_normal, turn_s_speed_normal;

    AimPoser scr_AimPoser;
    ThirdPersonCharacter scr_ThirdPersonCharacter;
    ThirdPersonUserControl scr_ThirdPersonUserControl;
    IK_Manager scr_IK_Manager;

    HingeJoint t_hingeJoint;
    Rigidbody m_Rigidbody;

    float timer;
    bool isStartTimer;

    // Use this for initialization
    void Start () {
        m_Rigidbody = gameObject.GetComponent<Rigidbody>();

        isStartTimer = true;
        // Holds an absolute Time.time deadline, not a countdown.
        timer = Time.time + 2f;
    }
	
	// Update is called once per frame
	void Update () {
        // One-shot: clearing the flag stops this from repeating until a release re-arms it.
        if (isStartTimer && timer < Time.time) {
            m_Rigidbody.isKinematic = true;
            isStartTimer = false;
        }
    }

    //id - 0 - interract; 1 - Recall interract
    public void transform_object(string id_t) {
        if (id_t == "0") {
            if (!scr_ThirdPersonCharacter) {
                scr_ThirdPersonCharacter = Camera.main.GetComponent<PlayerCamera>().target.GetComponent<ThirdPersonCharacter>();
            }

            if (!scr_ThirdPersonUserControl) {
                scr_ThirdPersonUserControl = scr_ThirdPersonCharacter.GetComponent<ThirdPersonUserControl>();
            }

            if (!scr_IK_Manager) {
                scr_IK_Manager = scr_ThirdPersonCharacter.GetComponent<IK_Manager>();
            }

            if (!scr_AimPoser) {
                scr_AimPoser = GetComponent<AimPoser>();
            }

            // The player's offset is converted to object-local space, so the pose depends on which
            // side of the object the player stands. id_pose indexes pos_directional_sources, which
            // needs an entry for every pose id.
            int id_number = scr_AimPoser.GetPose(transform.InverseTransformDirection(scr_ThirdPersonCharacter.transform.position - transform.position)).id_pose;
            scr_ThirdPersonUserControl.transform.position = pos_directional_sources[id_number].pos_direction.position;
            scr_ThirdPersonUserControl.transform.rotation = pos_directional_sources[id_number].pos_direction.rotation;

            // hand_pos needs at least two entries: index 0 is the left hand and index 1 is the
            // right.
            scr_IK_Manager.IK_Goal_Stealing_LH = pos_directional_sources[id_number].hand_pos[0];
            scr_IK_Manager.IK_Goal_Stealing_RH = pos_directional_sources[id_number].hand_pos[1];

            CreateHingleJoint(true);

            // Normal turn speeds are saved here and restored on release; a release before any grab
            // does nothing.
            turn_m_speed_normal = scr_ThirdPersonCharacter.m_MovingTurnSpeed;
            turn_s_speed_normal = scr_ThirdPersonCharacter.m_StationaryTurnSpeed;
            scr_ThirdPersonCharacter.m_MovingTurnSpeed = turn_m_speed_pull;
            scr_ThirdPersonCharacter.m_StationaryTurnSpeed = turn_s_speed_pull;

            //сделаем медленне передвижение 
            scr_ThirdPersonUserControl.move_multipler = 0.5f;
          
            // Physics is enabled for dragging, and the pending timer is cancelled so the object
            // cannot freeze mid-drag.
            m_Rigidbody.isKinematic = false;
            isStartTimer = false;
        }
        else {
            if (!scr_ThirdPersonCharacter) return;
            isStartTimer = true;
            timer = Time.time + 3f;
            CreateHingleJoint(false);

            scr_ThirdPersonCharacter.m_MovingTurnSpeed = turn_m_speed_normal;
            scr_ThirdPersonCharacter.m_StationaryTurnSpeed = turn_s_speed_normal;

            //вернем обратно скорость передвижения
            scr_ThirdPersonUserControl.move_multipler = 1f;
        }



        // Runs after both grab and release; e.g. a MoveSpeedMultiplier of 1 gives a leg offset of
        // 0.2.
        scr_ThirdPersonCharacter.m_RunCycleLegOffset = scr_ThirdPersonCharacter.m_MoveSpeedMultiplier / 5;
    }

    //создание и удаление хинг джоинта для соединения обьекта с модельков по физич.законам
    void CreateHingleJoint(bool isCreate) {
        if (isCreate) {
            // t_hingeJoint holds only the most recently added joint, which is the one Destroy
            // removes on release.
            t_hingeJoint = gameObject.AddComponent<HingeJoint>();
            t_hingeJoint.anchor = new Vector3(0.51f, 0.5f, 3f);
            t_hingeJoint.axis = new Vector3(0, 0, 1);
            // Ties the object to the player's rigidbody and keeps collisions between the two
            // enabled.
            t_hingeJoint.connectedBody = scr_ThirdPersonCharacter.GetComponent<Rigidbody>();
            t_hingeJoint.enableCollision = true;
        } else {
            Destroy(t_hingeJoint);
        }
    }

    /// <summary>
    /// One approach side: where the player stands, and the targets for the two hands.
    /// </summary>
    [System.Serializable]
    public class Pos_directional_source {
        public Transform pos_direction;
        public Transform[] hand_pos;
    }
}
