using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pre-instantiates prefabs per entry in Awake unless isDontCreate_in_Awake is set, in which case
/// initialize must be called later.
/// </summary>
public class Pool : MonoBehaviour {
    public bool isDontCreate_in_Awake;
    [Header("в этом порядке должен быть массив с префабов!!!")]
    public Type_pick_Obj type;
	public List<main_pool> pool;

	void Awake () {
        if (!isDontCreate_in_Awake) initialize();
    }

    public void initialize() {
        //переберем основной массив и создадим обьекты в зависимости от count_in_pool 
        for (int i = 0; i < pool.Count; i++) {//если массив не пуст
            if (pool[i].prefab) {
                pool[i].objects = new List<GameObject>();
                // A count of 0 still creates one object; Instantiate_obj then always returns
                // that single shared object.
                if (pool[i].count_in_pool == 0) {//создадим один обьект
                    pool[i].objects.Add(Instantiate(pool[i].prefab, Vector3.zero, Quaternion.identity));
                    pool[i].objects[0].SetActive(false);
                } else {//создим по количеству что указано
                    for (int y = 0; y < pool[i].count_in_pool; y++) {
                        pool[i].objects.Add(Instantiate(pool[i].prefab, Vector3.zero, Quaternion.identity));
                        pool[i].objects[y].SetActive(false);
                    }
                }
            } else {
                Debug.LogError("Please enter prefab in " + gameObject.name + "/Pool scr/pool/element_" + i + "/Prefab");
            }
        }
    }


    //метод для создания определнного обьекта по имени указанному где он укахан в массиве вверху
    public GameObject Instantiate_obj(string name_prefab) {
        bool isCreated = false;
        int id_pool = -1;
        int id_object = -1;
        for (int i = 0; i < pool.Count; i++) {//пройдемся по массиву префабов и найдем нужный обьект по имени
            for (int j = 0; j < pool[i].names.Length; j++) {
                if (pool[i].names[j] == name_prefab) {
                    id_pool = i;
                    break;
                } else if (id_pool >= 0) {
                    break;
                }
            }
        }

        if (id_pool >= 0) {//новый элемент найден соответственно какой нам нужен
            //переберем его
            if (pool[id_pool].count_in_pool == 0) { //если его размер равен 0 соответсвенно(создан только 1 обьект)
                isCreated = true;
                id_object = 0;
            } else { //если обьектов больше пойдем перебирать
                for (int y = 0; y < pool[id_pool].objects.Count; y++) {
                    // Slots whose objects were destroyed elsewhere are refilled with a new
                    // instance before being checked.
                    if (pool[id_pool].objects[y] == null) {
                        pool[id_pool].objects[y] = Instantiate(pool[id_pool].prefab, Vector3.zero, Quaternion.identity);
                        pool[id_pool].objects[y].SetActive(false);
                    }
                    if (!pool[id_pool].objects[y].activeSelf) {
                        pool[id_pool].objects[y].SetActive(true);
                        pool[id_pool].objects[y].transform.position = Vector3.zero;
                        isCreated = true;
                        id_object = y;
                        break;
                    }
                }
            }
            // When every object is active the pool grows by one; the new object keeps its prefab's
            // active state rather than being switched on here.
            if (!isCreated) { //если мы не нашли в массиве не задействованных обьектов 
                pool[id_pool].objects.Add(Instantiate(pool[id_pool].prefab, Vector3.zero, Quaternion.identity));
                id_object = pool[id_pool].objects.Count - 1;
            }
        }

        // A missing name is logged as a configuration error.
        if (id_pool == -1) {
            Debug.LogError("Please enter pool for this object '" + name_prefab + "' in " + gameObject.name + "/Pool scr/pool");
            return null;
        } else {
            return pool[id_pool].objects[id_object];
        }

    }



}


[System.Serializable]
public class main_pool {
	public string inspector_name;
	public string[] names;//имена префабов обьекта
	public GameObject prefab;//префаб обьекта
	[Tooltip("Если указать 0 - то создасться 1 обьект, и больше пулл не будет слздавать их, будет юзать только его")]
	public int count_in_pool; //Кол-во обьектов в одном массиве (у каждого региона)
	public List<GameObject> objects;
}
