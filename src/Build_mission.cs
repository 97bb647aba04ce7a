using UnityEngine;

/// <summary>
/// A day's work at the building site, loaded by Build_info from Prefabs/Building/Missions, which
/// hands it the site (SetBuild_Info). Take_Message("Start_mission") opens its sections of the
/// house (id_elements: a hidden one is set out unmade, the others go on from their stage), turns
/// the site on and sets the builders to work: each carries its load from its first move point to
/// its second and comes back for more. The mission is done when each of its sections has its
/// concrete poured (stage 3, left to set until the next mission) or its garbage cleared
/// (stage 5): what the player still carries goes, the site pays through Finish and the mission
/// goes.
/// </summary>
public class Build_mission : MonoBehaviour
{
    public int[] id_elements;
    public int money;
    public Mission_Message message_manager;

    Build_info scr_Build_info;
    Builder_AI scr_Builder_AI;
    bool isMission;

    void SetBuild_Info(Build_info _scr_Build_info)
    {
        scr_Build_info = _scr_Build_info;
    }

    public void Take_Message(string id_name)
    {
        if (id_name == "Start_mission")
        {
            Build_Home scr_Build_Home = scr_Build_info.scr_Build_Home;
            for (int i = 0; i < id_elements.Length; i++)
                if (scr_Build_Home.state_element[id_elements[i]] == 0)
                    scr_Build_Home.scr_Build_Element[id_elements[i]].Action(1);
            scr_Build_info.Enable_Components(true);
            scr_Build_info.mission_pointer.gameObject.SetActive(false);

            // The first builder is already on its way to its first point (Builder_AI.Start); the
            // others take their load where they stand.
            scr_Builder_AI = scr_Build_info.GetComponentInChildren<Builder_AI>();
            for (int i = 0; i < scr_Builder_AI.AI.Length; i++)
                if (!scr_Builder_AI.AI[i].scr_AICharacterControl.target)
                    Order(i, 1, 1);

            message_manager.SendMessage_text(false, this);
            isMission = true;
        }
    }

    void Update()
    {
        if (!isMission)
            return;

        // A builder at its first point takes a load to the second; at the second he puts it down
        // and goes back.
        for (int i = 0; i < scr_Builder_AI.AI.Length; i++)
        {
            AICharacterControl ai = scr_Builder_AI.AI[i].scr_AICharacterControl;
            if (ai.target && Vector3.Distance(ai.transform.position, ai.target.position) < 0.5f)
            {
                if (ai.target == scr_Builder_AI.AI[i].move_points[0].transform)
                    Order(i, 1, 1);
                else
                    Order(i, 0, 0);
            }
        }

        for (int i = 0; i < id_elements.Length; i++)
        {
            int state = scr_Build_info.scr_Build_Home.state_element[id_elements[i]];
            if (state != 3 && state != 5)
                return;
        }

        isMission = false;
        IK_Manager scr_IK_Manager = scr_Build_info.player.GetComponent<IK_Manager>();
        if (scr_IK_Manager.obj)
            scr_IK_Manager.obj.SetActive(false);
        scr_IK_Manager.Button_Down();
        message_manager.Hide_Message();
        scr_Build_info.Finish(money);
        Destroy(gameObject);
    }

    /// <summary>
    /// The message Builder_AI reads: the builder in two digits, the point, a separator, the action.
    /// </summary>
    void Order(int i_AI, int i_pos, int action)
    {
        scr_Builder_AI.Take_Message(i_AI.ToString("00") + i_pos + "_" + action);
    }
}
