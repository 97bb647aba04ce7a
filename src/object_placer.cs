/*
 * Moves each entry's object to one of its stored local poses, chosen at random, working through
 * the entries one at a time on a timer. An editor command bakes the poses of temp_obj copies into
 * place and keeps the first copy as the object to move. Another command clones the object back out
 * of the stored poses.
 */
using System.Collections.Generic;
using UnityEngine;

public class object_placer : MonoBehaviour
{
    public List <Object_place> obj_place;
    float timer;
    float add_time;
    int id_obj_gen;
    void Start()
    {
        timer = Time.time;
        // The delay is chosen once, so every placement uses the same 1-2.5 s gap; the first
        // placement happens on the first frame.
        add_time = Random.Range(1.0f, 2.5f);
    }
    void Update()
    {
        if (timer<Time.time)
        {
            timer = Time.time + add_time;
            Action_place(id_obj_gen);
            // After the last entry is placed, the component disables itself, so each entry is
            // placed once.
            if (id_obj_gen<obj_place.Count-1)
            {
                id_obj_gen++;
            }
            else
            {
                enabled = false;
            }
        }
    }
    void Action_place (int id_obj)
    {
        // Picks a random index into place; the integer Range excludes its upper bound.
        int temp_id = Random.Range(0, obj_place[id_obj].place.Count);
        obj_place[id_obj].target_obj.localPosition = obj_place[id_obj].place[temp_id].position;
        obj_place[id_obj].target_obj.localRotation = obj_place[id_obj].place[temp_id].rotation;
    }
    [ContextMenu("Generate_positions")]
    public void Generate_positions()
    {
        for (int j = 0; j < obj_place.Count; j++)
        {
            for (int i = 0; i < obj_place[j].temp_obj.Length; i++)
            {
                obj_place[j].place.Add(new Place());
                obj_place[j].place[obj_place[j].place.Count - 1].position = obj_place[j].temp_obj[i].localPosition;
                obj_place[j].place[obj_place[j].place.Count - 1].rotation = obj_place[j].temp_obj[i].localRotation;
                // The first copy becomes target_obj; the others are destroyed after their local
                // poses are stored.
                if (i == 0)
                {
                    obj_place[j].target_obj = obj_place[j].temp_obj[i];
                }
                else
                {
                    DestroyImmediate(obj_place[j].temp_obj[i].gameObject);
                }
            }
        }
    }
    [ContextMenu("ReGenerate_Objects")]
    public void ReGenerate_Objects()
    {
        for (int j = 0; j < obj_place.Count; j++)
        {
            for (int i = 1; i < obj_place[j].place.Count; i++)
            {
                // Each pass clones target_obj at its current pose and then moves it to place[i].
                // Starting from place[0], clone i therefore takes pose i-1, and target_obj ends at
                // the last pose.
                obj_place[j].temp_obj[i] = Instantiate(obj_place[j].target_obj, obj_place[j].target_obj.parent);
                obj_place[j].target_obj.localPosition = obj_place[j].place[i].position;
                obj_place[j].target_obj.localRotation = obj_place[j].place[i].rotation;
            }
            obj_place[j].place = new List<Place>();
        }
    }
    [System.Serializable]
    public class Object_place
    {
        public string name;
        [HideInInspector]
        public Transform target_obj;
        public Transform[] temp_obj;
        [HideInInspector]
        public List<Place> place = new List<Place>();
    }
    [System.Serializable]
    public class Place
    {
        public Vector3 position;
        public Quaternion rotation;
    }
}
