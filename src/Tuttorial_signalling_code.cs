/*
 * Runs a staged tutorial whose progress is saved under the PlayerPrefs key "tut_steal". Start
 * plays a timed briefing coroutine when that value is 0 and otherwise goes straight to step 1.
 * Update watches the scene: when the door is deactivated it moves to step 2, and when the
 * signalling object is gone and not loading it moves to step 3. Step 3 either shows a success
 * message and marks the tutorial complete, or raises the saved count and shows a failure message.
 * Skip_talk then either finishes the tutorial or resets the signalling object and retries step 2.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Tuttorial_signalling_code : MonoBehaviour {

	public GameObject door;
	public Ray_trigger_breaking_lock signalling;

	public Mission_Cameras camera_manager;
	public Mission_Message message_manager;

	/// <summary>
	/// Holds the saved attempt count. Failures raise it to at most 5, and Finish writes 6.
	/// </summary>
	int cur_lvl_tut;
	int cur_step;

	bool isComplete;

	private void Start () {
	// This must run before any Steps or message calls, because the camera manager receives both
	// managers here.
	camera_manager.Initialization (message_manager,this);

	cur_lvl_tut = PlayerPrefs.GetInt ("tut_steal");
	if(cur_lvl_tut == 0){
		StartCoroutine (briefing ());
	}
	else{
		Steps (1);
		}
	}

	private void Update () {
	camera_manager.Comparison ();

	// Each check tests cur_step, so once Steps moves it on, the same transition cannot fire again.
	if(cur_step == 1 && !door.activeSelf){
			Steps (2);
		}


	if(cur_step == 2 && !signalling.gameObject.activeSelf && !signalling.load_object){
			Steps (3);
		}
	}

	void Steps(int t_step){
	cur_step = t_step;

		if(cur_step == 1){
			message_manager.cur_id_text = 2;
			message_manager.SendMessage_text (false,this,0,false);
		} 

		if(cur_step == 2){
		message_manager.cur_id_text = 3;
		message_manager.SendMessage_text (false,this,0,false);
		} 

		if(cur_step == 3){
		camera_manager.scr_GameUI.isHide_Controls = true;
		
		//если все работает
			if(!signalling.isTuttorial_fail){
				message_manager.Hide_Message ();
				message_manager.cur_id_text = 8;
				message_manager.SendMessage_text (false,this,0,true);
				isComplete = true;
			}else{
			//если провал

				if(cur_lvl_tut < 5){
				cur_lvl_tut++;
				PlayerPrefs.SetInt ("tut_steal",cur_lvl_tut);
				}

			//провал
			message_manager.cur_id_text = 4 + Mathf.Min(cur_lvl_tut, 5)-2;
			message_manager.SendMessage_text (false,this,0,true);
			message_manager.Hide_Message_fail ();
			
			
			}
		} 
	}

	void Finish(){
	PlayerPrefs.SetInt ("tut_steal",6);
	this.enabled = false;
	}

	public void Skip_talk(){
	
		if(isComplete){
			// While the completed sequence is on id 9, another message is sent instead of
			// finishing.
			if (message_manager.cur_id_text == 9) {
				message_manager.SendMessage_text (false, this, 0, true);
			} else {
				message_manager.Hide_Talking ();
				camera_manager.scr_GameUI.isHide_Controls = false;
				Finish ();
			}
		}else{
		
		signalling.gameObject.SetActive (true);
		signalling.isTuttorial_fail = false;
		camera_manager.scr_GameUI.isHide_Controls = false;
		camera_manager.scr_UI_element.anim_image_warp.Play ("Locate_Disable");
	 	message_manager.Hide_Talking ();
		Steps (2);
		}
	}

	IEnumerator briefing () {
		camera_manager.Start_Lerp_Camera (0);
		yield return new WaitForSeconds (0.5f);
		message_manager.SendMessage_text (false, this, 0, true);
		message_manager.button_skip.SetActive (false);

		yield return new WaitForSeconds (6.2f);
		message_manager.SendMessage_text (false, this, 0, true);

		yield return new WaitForSeconds (6.2f);
		message_manager.SendMessage_text (false, this, 0, true);

		yield return new WaitForSeconds (6.2f);

		message_manager.SendMessage_text (false, this, 0, true);


		yield return new WaitForSeconds (6.2f);
		message_manager.Hide_Talking ();
		camera_manager.Stop_Lerp_Camera (0);
		message_manager.button_skip.SetActive (true);


		// This moves a first-time count from 0 to 1, so a later failure counts up from there.
		cur_lvl_tut++;
		PlayerPrefs.SetInt ("tut_steal",cur_lvl_tut);

		Steps (1);
	}
}
