/*
 * Spawns the story mission prefab selected by the saved Story_mission index, and from index 4
 * onward also has the objectives manager generate aims. With is_test set, Start first overwrites
 * the saved index with id_Mission, and an index past the array end spawns nothing.
 */
using UnityEngine;

public class Mission_manager_story : MonoBehaviour
{

    public int cur_Mission;
    public string[] name_mission_prefab;
    public bool is_test;
    public int id_Mission;


    // Use this for initialization
    void Start()
    {
        if (is_test)
        {
            PlayerPrefs.SetInt("Story_mission", id_Mission);
        }
        Load_Mission();
    }

    public void Load_Mission()
    {
        cur_Mission = PlayerPrefs.GetInt("Story_mission");
        if (name_mission_prefab.Length > 0 & cur_Mission < name_mission_prefab.Length)
        {
            Instantiate(Resources.Load("Prefabs/Missions/" + name_mission_prefab[cur_Mission]), Vector3.zero, Quaternion.identity);
        }

        if (cur_Mission >= 4)
        {
            GetComponent<GameUI>().scr_Objectives_manager.GenerationAims();
        }
    }
}
