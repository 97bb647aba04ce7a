/*
 * Puts this object at one randomly chosen local position and rotation from random_places when it
 * starts.
 */
using UnityEngine;
[System.Serializable]
public class custom_place
{
    public Vector3 position;
    public Vector3 rotation;
}

public class Custom_placer : MonoBehaviour
{
    public custom_place[] random_places;
    private int random_value;
    void Start()
    {
        // Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can come
        // up.
        random_value = Random.Range(0, random_places.Length);
        transform.localPosition = random_places[random_value].position;
        transform.localRotation = Quaternion.Euler(random_places[random_value].rotation);
    }

    
}
