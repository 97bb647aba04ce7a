/*
 * Dresses the character's skinned mesh from four material slots and an optional head item, loading
 * both from Resources by id. Load_Clothes rebuilds everything from PlayerPrefs. Clothe,
 * Clothe_caps and Work_dress each change one part at runtime, and Clothe_Save writes the slot ids
 * back. Each change ends with Resources.UnloadUnusedAssets, which releases assets nothing
 * references any more.
 */
using UnityEngine;

public class Player_body : MonoBehaviour
{
    public SkinnedMeshRenderer mesh;
    public Transform pos_Head;
    [HideInInspector]
    public GameObject temp_cap;
    public GameObject shadow;
    /// <summary>
    /// mats and id_mats run in parallel: slot i of the mesh uses the material Materials/male_
    /// followed by id_mats[i].
    /// </summary>
    Material[] mats = new Material[4];
    int[] id_mats = new int[4];
    void Start()
    {
        Load_Clothes();
    }
    public void Load_Clothes()
    {
        for (int i = 0; i < 4; i++)
        {
            // A missing key reads as 0, which gives Materials/male_0.
            id_mats[i] = PlayerPrefs.GetInt("id_body" + i);
            mats[i] = Resources.Load("Materials/male_" + id_mats[i]) as Material;

        }

        if (temp_cap)
        {
            Destroy(temp_cap);
        }
        // An empty or missing id_header means no head item is created.
        if (PlayerPrefs.GetString("id_header") != string.Empty)
        {
            temp_cap = Instantiate(Resources.Load("Prefabs/Custimization/" + PlayerPrefs.GetString("id_header")), pos_Head.position, pos_Head.rotation, pos_Head) as GameObject;
        }


        if (temp_cap)
        {

            // Sets layer 11 on the root and its direct children only; deeper children keep their
            // own layer.
            temp_cap.layer = 11;
            for (int i = 0; i < temp_cap.transform.childCount; i++)
            {

                temp_cap.transform.GetChild(i).gameObject.layer = 11;
            }
        }

        mesh.materials = mats;

        Resources.UnloadUnusedAssets();
    }

    public void Clothe(int id_body, int id_material)
    {

        // id_body is a slot index from 0 to 3, matching the four entries of mats.
        mats[id_body] = Resources.Load("Materials/male_" + id_material) as Material;
        mesh.materials = mats;
        Resources.UnloadUnusedAssets();
    }

    public void Clothe_caps(int id_type, int id_cap)
    {
        if (temp_cap)
        {
            Destroy(temp_cap);
        }

        // id_type 0 loads a Cap_ prefab and 1 loads a Hat_ prefab; any other value leaves no head
        // item once the old one is destroyed.
        if (id_type == 0)
        {
            temp_cap = Instantiate(Resources.Load("Prefabs/Custimization/Cap_" + id_cap), pos_Head) as GameObject;
        }
        if (id_type == 1)
        {
            temp_cap = Instantiate(Resources.Load("Prefabs/Custimization/Hat_" + id_cap), pos_Head) as GameObject;
        }

        if (temp_cap)
        {
            temp_cap.layer = 11;
            for (int i = 0; i < temp_cap.transform.childCount; i++)
            {
                temp_cap.transform.GetChild(i).gameObject.layer = 11;
            }
        }
        Resources.UnloadUnusedAssets();
    }

    public void Clothe_Save()
    {
        for (int i = 0; i < 4; i++)
        {
            PlayerPrefs.SetInt("id_body" + i, id_mats[i]);

        }
    }
    public void Work_dress(int id_dress)
    {
        id_mats[1] = id_dress;
        mats[1] = Resources.Load("Materials/male_" + id_dress) as Material;
        mesh.materials = mats;
        // Dress 6 also puts on Hat_3.
        if (id_dress == 6)
        {
            Clothe_caps(1, 3);
        }
        Resources.UnloadUnusedAssets();
    }
}
