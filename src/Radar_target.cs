/*
 * Registers this object with a radar that lives on the main camera, using SendMessage, and
 * controls how its icon looks. Awake points radar_source at this transform and registers it if
 * isAddInStart is set. isAdded_to_radar makes repeated add or remove calls send at most one
 * message each. OnEnable unhides the icon, Disable hides it and deactivates the object, and
 * OnDestroy unregisters. Hide sets the icon's alpha and isInBorder from map_status.
 */
using UnityEngine;

public class Radar_target : MonoBehaviour {
    public Radar_Source radar_source;
    public bool isAddInStart;
    [HideInInspector]
    public bool isAdded_to_radar;
    [HideInInspector]
    public int map_status;


    void Awake(){
        // Set before registering, so the radar receives a source already pointing at this object.
        radar_source.target = transform;
        if (isAddInStart) {
            Add_Remove_Target(true);    
        }
    }

    public void Add_Remove_Target(bool isAdd){
        if (isAdd) {
            if (!isAdded_to_radar) {
                if (Camera.main) {
                    Camera.main.SendMessage("Add_Radar_Target", this);
                }
                // Set even when no main camera exists, so later adds are skipped although no
                // message was sent.
                isAdded_to_radar = true;
                radar_source.radar_icon.position = new Vector3(transform.position.x,-255f,transform.position.z);
            }
        } else {
            if (isAdded_to_radar) {
                if (Camera.main) {
                    // Removal is keyed by id_radar, while addition passes the component itself.
                    Camera.main.SendMessage("Remove_Radar_Target", radar_source.id_radar);
                }
                isAdded_to_radar = false;
            }
        }
    }

    /// <summary>
    /// OnEnable follows Awake, so with isAddInStart the first enable already sends Unhide.
    /// </summary>
    void OnEnable(){
       Enable();
    }

    void OnDestroy(){
        if (Camera.main) {
            Add_Remove_Target(false);
        }
    }


    public void Enable(){
        // Unlike add and remove, these calls use Camera.main without a null check.
        if (isAdded_to_radar) {
            Camera.main.SendMessage("Unhide_Radar_Target", radar_source.id_radar);
        }
    }

    public void Disable(){
        if (isAdded_to_radar) {
            Camera.main.SendMessage("Hide_Radar_Target", radar_source.id_radar);
        }
        gameObject.SetActive(false);
    }

    public void Disable_non_deactive() {
        if (isAdded_to_radar) {
            Camera.main.SendMessage("Hide_Radar_Target", radar_source.id_radar);
        }
    }


    /// <summary>
    /// With map_status 0, hiding shows a half-alpha icon outside the border; any other status shows
    /// it at full alpha inside. Unhiding only clears isInBorder, and only for status 0.
    /// </summary>
    public void Hide(bool isHide){
        if (isHide){
            if (map_status == 0){
                radar_source.radar_icon.GetComponent<SpriteRenderer>().enabled = true;
                radar_source.radar_icon.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
                radar_source.isInBorder = false;
            } else{
                radar_source.radar_icon.GetComponent<SpriteRenderer>().enabled = true;
                radar_source.radar_icon.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
                radar_source.isInBorder = true;
            }
        } else{
            if (map_status == 0){
                radar_source.isInBorder = false;
            }
        }
    }

}
