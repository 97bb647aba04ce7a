using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's hands in the jobs. While a mission is on, a carriable (tagged "Pick_up") or a
/// stock (tagged "Stock") that comes within reach, through the player's trigger, shows the pick-up
/// button. Up_Down takes the carriable, or one item of the stock, into the hands at pick_Up_Point;
/// with something in the hands it puts it into the stock within reach, else onto the place within
/// reach (tagged "Plant_Place"; Plant_place takes only its own type), or down where the player
/// stands (Button_Down). A heavy object (Pull_up_object) is dragged instead, and only let go of:
/// isEnable_hand makes both hands reach for IK_Goal_Stealing_LH/RH, which it sets. An officer's
/// arrest puts the hands up (Take_message_police, Take_message_police_target).
/// </summary>
public class IK_Manager : MonoBehaviour
{
    public Transform pick_Up_Point;
    public GameObject button_pick_up;
    [HideInInspector] public Transform IK_Goal_Stealing_LH, IK_Goal_Stealing_RH;
    [HideInInspector] public bool isEnable_hand;
    [HideInInspector] public bool mission;
    [HideInInspector] public bool is_Pick_Up;
    [HideInInspector] public GameObject obj;
    [HideInInspector] public Type_pick_Obj type_pick_up;
    [HideInInspector] public Animator anim;

    List<GameObject> in_reach = new List<GameObject>();

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void Active_Mission(bool isActive)
    {
        mission = isActive;
        if (!isActive)
        {
            Enable_Button(false);
        }
    }

    public void Enable_Button(bool isEnable)
    {
        button_pick_up.SetActive(isEnable);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Pick_up" || other.tag == "Stock" || other.tag == "Plant_Place")
        {
            if (!in_reach.Contains(other.gameObject))
            {
                in_reach.Add(other.gameObject);
            }
            if (mission && (is_Pick_Up || other.tag != "Plant_Place"))
            {
                Enable_Button(true);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        in_reach.Remove(other.gameObject);
        if (mission && !is_Pick_Up)
        {
            Enable_Button(In_reach("Pick_up") || In_reach("Stock"));
        }
    }

    /// <summary>
    /// A player switched off (riding a vehicle) gets no trigger exits; coming back he enters the
    /// triggers around him anew.
    /// </summary>
    void OnDisable()
    {
        in_reach.Clear();
    }

    /// <summary>
    /// The last object within reach with that tag, still active and not the one in the hands.
    /// </summary>
    GameObject In_reach(string tag)
    {
        for (int i = in_reach.Count - 1; i >= 0; i--)
        {
            if (in_reach[i] && in_reach[i].activeInHierarchy && in_reach[i] != obj && in_reach[i].tag == tag)
            {
                return in_reach[i];
            }
        }
        return null;
    }

    public void Up_Down()
    {
        if (!mission)
        {
            return;
        }
        GameObject t_obj = In_reach(is_Pick_Up ? "Stock" : "Pick_up");
        if (is_Pick_Up)
        {
            GameObject t_carried = obj;
            Button_Down();
            if (t_carried.GetComponent<Pull_up_object>())
            {
                return;
            }
            if (t_obj)
            {
                t_obj.GetComponent<Obj_stock>().Add_Obj(t_carried);
            }
            else if (In_reach("Plant_Place"))
            {
                In_reach("Plant_Place").GetComponent<Plant_place>().Plant(t_carried);
            }
            return;
        }
        // Nothing loose within reach: one item is taken out of a stock, as a pooled object named
        // after its type (a mixed stock gives its first pickable collection's type).
        GameObject t_stock = t_obj ? null : In_reach("Stock");
        if (t_stock)
        {
            Obj_stock scr_Obj_stock = t_stock.GetComponent<Obj_stock>();
            if (scr_Obj_stock.Count > 0 && scr_Obj_stock.isPickable)
            {
                Type_pick_Obj t_type = scr_Obj_stock.type == Type_pick_Obj.Cement_Sand_Stone_Canister_Wood ? scr_Obj_stock.type_pick_up_collection() : scr_Obj_stock.type;
                t_obj = Camera.main.GetComponent<Pool>().Instantiate_obj(t_type.ToString());
                if (t_obj)
                {
                    scr_Obj_stock.Remove_Obj();
                }
            }
        }
        if (!t_obj)
        {
            return;
        }
        obj = t_obj;
        is_Pick_Up = true;
        // A heavy object (Pull_up_object) is not lifted: it stays on the ground, hinged to the
        // player, who holds it with both hands.
        Pull_up_object t_pull = obj.GetComponent<Pull_up_object>();
        if (t_pull)
        {
            type_pick_up = t_pull.type;
            isEnable_hand = true;
            t_pull.transform_object("0");
            Enable_Button(true);
            return;
        }
        type_pick_up = obj.GetComponent<Pick_up_object>().type;
        obj.transform.SetParent(pick_Up_Point);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        if (obj.GetComponent<Rigidbody>())
        {
            obj.GetComponent<Rigidbody>().isKinematic = true;
        }
        obj.SendMessage("transform_object", "0");
        anim.SetInteger("Pickup_hands", 1);
        Enable_Button(true);
    }

    /// <summary>
    /// Lets the carried object go where the player stands.
    /// </summary>
    public void Button_Down()
    {
        if (!is_Pick_Up)
        {
            return;
        }
        GameObject t_obj = obj;
        obj = null;
        is_Pick_Up = false;
        if (t_obj.GetComponent<Pull_up_object>())
        {
            // Never lifted, a heavy object is only let go of, where it stands.
            isEnable_hand = false;
        }
        else
        {
            t_obj.transform.SetParent(null);
            if (t_obj.GetComponent<Rigidbody>())
            {
                t_obj.GetComponent<Rigidbody>().isKinematic = false;
            }
        }
        // A job may have hidden the object first; a hidden one gets no message.
        t_obj.SendMessage("transform_object", "1", SendMessageOptions.DontRequireReceiver);
        anim.SetInteger("Pickup_hands", 0);
        Enable_Button(In_reach("Pick_up") || In_reach("Stock"));
    }

    /// <summary>
    /// An officer arrests the player on foot (Police_Movement_AI): what is in the hands is let go,
    /// the hands go up (the animator's Police_anim, in the officer's Police_state), the player
    /// is held still and loses the controls, and the Wasted screen comes, which gives them back
    /// at the release.
    /// </summary>
    public void Take_message_police(int id_state)
    {
        Button_Down();
        anim.SetFloat("Police_anim", 1);
        anim.SetInteger("Police_state", id_state);
        GetComponent<ThirdPersonUserControl>().isCanInput = false;
        GetComponent<ThirdPersonCharacter>().isApplyRootMotion = true;
        GetComponent<Rigidbody>().isKinematic = true;
        Camera.main.GetComponent<GameUI>().isHide_Controls = true;
        Camera.main.GetComponent<UI_element>().panel_wasted.gameObject.SetActive(true);
    }

    /// <summary>
    /// The arrested player faces the officer.
    /// </summary>
    public void Take_message_police_target(Transform police)
    {
        LookAt_Rotation.Rotation(transform, police, 0f);
    }

    void OnAnimatorIK(int layerIndex)
    {
        Hand_IK(AvatarIKGoal.LeftHand, IK_Goal_Stealing_LH);
        Hand_IK(AvatarIKGoal.RightHand, IK_Goal_Stealing_RH);
    }

    void Hand_IK(AvatarIKGoal goal, Transform target)
    {
        float weight = isEnable_hand && target ? 1f : 0f;
        anim.SetIKPositionWeight(goal, weight);
        anim.SetIKRotationWeight(goal, weight);
        if (weight > 0f)
        {
            anim.SetIKPosition(goal, target.position);
            anim.SetIKRotation(goal, target.rotation);
        }
    }
}
