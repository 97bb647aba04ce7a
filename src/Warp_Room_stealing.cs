/*
 * Pairs of doors that teleport the player into and out of rooms. Walking into an armed trigger
 * plays a screen animation and moves the player 0.3 s later. With an empty WarpName the player
 * goes to Point2 and the minimap cover is hidden. Otherwise the named room prefab is loaded from
 * Resources 1000 units above this door, and its "WarpPoint" becomes Point2. That exit is then
 * wired back to intermediate_Warp_Room or to this door. The arrival door is disarmed with _resp
 * set, and its Update re-arms it once the player is 2 units away, so the player isn't sent
 * straight back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Warp_Room_stealing : MonoBehaviour {
	[HideInInspector]
	public GameObject player;
	[HideInInspector]
	public Transform Point1;
	[HideInInspector]
	public Transform Point2;
	[HideInInspector]
	public Transform intermediate_Warp_Room;
	[HideInInspector]
	public Warp_Room_stealing Warp2;
	[HideInInspector]
	public GameObject temp;
	public string WarpName;
	Animator anim_image_warp;
	[HideInInspector]
	public MeshRenderer Enter_Cicrle1;
	[HideInInspector]
	public MeshRenderer Enter_Cicrle2;
	public bool isWarp;
	[HideInInspector]
	public bool _resp;
	public int id_warp;
	public Transform[] cop_points;

	void Start () {
		// Point1 is this door itself, and child 0 holds its entry circle renderer.
		Point1 = gameObject.transform;
		anim_image_warp = Camera.main.GetComponent<UI_element>().anim_image_warp;
		Enter_Cicrle1 = transform.GetChild(0).GetComponent<MeshRenderer>();
	}

	void Update()
	{
		// _resp is checked first and is set only together with player in Warp, so player is never
		// read while still unset.
		if (_resp && Vector3.Distance(player.transform.position, Point1.position) >= 2)
		{
			_resp = false;
			isWarp = true;
			Enter_Cicrle1.enabled = true;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (isWarp)
		{
			if (other.gameObject.tag == "Player")
			{
				player = other.gameObject;
				// The 0.3 second delay lets the "Locate" screen animation start before the
				// position jump; a walk-in again meanwhile starts the wait anew.
				StopCoroutine("Warp_in_time");
				StartCoroutine("Warp_in_time", 0.3f);
				anim_image_warp.Play("Locate");
			}
		}
	}

	void Warp()
	{
		if (isWarp)
		{
			// An empty WarpName moves the player to an existing Point2; a set name builds the room
			// first.
			if (WarpName == string.Empty)
			{
				player.transform.position = Point2.position;
				player.transform.rotation = Point2.rotation;
				MeshWarp2_Disabled();
				Warp2 = Point2.gameObject.GetComponent<Warp_Room_stealing>();
				Warp2.isWarp = false;
				Warp2._resp = true;
				Warp2.player = player;

				Camera.main.GetComponent<GameUI>().mapUI.mini_map_black.gameObject.SetActive(false);
			}
			else
			{
				// Records this door's id_warp in the static Mission_stealing.id_cops.
				Mission_stealing.id_cops = id_warp;
				// The room, Point2 and Warp2 are kept after the first entry, so later entries
				// reuse the same room instance while it exists.
				if (!temp)
					temp = Instantiate(Resources.Load("Prefabs/Rooms_Stealing/" + WarpName), new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 1000, gameObject.transform.position.z), Quaternion.identity) as GameObject;
				if (!Point2)
					Point2 = temp.transform.Find("WarpPoint");
				MeshWarp2_Disabled();
				if (!Warp2)
					Warp2 = Point2.gameObject.GetComponent<Warp_Room_stealing>();
				Warp2.isWarp = false;
				Warp2._resp = true;
				
				if (intermediate_Warp_Room)
					Warp2.Point2 = intermediate_Warp_Room;
				else
					Warp2.Point2 = Point1;
				Warp2.player = player;
				
				// The player is moved only after the return path has been wired.
				player.transform.position = Point2.position;
				player.transform.rotation = Point2.rotation;

				Camera.main.GetComponent<GameUI>().mapUI.mini_map_black.gameObject.SetActive(true);
			}
			// After either kind of jump, the main camera is told by SendMessage to look forward.
			Camera.main.SendMessage("Look_camera_forward");
		}
	}

	public void MeshWarp2_Disabled()
	{
		// Looked up once, from Point2's child "Enter_Circle".
		if (!Enter_Cicrle2)
			Enter_Cicrle2 = Point2.Find("Enter_Circle").GetComponent<MeshRenderer>();
		Enter_Cicrle2.enabled = false;
	}

	IEnumerator Warp_in_time(float timer)
	{
		yield return new WaitForSeconds(timer);
		Warp();
	}

	public void Destroy_room()
	{
		// Destroys the room held in the paired door's temp, then frees assets that are no longer
		// referenced.
		Destroy(Warp2.temp);
		Resources.UnloadUnusedAssets();
	}
}
