/*
 * Runs a warehouse mission in which a forklift object appears at a lift and is given a target
 * stock place. Start waits five seconds through Pause, then Generate_action picks a random lift,
 * instantiates prefab_obj at its spawn point and gives the Forklift_obj this mission and random
 * stock, section and pallet indices before the lift's Open animation plays. Take_object shows the
 * target place for a non-null object, hides the previous target when called with null, and stores
 * the argument in temp_object. A "Place" message lowers all_free_stock_places.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Storage_mission : MonoBehaviour
{
    public Lift_sources[] lifts;
    public Stock[] stocks;
    public int all_free_stock_places;
    public GameObject prefab_obj;
    [HideInInspector]
    public Forklift_obj temp_object;

    [System.Serializable]
    public struct Lift_sources
    {
        public Animator anim;
        public Transform[] spawn_points;
        public Transform spawn_point;
        public SpriteRenderer sprite_color, sprite_number, sprite_arrow;
    }

    [System.Serializable]
    public struct Stock_place
    {
        public int[] place_state;
        public Transform[] place;
    }

    [System.Serializable]
    public struct Stock
    {
        public string name;
        public Color color;
        public Sprite sprite;
        public Stock_place[] stock_places;
    }

    // Use this for initialization
    void Start()
    {

        StartCoroutine(Pause());

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Generate_action()
    {
        // Integer Random.Range excludes its upper bound, so the result is a valid lift index.
        int spawn_position = Random.Range(0, lifts.Length);

        GameObject go_Forklift_obj = Instantiate(prefab_obj, lifts[spawn_position].spawn_point.position, lifts[spawn_position].spawn_point.rotation);
        Forklift_obj scr_Forklift_obj = go_Forklift_obj.GetComponent<Forklift_obj>(); //получить компонент
        scr_Forklift_obj.scr_Storage_mission = this; //Занести текущую миссию
        scr_Forklift_obj.id_stock = Random.Range(0, stocks.Length); //выбор стока
        // Section and pallet are drawn from the arrays of the stock chosen before them; a stock
        // with 3 sections yields id_width from 0 to 2.
        scr_Forklift_obj.id_width = Random.Range(0, stocks[scr_Forklift_obj.id_stock].stock_places.Length); //выбор секции            
        scr_Forklift_obj.id_place = Random.Range(0, stocks[scr_Forklift_obj.id_stock].stock_places[scr_Forklift_obj.id_width].place.Length); //выбор поддона 

        //открытие лифта
        lifts[spawn_position].anim.Play("Open");

    }

    public void Take_object(Forklift_obj _scr)
    {
        if (_scr)
        {
            // A non-null object shows the place marker at its stock, section and pallet indices.
            stocks[_scr.id_stock].stock_places[_scr.id_width].place[_scr.id_place].gameObject.SetActive(true);
        }
        else
        {
            // A null call hides the place of the object stored by the previous call, so it relies
            // on an earlier non-null call.
            stocks[temp_object.id_stock].stock_places[temp_object.id_width].place[temp_object.id_place].gameObject.SetActive(false);
        }


        temp_object = _scr;
    }

    public void Take_message(string id_name)
    {
        if (id_name == "Place")
        {
            Debug.Log("Place");
            // The count is clamped, so repeated Place messages never take it below zero.
            all_free_stock_places--;
            if (all_free_stock_places < 0)
            {
                all_free_stock_places = 0;
            }
        }
    }

    IEnumerator Pause()
    {
        yield return new WaitForSeconds(5);
        Generate_action();
    }



}
