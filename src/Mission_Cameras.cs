using UnityEngine;

/// <summary>
/// Cut-scene cameras of a mission. A camera entry takes Camera.main over while isCanLerp is set:
/// it glides through its points at speed_camera, passing a point within close_dist, looks at its
/// target (or turns as the point does), and clears isCanLerp by itself after the last point.
/// Stop_Lerp_Camera gives the camera back to the player and puts the player at player_pos_after.
/// </summary>
[System.Serializable]
public class Mission_Cameras
{
    [System.Serializable]
    public class Mission_Camera
    {
        public string name;
        public Transform[] transforms;
        public Transform target;
        public float speed_camera = 1f;
        public float close_dist = 0.1f;
        public bool isBlack_in_Start;
        public bool isBlack_in_Finish;
        public Transform player_pos_after;
        [HideInInspector] public bool isCanLerp;
        [HideInInspector] public int cur_camera;
        [HideInInspector] public bool is_rec_cam_pos;
        [HideInInspector] public Vector3 rec_position;
        [HideInInspector] public Quaternion rec_rotation;
    }

    public Mission_Camera[] cameras;
    [HideInInspector] public int cur_cam;
    [HideInInspector] public bool isWork;

    [HideInInspector] public UI_element scr_UI_element;
    [HideInInspector] public GameUI scr_GameUI;
    [HideInInspector] public PlayerCamera scr_PlayerCamera;
    [HideInInspector] public Transform player;
    Transform cam;

    public void Initialization(Mission_Message _message_manager, MonoBehaviour _owner)
    {
        cam = Camera.main.transform;
        scr_UI_element = Camera.main.GetComponent<UI_element>();
        scr_GameUI = Camera.main.GetComponent<GameUI>();
        scr_PlayerCamera = Camera.main.GetComponent<PlayerCamera>();
        player = scr_PlayerCamera.target;
    }

    public void Start_Lerp_Camera(int id_camera)
    {
        cameras[id_camera].isCanLerp = true;
        Comparison();
    }

    /// <summary>
    /// Called by the owner every frame: moves the camera of each running entry.
    /// </summary>
    public void Comparison()
    {
        for (int i = 0; i < cameras.Length; i++)
        {
            Mission_Camera c = cameras[i];
            if (!c.isCanLerp)
                continue;
            if (!c.is_rec_cam_pos)
            {
                // The camera's place is kept so that it can be given back when the scene ends.
                c.rec_position = cam.position;
                c.rec_rotation = cam.rotation;
                c.is_rec_cam_pos = true;
                cur_cam = i;
                isWork = true;
                scr_PlayerCamera.enabled = false;
                if (c.isBlack_in_Start)
                    scr_UI_element.anim_image_warp.Play("Locate");
            }
            if (c.cur_camera >= c.transforms.Length)
            {
                c.isCanLerp = false;
                continue;
            }
            Transform point = c.transforms[c.cur_camera];
            cam.position = Vector3.Lerp(cam.position, point.position, Time.deltaTime * c.speed_camera);
            if (c.target)
                cam.rotation = Quaternion.Slerp(cam.rotation, Quaternion.LookRotation(c.target.position - cam.position), Time.deltaTime * c.speed_camera);
            else
                cam.rotation = Quaternion.Slerp(cam.rotation, point.rotation, Time.deltaTime * c.speed_camera);
            if ((cam.position - point.position).magnitude <= c.close_dist)
            {
                c.cur_camera++;
                if (c.cur_camera >= c.transforms.Length)
                {
                    c.cur_camera = c.transforms.Length - 1;
                    c.isCanLerp = false;
                }
            }
        }
    }

    public void Stop_Lerp_Camera(int id_camera)
    {
        Mission_Camera c = cameras[id_camera];
        c.isCanLerp = false;
        isWork = false;
        if (c.is_rec_cam_pos)
        {
            cam.position = c.rec_position;
            cam.rotation = c.rec_rotation;
        }
        if (c.player_pos_after)
        {
            player.position = c.player_pos_after.position;
            player.rotation = c.player_pos_after.rotation;
        }
        if (c.isBlack_in_Finish)
            scr_UI_element.anim_image_warp.Play("Locate");
        if (!Camera.main.GetComponent<VehicleCamera>().enabled)
            scr_PlayerCamera.enabled = true;
    }

    /// <summary>
    /// Shows or hides the player's controls.
    /// </summary>
    public void Enable_Control(bool isEnable)
    {
        scr_GameUI.isHide_Controls = !isEnable;
    }
}
