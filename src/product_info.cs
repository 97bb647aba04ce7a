/*
 * Serializable record for one purchasable item: its name, an associated GameObject, an icon sprite
 * and an integer price, all editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class product_info
{
    [Header("Название продаваемого объекта")]
    public string name_product;
    [Header("Объекты в доме")]
    public GameObject house_product;
    [Header("Иконка покупаемого объекта")]
    public Sprite icon_product;
    [Header("Цена продаваемого объекта")]
    public int price_proguct;
}
