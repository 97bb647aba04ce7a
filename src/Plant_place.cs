/*
 * Marks a spot where a carried object of the matching type can be placed, and pulses the spot's
 * alpha while isOpacity is set. Start takes the material from the parent for WorkForm and from
 * this object otherwise, then shares it with the extra renderers. Plant snaps a matching object
 * onto the spot and hides the spot. Wood given to a WorkForm spot is forwarded as a Plant message
 * to the grandparent.
 */
using UnityEngine;

public class Plant_place : MonoBehaviour {
    public Type_pick_Obj type = Type_pick_Obj.Generator;
    private Material mat;
    public bool isOpacity;
    bool isOpacityUP;
    public float speed;
    public float opacity;
    public MeshRenderer[] replace_material_object;

    void Start(){
        isOpacityUP = true;
        if (type == Type_pick_Obj.WorkForm) {
            // Reading material gives the renderer its own instance; assigning that instance below
            // makes all listed renderers fade together.
            mat = transform.parent.GetComponent<MeshRenderer>().material;
        } else {
            mat = GetComponent<MeshRenderer>().material;
        }

        if (replace_material_object.Length > 0) {
            for (int i = 0; i < replace_material_object.Length; i++) {
                replace_material_object[i].material = mat;

            }
        }
    }

    void Update(){
        if (isOpacity) {
            if (isOpacityUP) {
                // Speed is added per frame, not scaled by time; with 0.01, alpha climbs from 0.25
                // to 0.7 in about 45 frames, then reverses, and may overshoot either bound.
                opacity += speed;
                mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, opacity);
                if (opacity >= 0.7f) {
                    isOpacityUP = false;
                }
            } else {
                opacity -= speed;
                mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, opacity);
                if (opacity <= 0.25f) {
                    isOpacityUP = true;
                }
            }
        }
    }

    /// <summary>
    /// Re-fetches the material after the renderer's material has changed; the
    /// replace_material_object renderers keep the old instance.
    /// </summary>
    public void RefreshMaterial(){
        mat = (type == Type_pick_Obj.WorkForm ? transform.parent : transform).GetComponent<MeshRenderer>().material;
    }

	public void Plant(GameObject obj){
        // The object must carry Pick_up_object, or this throws.
        Type_pick_Obj obj_type = obj.GetComponent<Pick_up_object>().type;
		if (type == obj_type) {
            obj.tag = "Untagged";
            if (obj_type == Type_pick_Obj.Generator) {
                obj.SendMessage("Plant_generator");                
            }

			obj.transform.position = gameObject.transform.position;
            obj.transform.rotation = gameObject.transform.rotation;
            // Kinematic keeps physics from moving the object off the spot.
            if (obj.GetComponent<Rigidbody>())
                obj.GetComponent<Rigidbody>().isKinematic = true;
            gameObject.SetActive (false);
		}

        // Separate from the type match: Wood on a WorkForm spot hands the parent WorkForm object
        // to the grandparent's Plant handler and hides the wood.
        if (type == Type_pick_Obj.WorkForm && obj_type == Type_pick_Obj.Wood) {            
            transform.parent.parent.SendMessage("Plant", transform.parent.gameObject);
            obj.SetActive(false);
        }
	}

}
