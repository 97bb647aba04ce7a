/*
 * Teleports the player between doors and rooms. A door with WarpName set is an entrance. It loads
 * Prefabs/Rooms/<WarpName>, keeps one room in UI_element.temp_room, sets up that room's
 * "WarpPoint" door to lead back, and moves the player there. A door with an empty WarpName is an
 * exit. It moves the player to Point2, destroys the room held by the target door's temp, and
 * unloads unused assets. isWarp arms a door's trigger. _resp marks the door the player lands in,
 * which arms again only once the player walks out, so the player does not bounce straight back.
 * Entering a trigger waits 0.3 seconds before the move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Warp_Room : MonoBehaviour {

    [HideInInspector]
    public GameObject player;
    [HideInInspector]
    public Transform Point1;
    [HideInInspector]
    public Transform Point2;
    [HideInInspector]
    public Transform intermediate_Warp_Room;
    /// <summary>
    /// The door at Point2, looked up again on each warp.
    /// </summary>
    Warp_Room Warp2;

    [HideInInspector]
    public GameObject temp;
    public string WarpName;
    Animator anim_image_warp;
    [HideInInspector]
    public MeshRenderer Enter_Cicrle1;
    [HideInInspector]
    public MeshRenderer Enter_Cicrle2;

    public bool spawn_in_zero_point;
    public bool isIgnore_day_light;
    [HideInInspector]
    public bool isWarp;
    [HideInInspector]
	public bool _resp;

    UI_element scr_UI_element;
    void Start()
    {
        // This door itself serves as the return target for rooms it opens.
        Point1 = gameObject.transform;
        anim_image_warp = Camera.main.GetComponent<UI_element>().anim_image_warp;
        Enter_Cicrle1 = transform.GetChild(0).GetComponent<MeshRenderer>();
    }
    private void OnEnable() {
        // An armed entrance shows its marker again when it is re-enabled.
        if (isWarp && WarpName!= string.Empty) {
            if (!Enter_Cicrle1) {
                Enter_Cicrle1 = transform.GetChild(0).GetComponent<MeshRenderer>();
            }
            Enter_Cicrle1.gameObject.SetActive(true);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (isWarp == true && other.gameObject.tag == "Player")
        {
            player = other.gameObject;
            // The animation plays at once and the move follows 0.3 s later, so the screen
            // transition covers the jump; a walk-in again meanwhile starts the wait anew.
            StopCoroutine("Warp_in_time");
            StartCoroutine("Warp_in_time", 0.3f);
            anim_image_warp.Play("Locate");
        }
    }
    void OnTriggerExit(Collider other) {
        // The player is placed inside the arrival door's trigger, so that door arms only after the
        // player leaves it.
        if (_resp && other.gameObject.tag == "Player") {
            _resp = false;
            isWarp = true;
            Enter_Cicrle1.gameObject.SetActive(true);
        }
    }
    void Warp()
    {
        // This runs before the move, while isWarp and WarpName still describe this door.
        Special_For_GTA3();
        if (isWarp)
        {
            if (WarpName == string.Empty)
            {

                player.transform.position = Point2.position;
                player.transform.rotation = Point2.rotation;

                MeshWarp2_Disabled();

                Warp2 = Point2.gameObject.GetComponent<Warp_Room>();
               
                // An inactive target gets no trigger exit to arm it, so it is armed at once with
                // its marker hidden; an active one waits on _resp.
                if (!Warp2.gameObject.activeSelf) {
                    Warp2.isWarp = true;
                    Warp2._resp = false;
                    Warp2.Enter_Cicrle1.gameObject.SetActive(false);
                }
                else {
                    Warp2.isWarp = false;
                    Warp2._resp = true;
                }
                Camera.main.GetComponent<GameUI>().mapUI.mini_map_black.gameObject.SetActive(false);
                Destroy(Warp2.temp);
                Resources.UnloadUnusedAssets();

            }
            else
            {
    
                if (spawn_in_zero_point) {
                    temp = Instantiate(Resources.Load("Prefabs/Rooms/" + WarpName), Vector3.zero, Quaternion.identity) as GameObject;
                }
                else {
                    // The room is placed 1000 units above the door, e.g. a door at (10,0,5) gives
                    // (10,1000,5).
                    temp = Instantiate(Resources.Load("Prefabs/Rooms/" + WarpName), new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 1000, gameObject.transform.position.z), Quaternion.identity) as GameObject;
                }
                // Only one room instance is kept; opening a new one destroys the last.
                if (Camera.main.GetComponent<UI_element>().temp_room) {
                    Destroy(Camera.main.GetComponent<UI_element>().temp_room);
                }

                Camera.main.GetComponent<UI_element>().temp_room = temp;
                // The room prefab needs a child "WarpPoint" that has a Warp_Room.
                Point2 = temp.transform.Find("WarpPoint");
                
                MeshWarp2_Disabled();

                Warp2 = Point2.gameObject.GetComponent<Warp_Room>();
                // The arrival door starts disarmed and arms once the player steps out of it.
                Warp2.isWarp = false;
				Warp2._resp = true;
                // The way back leads to intermediate_Warp_Room if one is set, and to this door
                // otherwise.
                if(intermediate_Warp_Room)
                Warp2.Point2 = intermediate_Warp_Room;
                else
                Warp2.Point2 = Point1;
                Warp2.player = player;

                player.transform.position = Point2.position;
                player.transform.rotation = Point2.rotation;
                // The black mini-map overlay is on inside rooms and off outside them.
                Camera.main.GetComponent<GameUI>().mapUI.mini_map_black.gameObject.SetActive(true);
            }

            Camera.main.SendMessage("Look_camera_forward");

        }
    }
    public void MeshWarp2_Disabled()
    {
        // The renderer is cached on first use; Point2 needs a child named "Enter_Circle".
        if (!Enter_Cicrle2)
        {
            Enter_Cicrle2 = Point2.Find("Enter_Circle").GetComponent<MeshRenderer>();
        }
        Enter_Cicrle2.gameObject.SetActive(false);
    }

    IEnumerator Warp_in_time(float timer)
    {
        yield return new WaitForSeconds(timer);
        Warp();
    }
    /// <summary>
    /// Passing false puts the door in the same state as an arrival door, which arms again when the
    /// player leaves it.
    /// </summary>
    public void Enable_warp(bool isEnable) {
        if (!isEnable) {
            _resp = true;
            isWarp = false;
            Enter_Cicrle1.gameObject.SetActive(false);
        }
        else {
            _resp = false;
            isWarp = true;
            Enter_Cicrle1.gameObject.SetActive(true);
        }
    }
    void Special_For_GTA3() {
        if (!isIgnore_day_light) {
            if (!scr_UI_element) {
                scr_UI_element = Camera.main.GetComponent<UI_element>();
            }

            // Exits turn the light change on and entrances turn it off, unless isIgnore_day_light
            // is set.
            if (isWarp) {
                if (WarpName == string.Empty) {
                    scr_UI_element.Enable_change_light(true);
                }
                else {
                    scr_UI_element.Enable_change_light(false);
                }
            }
        }
    }
}
