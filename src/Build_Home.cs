/*
 * Keeps a house's ordered building elements and their saved stages. On Start it reads each
 * element's stage from PlayerPrefs (a missing key gives 0, hidden) and replays it through Action,
 * and each element then calls Save_BuildElement back. Complete_element advances elements from
 * stage 3 to 4. A second string save, "newBuildElements", stores "build/element/state" and is
 * expanded by GenerateBuildings.
 */
using UnityEngine;

// 0 - Hide, 1 - Unmade, 2 - Stock balk, 3 - workforms, 4 - Garbage, 5 - can't make, 6 - новые сейвы (дома ещё не начинали достраивать)///

public class Build_Home : MonoBehaviour {

    /// <summary>
    /// Part of every PlayerPrefs key, so each house must have a distinct number. The key joins the
    /// element index and this number with a separator, so index 1 with house 12 ("1_12") and index
    /// 11 with house 2 ("11_2") keep apart.
    /// </summary>
    public int number_building;
    public Build_Element[] scr_Build_Element;

    [Header("---------- For TESTS -----------")]
    public bool isTEst;
    public int test_id_el;
    public int test_state;

    [HideInInspector]
    public int[] state_element;

    int id_cur_build;
    int id_cur_element;
    int id_cur_state;

    void Start () {
        if (isTEst)
        {
            // Test mode marks every element before test_id_el as stage 5 and gives test_id_el the
            // test stage.
            for (int i = 0; i < test_id_el; i++)
                PlayerPrefs.SetInt("build_element" + i + "_" + number_building, 5);
            PlayerPrefs.SetInt("build_element" + test_id_el + "_" + number_building, test_state);
        }

        // Allocated before the loop because Action sends Save_BuildElement back at once, and that
        // writes into this array.
        state_element = new int[scr_Build_Element.Length];
        for (int i = 0; i < scr_Build_Element.Length; i++)
        {
            state_element[i] = PlayerPrefs.GetInt("build_element" + i + "_" + number_building);
            scr_Build_Element[i].Action(state_element[i]);
        }
    }

    /// <summary>
    /// Moves every element in stage 3 to stage 4.
    /// </summary>
    public void Complete_element()
    {
        for (int i = 0; i < scr_Build_Element.Length; i++)
        {
            if (state_element[i] == 3)
            {
                state_element[i] = 4;
                 // Action(4) reports back through Save_BuildElement, so stage 4 is persisted as
                 // well.
                 scr_Build_Element[i].Action(state_element[i]);
            }
        }
    }

    public void Save_BuildElement(Build_Element _be)
    {
        // Matches by reference; an element not in the array is never saved.
        for (int i = 0; i < scr_Build_Element.Length; i++)
        {
            if (scr_Build_Element[i] == _be)
            {
                PlayerPrefs.SetInt("build_element" + i + "_" + number_building, _be.state);
                state_element[i] = _be.state;
                break;
            }
        }

    }

    [ContextMenu("Disable_elements")]
    public void Disable_elements()
    {
        for (int i = 0; i < scr_Build_Element.Length; i++)
            scr_Build_Element[i].Disable_enable_element(false);
    }

    [ContextMenu("Enable_elements")]
    public void Enable_elements()
    {
        for (int i = 0; i < scr_Build_Element.Length; i++)
            scr_Build_Element[i].Disable_enable_element(true);
    }

    void LoadNewSaves()
    {
        PlayerPrefs.DeleteKey("newBuildElements");
        string NewSavesOnString = PlayerPrefs.GetString("newBuildElements");
        if (NewSavesOnString == string.Empty)
        {
            Debug.Log("saves is '' ");
            ConvertSavesFromOldToNew();
        }
        else
        {
            Debug.Log("saves loaded");
            GenerateBuildings(NewSavesOnString);
        }
    }

    void ConvertSavesFromOldToNew()
    {
        int[] old_saves = new int[scr_Build_Element.Length];
        for (int i = 0; i < scr_Build_Element.Length; i++)
        {
            old_saves[i] = PlayerPrefs.GetInt("build_element" + i + "_" + number_building);
            Debug.Log("old_saves[i] = " + old_saves[i]);
        }



        // Picks the first element in stages 1-4, or the last element if none is: stages [5,5,3,0]
        // give index 2 and the string "0/2/3".
        int last_build_section_i = -1;
        for(int j = 0; j < old_saves.Length; j++)
        {
            if(old_saves[j] > 0 && old_saves[j] < 5)
            {
                last_build_section_i = j;
                break;
            }
        }
        if(last_build_section_i == -1)
        {
            last_build_section_i = scr_Build_Element.Length-1;
        }

        PlayerPrefs.SetString("newBuildElements", (0 + "/" + last_build_section_i + "/" + old_saves[last_build_section_i]));
        GenerateBuildings(PlayerPrefs.GetString("newBuildElements"));
    }

    void GenerateBuildings(string id_save)
    {
        // Splits on '/', so "0/2/3" gives build 0, element 2, state 3; int.Parse throws on
        // non-numeric parts.
        string[] separatedIds = id_save.Split("/"[0]);
        id_cur_build = int.Parse(separatedIds[0]);
        id_cur_element = int.Parse(separatedIds[1]);
        id_cur_state = int.Parse(separatedIds[2]);

        Debug.Log("id_cur_build " + id_cur_build);
        Debug.Log("id_cur_element " + id_cur_element);
        Debug.Log("id_cur_state " + id_cur_state);

        state_element = new int[scr_Build_Element.Length];
        // Earlier elements get stage 6, which is not saved, so their entries here stay 0.
        for(int i = 0; i < id_cur_element; i++)
        {
            scr_Build_Element[i].Action(6);
        }

        scr_Build_Element[id_cur_element].Action(id_cur_state);

        Debug.Log("saves generation");
    }

	
}
