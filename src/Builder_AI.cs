using System.Collections.Generic;
using UnityEngine;

public class Builder_AI : MonoBehaviour
{
    public AI_Builder[] AI;

    Pool pool;
	// Use this for initialization
	void Start ()
    {
        pool = Camera.main.GetComponent<Pool>();

        AI[0].move_points[0].SetActive(true);
        AI[0].scr_AICharacterControl.target = AI[0].move_points[0].transform;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}


    /// <summary>
    /// id_name layout: the first two characters give the AI index, the third from last gives the
    /// position index, and the last gives the action; the one between is a separator. For
    /// example, "015_1" means AI 1, point 5, action 1. A failed parse leaves the value at 0.
    /// </summary>
    public void Take_Message(string id_name)
    {
        //для Ai
        int i_AI = 0;
        int i_pos = 0;
        int action = 0;
        // Remove throws if id_name is shorter than three characters.
        int.TryParse(id_name.Remove(2, id_name.Length - 2), out i_AI); // врдели int для указания АИ
        int.TryParse(id_name.Remove(0, id_name.Length-3).Remove(1, 2), out i_pos); // врдели int для указания номера позиции
        int.TryParse(id_name.Remove(0, id_name.Length - 1), out action); // врдели int для Указания действия


        // нужно выяснить номер объекта AI и его id_name, а это включение  AI[].move_points[]
        AI[i_AI].move_points[i_pos].SetActive(true);
        AI[i_AI].scr_AICharacterControl.target = AI[i_AI].move_points[i_pos].transform;
        AI[i_AI].scr_AICharacterControl.target = AI[i_AI].move_points[i_pos].transform;

        // Action 1 takes an object from the pool to carry. Any other action drops it, which needs
        // portable_obj to have been set by an earlier action 1.
        if (action == 1)
        {
            AI[i_AI].portable_obj = pool.Instantiate_obj(AI[i_AI].type_portable_object.ToString());
            AI[i_AI].scr_AICharacterControl.SendMessage("Take_obj", AI[i_AI].portable_obj);
        }
        else
        {
            AI[i_AI].scr_AICharacterControl.SendMessage("Drop_obj", false);
            AI[i_AI].portable_obj.SetActive(false);
        }
    }
}

[System.Serializable]
public class AI_Builder
{
    public string inspector_name;
    public AICharacterControl scr_AICharacterControl;
    public GameObject[] move_points;

    [Header("тип переносимого объекта")]
    public Type_pick_Obj type_portable_object;
    [HideInInspector]
    public GameObject portable_obj;
    public Obj_stock stock_from_which;
    public Obj_stock stock_in_which;
}
