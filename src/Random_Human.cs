using UnityEngine;

/// <summary>
/// A townsman's look. Change_hat puts the hat Prefabs/Custimization/Hat_N on its head in place of
/// the one it wore, as the player's hats are put on.
/// </summary>
public class Random_Human : MonoBehaviour
{
    public Transform pos_Head;
    GameObject temp_hat;

    public void Change_hat(int id_hat)
    {
        if (temp_hat)
        {
            Destroy(temp_hat);
        }
        temp_hat = Instantiate(Resources.Load("Prefabs/Custimization/Hat_" + id_hat), pos_Head) as GameObject;
    }
}
