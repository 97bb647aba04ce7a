/*
 * Holds a stock of picked-up objects and shows it with slot objects and a count label. Count is
 * the stored amount, and Stock_obj's first Count slots are the visible ones. Add_Obj and
 * Remove_Obj change Count, show or hide one slot and refresh the label. Some types hand objects to
 * components on the same object or its grandparent by SendMessage instead. Stocks of type
 * Cement_Sand_Stone_Canister_Wood take items from the Obj_collection groups in order.
 */
using UnityEngine;
using UnityEngine.UI;

public class Obj_stock : MonoBehaviour {

	public Type_pick_Obj type = Type_pick_Obj.Canister;
	public Transform[] Stock_obj;
	public int Count;
	public Text text_count;
	public bool isPickable = true;

	[Tooltip("if type == Cement_Sand_Stone_Canister_Wood")]
	public Obj_collection[] collection;
	[Header("For ConstructionBox")]
	[Tooltip("Изменять только для собираемых объектов из ConstructionBox")]
	public int maxCount;
	public GameObject plant_place;

	public string name_text_count;

	/// <summary>
	/// One group of a mixed stock. count_obj is how many of its objects are still present.
	/// </summary>
	[System.Serializable]
	public class Obj_collection
	{
		public string name;
		public int count_obj;
		public Transform[] obj;
		[Space]
		public Type_pick_Obj type = Type_pick_Obj.Canister;
		public bool isPickable = true;
	}

	void Awake(){
		// Shows the first min(Count, slot count) slots. For example, Count 5 with 3 slots shows
		// all 3, and null slots are skipped.
		if (Stock_obj.Length > 0) {
			if (Count <= Stock_obj.Length) {
				for (int i = 0; i < Count; i++) {
					if (Stock_obj [i]) {
						Stock_obj [i].gameObject.SetActive (true);
					}
				}
			} else {
				for (int i = 0; i < Stock_obj.Length; i++) {
					if (Stock_obj [i]) {
						Stock_obj [i].gameObject.SetActive (true);
					}
				}
			}
		}
		if (text_count) {
			Text_count ();
		}
	}

	void Start () {
		if (type == Type_pick_Obj.Steal) {
			// Only Steal stocks take their label prefix from localization. Other types keep the
			// inspector value.
			name_text_count = SmartLocalization.LanguageManager.Instance.GetTextValue ("name_text_count");
		}
	}

	public void Add_Obj(GameObject obj){
		// The numeric value of the picked object's enum type drives the branches below.
		int type_obj = obj.GetComponent<Pick_up_object>().type.GetHashCode ();
		if ((type == Type_pick_Obj.Garbage) | (type == Type_pick_Obj.ConcreteMixer) | type == Type_pick_Obj.Concrete) {
			// Values below 4 go to an AddObj handler on this GameObject, and value 4 also calls
			// Add_Concrete on the grandparent.
			if (type_obj < 4) {
				obj.SetActive (false);
				obj.transform.SetParent (transform);
				SendMessage ("AddObj", obj);
			} else {
				if (type_obj == 4) {
					transform.parent.parent.SendMessage ("Add_Concrete");
				}
				obj.SetActive (false);
				obj.transform.SetParent (transform);
			}
		} else {
			// Example: Count 2 with 4 slots becomes 3, and Stock_obj[2] is shown. A full stock of
			// other types ignores the object.
			if (Count < Stock_obj.Length) {
				Count += 1;
				if (text_count) {
					Text_count ();
				}
				if (Stock_obj.Length > 0) {
					Stock_obj [Count - 1].gameObject.SetActive (true);
				}
				obj.SetActive (false);
				obj.transform.SetParent (transform);

				if (type == Type_pick_Obj.Steal && collection.Length > 0) {
					for (int i = 0; i < collection.Length; i++) {
						if (collection [i].type == Type_pick_Obj.Steal) {
							// For a Steal stock, the object's transform is stored in the matching
							// group at the slot index just filled.
							collection [i].obj [(Count - 1)] = obj.transform;
						}
					}
				}
			}
			// ConstructionBox counts on beyond its slots; maxCount only affects the label.
			else if (type == Type_pick_Obj.ConstructionBox) {
				Count += 1;
				if (text_count) {
					Text_count ();
				}
				obj.SetActive (false);
				obj.transform.SetParent (transform);
			}
			// This check runs after either branch, so a Generator refills whenever a value-5
			// object arrives.
			if ((type == Type_pick_Obj.Generator) && (type_obj == 5)) {
				obj.SetActive (false);
				SendMessage ("Refill");
				obj.transform.SetParent (transform);
			}
		}


	}

	/// <summary>
	/// Returns the type of the first group that still has objects and is pickable. When Count is 0
	/// or no group qualifies, it returns Cement_Sand_Stone_Canister_Wood.
	/// </summary>
	public Type_pick_Obj type_pick_up_collection(){
		Type_pick_Obj s_type = Type_pick_Obj.Cement_Sand_Stone_Canister_Wood;

		if (Count > 0) {
			for (int i = 0; i < collection.Length; i++) {
				if (collection [i].count_obj > 0 & collection [i].isPickable) {
					s_type = collection [i].type;
					break;
				}
			}
		}

		return s_type;
	}

	public void Remove_Obj(){
		int count_taken = 0;

		if(type == Type_pick_Obj.Cement_Sand_Stone_Canister_Wood) {
			
			if (Count > 0) {
				Count -= 1;
				if (text_count) {
					Text_count ();
				}

				for (int i = 0; i < collection.Length; i++) {
					// count_taken caps the removal at one item per call.
					if (count_taken == 1) {
						break;
					}
					if (collection [i].count_obj > 0 & collection [i].isPickable) {
						// Scans from the end, so the last active object in the group is the one
						// taken.
						for (int j = collection [i].obj.Length - 1; j >= 0; j--) {
							if (collection [i].obj [j].gameObject.activeSelf) {
								collection [i].obj [j].gameObject.SetActive (false);
								collection [i].count_obj -= 1;
								count_taken += 1;
								break;
							}
						}
					}
				}

			}

		} else if (Count > 0 & (type != Type_pick_Obj.Water)) {
			Count -= 1;
			if (text_count) {
				Text_count ();
			}
			// Water stocks are never decremented here. Past its slots, a stock hides none.
			if (Count <= Stock_obj.Length) {
				if (type == Type_pick_Obj.WorkForm | type == Type_pick_Obj.Garbage) {
					// WorkForm and Garbage stocks hand removal to the grandparent, passing their
					// parent object, and hide no slot themselves.
					transform.parent.parent.SendMessage ("Remove", transform.parent.gameObject);
				} else {
					// Hides the highest filled slot. Example: Count 3 becomes 2, and Stock_obj[2]
					// is hidden.
					if (Count < Stock_obj.Length) {
						Stock_obj [Count].gameObject.SetActive (false);
					}
				}

			}
		}
	}

	/// <summary>
	/// Hides every slot but leaves Count and the label unchanged.
	/// </summary>
	public void Clean_obj(){
		for (int i = 0; i < Stock_obj.Length; i++) {
			if (Stock_obj.Length > 0) 
			{
				Stock_obj [i].gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// _count must not exceed Stock_obj.Length, since the loop indexes each slot below it.
	/// </summary>
	public void Enable_obj(int _count){
		Count = _count;

		for (int i = 0; i < Count; i++) {
			if (Stock_obj.Length > 0) 
			{
				Stock_obj [i].gameObject.SetActive (true);
			}
		}
		Text_count();
	}

	public void Plant_place_active(bool isActive_place){
		plant_place.SetActive (isActive_place);
	}

	/// <summary>
	/// An editor toggle driven by the state of the first object. It shows or hides everything,
	/// clears tags and moves the counters by one per object.
	/// </summary>
	[ContextMenu("Enable_Disable_obj")]
	public void Enable_Disable_obj(){
		if (type == Type_pick_Obj.Cement_Sand_Stone_Canister_Wood) {
			if (!collection [0].obj [0].gameObject.activeSelf) {
				for (int i = 0; i < collection.Length; i++) {
					for (int j = 0; j < collection [i].obj.Length; j++) {
						collection [i].obj [j].gameObject.SetActive (true);
						collection [i].obj [j].tag = "Untagged";

						collection [i].count_obj++;
						Count++;
					}
				}
			} else {
				for (int i = 0; i < collection.Length; i++) {
					for (int j = 0; j < collection [i].obj.Length; j++) {
						collection [i].obj [j].gameObject.SetActive (false);
						collection [i].obj [j].tag = "Untagged";

						collection [i].count_obj--;
						Count--;
					}
				}
			}
		} else {
			if (!Stock_obj [0].gameObject.activeSelf) {
				for (int i = 0; i < Stock_obj.Length; i++) {
					Stock_obj [i].gameObject.SetActive (true);
					Stock_obj [i].tag = "Untagged";
				}
			} else {
				for (int i = 0; i < Stock_obj.Length; i++) {
					Stock_obj [i].gameObject.SetActive (false);
					Stock_obj [i].tag = "Untagged";
				}
			}
		}
	}

	public void Text_count(){
		// The label turns red when the stock is empty.
		if (Count > 0) {
			text_count.color = Color.white;
		} else {
			text_count.color = Color.red;
		}

		// The denominator is maxCount when set, otherwise the slot count. Example: with prefix P,
		// Count 3 and maxCount 10 show "P3/10".
		if (maxCount > 0) {
			text_count.text = name_text_count + Count + "/" + maxCount;
		} else {
			text_count.text = name_text_count + Count + "/" + Stock_obj.Length;
		}
	}
}
