/*
 * Represents a placeable furniture piece that can preview a material, link with other pieces as a
 * set, report a sell value and play add or sell animations. Take_material with a material starts a
 * preview and turns off colliders, and with null restores the saved material; pieces that are not
 * Set_obj pass the call on to their linked set objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Room_furniture : MonoBehaviour {
	public enum Type_apartment {apartment,apartment_set,Set_obj}
	public Type_apartment type;
	public Type_apartment_room type_room;
	public BoxCollider box_collider;
	public Transform father;
	public MeshRenderer ray_box_mesh;
	public MeshRenderer meshRenderer;
	public GameObject deactive_objects;

	[HideInInspector] public Material my_material;

	[HideInInspector] public bool isBuyed;
	[HideInInspector] public int cost;
	public List <Room_furniture> set_objects;


	public void Awake(){
		
		my_material = meshRenderer.material;

	}

	public void Take_material(Material temp_mat){

		// A non-null material starts a preview; null ends it and restores my_material.
		if (temp_mat) {
			
			if (type != Type_apartment.Set_obj) {

				ray_box_mesh.GetComponent <BoxCollider> ().enabled = false;

				if (deactive_objects) {
					deactive_objects.SetActive (true);
				}

			}

			// Saves the current material before the preview replaces it, so a later call with null
			// can restore it; during a preview (box collider off) the saved one is kept.
			if (box_collider.enabled)
				my_material = meshRenderer.material;

			box_collider.enabled = false;

			meshRenderer.material = temp_mat;

		} else {

			if (type != Type_apartment.Set_obj) {
				
				// On restore the ray box is hidden but its collider is turned back on.
				ray_box_mesh.enabled = false;
				ray_box_mesh.GetComponent <BoxCollider> ().enabled = true;

				if (deactive_objects) {
					deactive_objects.SetActive (false);
				}	

			}

			box_collider.enabled = true;

			meshRenderer.material = my_material;

		}

		if (type != Type_apartment.Set_obj) {
		
			// Set_obj pieces never forward the call, so linked pieces do not call back in a loop.
			for (int a = 0; a < set_objects.Count; a++) {

				set_objects [a].Take_material (temp_mat);

			}

		}

	}

	public void Enable_anim(){

		Animation anim = GetComponent <Animation> ();

		if (anim) {

			anim.enabled = true;
			anim.Play ("Add_animation");

		}

		AudioSource audio_source = GetComponent <AudioSource> ();

		if (audio_source) {

			audio_source.Play ();

		}

	}

	public void Add_set_obj(Room_furniture t_set_obj){

		set_objects.Add (t_set_obj);
		// The link is stored in both lists, and the added piece is reparented under this one.
		t_set_obj.transform.parent = transform;
		t_set_obj.set_objects.Add (this);

	}

	public void Remove_set_obj(Room_furniture t_set_obj){
		
		// IndexOf returns -1 for an unlinked piece, and RemoveAt then throws.
		set_objects.RemoveAt (set_objects.IndexOf(t_set_obj));
		// Removes the last entry of the other list, which is this piece only if it was the last
		// link added there.
		t_set_obj.set_objects.RemoveAt (t_set_obj.set_objects.Count-1);
		t_set_obj.transform.parent = transform.parent;

	}

	public int cost_calc(){
		
		int t_cost;
		t_cost = 0;

		if (type != Type_apartment.Set_obj) {

			for (int a = 0; a < set_objects.Count; a++) {

				// Each piece counts for 20% of its cost, truncated: costs 99 and 50 give 19 + 10 =
				// 29.
				t_cost += (int)(set_objects [a].cost * 0.2f);

			}

		}

		t_cost += (int)(cost * 0.2f);

		return t_cost;

	}

	public void Rotate(float _Angle){
		// Turns around the ray box's position about world up, not the object's pivot.
		transform.RotateAround (ray_box_mesh.transform.position, Vector3.up, _Angle);
	}

	public void Set_new_material(Material new_material){
		// Setting my_material too keeps the new material after a later restore.
		meshRenderer.material = new_material;
		my_material = new_material;
	}

	public void Destroy_me(){

		Take_material (null);

		Animation anim = GetComponent <Animation> ();

		if (anim) {

			anim.enabled = true;
			anim.Play ("Sell_animation");

			// The object is destroyed one second later so the sell animation can play; without an
			// Animation it goes at once.
			Destroy (gameObject, 1);

		} else {
			
			Destroy (gameObject);

		}



	}

}
