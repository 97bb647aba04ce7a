using UnityEngine;

/// <summary>
/// An NPC's hands: Take_obj puts an object in them at pick_Up_Point, Drop_obj lets it go (or
/// removes it). While something is held, or base_IK.isTest_hand is set, both hands reach for the
/// pick-up point.
/// </summary>
public class IK_Manager_AI : MonoBehaviour
{
    [System.Serializable]
    public class Base_IK
    {
        public bool isTest_hand;
    }

    public Transform pick_Up_Point;
    public Base_IK base_IK;
    [HideInInspector] public GameObject obj_in_hands;
    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void Take_obj(GameObject obj)
    {
        obj_in_hands = obj;
        obj.SetActive(true);
        obj.transform.SetParent(pick_Up_Point);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        if (anim)
            anim.SetInteger("Pickup_hands", 1);
    }

    public void Drop_obj(bool isDestroy)
    {
        if (obj_in_hands)
        {
            obj_in_hands.transform.SetParent(null);
            if (isDestroy)
                Destroy(obj_in_hands);
        }
        obj_in_hands = null;
        if (anim)
            anim.SetInteger("Pickup_hands", 0);
    }

    void OnAnimatorIK(int layerIndex)
    {
        float weight = obj_in_hands || base_IK.isTest_hand ? 1f : 0f;
        anim.SetIKPositionWeight(AvatarIKGoal.LeftHand, weight);
        anim.SetIKPositionWeight(AvatarIKGoal.RightHand, weight);
        if (weight > 0f)
        {
            anim.SetIKPosition(AvatarIKGoal.LeftHand, pick_Up_Point.position - pick_Up_Point.right * 0.2f);
            anim.SetIKPosition(AvatarIKGoal.RightHand, pick_Up_Point.position + pick_Up_Point.right * 0.2f);
        }
    }
}
