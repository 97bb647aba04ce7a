/*
 * Switches an object between a carried pose and a resting pose whenever transform_object is
 * called. Concrete and Water types move their first two children, while other types move the
 * object itself. Garbage also swaps between the garbage and garbage_pack objects. Awake records
 * the children's starting positions and then applies the resting pose, which drops the object onto
 * the ground below it with a downward raycast.
 */
using UnityEngine;

public class Pick_up_object : MonoBehaviour {
	public Type_pick_Obj type;
	public Vector3 position; //Позиция для переноски обьекта если он плоский
	public Vector3 rotation;
	public AudioSource aSource;
	public AudioClip aClip_Pick_Up;
    public GameObject garbage,garbage_pack;
    
    /// <summary>
    /// Rest positions of children 0 and 1, captured only for Concrete and Water; those types need
    /// at least two children.
    /// </summary>
    private Vector3[] pos_Bucket = new Vector3[2];
    


	void Awake(){
        if (type == Type_pick_Obj.Concrete || type == Type_pick_Obj.Water) {
            pos_Bucket[0] = transform.GetChild(0).localPosition;
            pos_Bucket[1] = transform.GetChild(1).localPosition;
        }
        // Any string other than "0" selects the rest pose, so startup places the object at rest on
        // the ground.
        transform_object("1");
	}

	//id_tr = 0 - переноска ; 1 - отмена
	public void transform_object(string id_tr){
		if (id_tr == "0") {

            //для ведра
            if (type == Type_pick_Obj.Concrete || type == Type_pick_Obj.Water) {
                transform.GetChild(0).localPosition = position;
                transform.GetChild(0).localRotation = Quaternion.Euler(rotation);
                // The second child mirrors the first across z, e.g. position (0.1, 0.5, 0.3) gives
                // (0.1, 0.5, -0.3).
                transform.GetChild(1).localPosition = new Vector3(position.x, position.y, -position.z);
                transform.GetChild(1).localRotation = Quaternion.Euler(rotation);
            } else {
                transform.localPosition = position;
                transform.localRotation = Quaternion.Euler(rotation);
                // Only non-bucket types play the pick-up sound.
                AudioPlay();

                if (type == Type_pick_Obj.Garbage) {
                    garbage.SetActive(false);
                    garbage_pack.SetActive(true);
                }
            }
		} else {
            
            if (type == Type_pick_Obj.Concrete || type == Type_pick_Obj.Water) {//для ведра
                transform.GetChild(0).localPosition = pos_Bucket[0];
                transform.GetChild(0).localRotation = Quaternion.identity;
                transform.GetChild(1).localPosition = pos_Bucket[1];
                transform.GetChild(1).localRotation = Quaternion.identity;
                // The world rotation is reset first, so the object stands upright before it is
                // moved down.
                transform.rotation = Quaternion.identity;
                Raycast_Place();
            }


            if (type == Type_pick_Obj.Garbage) {
                transform.rotation = Quaternion.identity;
                garbage.SetActive(true);
                garbage_pack.SetActive(false);
                Raycast_Place();
            }
		}
	}

    //поставим коррктно обьект при положении на землю
    void Raycast_Place(){
        RaycastHit hit;
        // Places the pivot on the first surface hit below it; if nothing is hit, the position
        // stays unchanged.
        if (Physics.Raycast(transform.position, Vector3.down,out hit) && hit.collider){
            transform.position = hit.point;
        }
    }

    void AudioPlay(){
        if (aSource && aClip_Pick_Up){
            aSource.clip = aClip_Pick_Up;
            aSource.Play();
        }
    }
}
