using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The concrete mixer of the building site. Its stock (type ConcreteMixer, on the same object)
/// hands it what the player brings (AddObj): cement, sand, stone and water. Holding one of each,
/// and powered by its generator (PowerOn), it mixes for time_mixing seconds and pours a bucket of
/// concrete into stock_concrete, where the player takes it to the sections. Without power it
/// waits, and text_need_energy says so; with stock_concrete full it waits too.
/// </summary>
public class Concrete_Mixer : MonoBehaviour
{
    public Text text_need_energy;
    public Text[] texts_ingredients;    // by type: cement, sand, stone, water
    public Image processing_line;
    public Obj_stock stock_concrete;
    public float time_mixing = 3f;

    int[] ingredients = new int[4];
    bool isPower;
    float processing;

    void Start()
    {
        text_need_energy.gameObject.SetActive(!isPower);
        processing_line.fillAmount = 0;
        Text_ingredients();
    }

    void AddObj(GameObject obj)
    {
        ingredients[obj.GetComponent<Pick_up_object>().type.GetHashCode()]++;
        Text_ingredients();
    }

    void PowerOn(bool isOn)
    {
        isPower = isOn;
        text_need_energy.gameObject.SetActive(!isOn);
    }

    void Update()
    {
        if (!isPower || stock_concrete.Count >= stock_concrete.Stock_obj.Length)
            return;
        for (int i = 0; i < ingredients.Length; i++)
            if (ingredients[i] == 0)
                return;

        processing += Time.deltaTime;
        processing_line.fillAmount = processing / time_mixing;
        if (processing >= time_mixing)
        {
            processing = 0;
            processing_line.fillAmount = 0;
            for (int i = 0; i < ingredients.Length; i++)
                ingredients[i]--;
            Text_ingredients();
            stock_concrete.Enable_obj(stock_concrete.Count + 1);
        }
    }

    void Text_ingredients()
    {
        for (int i = 0; i < texts_ingredients.Length; i++)
        {
            texts_ingredients[i].text = ingredients[i] + "/1";
            texts_ingredients[i].color = ingredients[i] > 0 ? Color.white : Color.red;
        }
    }
}
