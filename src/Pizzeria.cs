using UnityEngine;

/// <summary>
/// The pizzeria room: where the pizza waits, and the pointers the missions switch on and off.
/// The job pointer (pointers[1]) sends Take_message("Start_mission"), which starts a delivery as
/// the other job loaders start theirs.
/// </summary>
public class Pizzeria : MonoBehaviour
{
    public Transform pizza_point;
    public GameObject[] pointers;
    public string name_mission_prefab;
    public Mission_Message message_manager;

    public void Take_message(string id_name)
    {
        if (id_name == "Start_mission")
        {
            var temp_Objectives_manager = Camera.main.GetComponent<GameUI>().scr_Objectives_manager;
            // At level 0 the work demands must be met first; then, as at every level, the energy
            // and hunger checks.
            if (PlayerPrefs.GetInt("Pizza_deliverylvl") == 0 && Camera.main.GetComponent<GameUI>().Check_work_demands(0))
            {
                message_manager.Send_Advise(0);
            }
            else if (temp_Objectives_manager.Remove_energy(0) & temp_Objectives_manager.Remove_hungry(0))
            {
                Instantiate(Resources.Load("Prefabs/Missions/" + name_mission_prefab), Vector3.zero, Quaternion.identity);
                Camera.main.GetComponent<UI_element>().isMission = true;
                pointers[1].SetActive(false);
            }
        }
    }
}
