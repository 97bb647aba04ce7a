/*
 * Drives one building element through numbered stages: Action records the stage, shows or hides
 * the workform renderers, retags their children ("Plant_Place", "Stock" or "Untagged") and
 * switches the counter labels. Every stage except 6 is then reported to the parent object through
 * SendMessage("Save_BuildElement"), which Build_Home uses to persist it. Plant and Remove count
 * workforms placed or lost, and when that count hits the total or drops to zero they call
 * Action(2) or Action(5). Add_Concrete fills the concrete counter and calls Action(3) once it
 * reaches the target.
 */
using UnityEngine;
using UnityEngine.UI;

// 0 - Hide, 1 - Unmade, 2 - Stock balk, 3 - workforms, 4 - Garbage, 5 - can't make, 6 - lose build

public class Build_Element : MonoBehaviour
{
    [HideInInspector]
    public Pool pool;
    GameObject inst_obj;

    public int concreteMaxCount;      // значение, которое нужно 
    [HideInInspector]
    public int concreteCount;        // кол-во имеющегося материала

    public MeshRenderer[] workforms;
    public Material plant;
    public Material place;
    public AudioSource ASource;
    public AudioClip[] clip_Plant;

    MeshRenderer my_MeshRenderer;
   
    [HideInInspector]
    public int workform_Count;
    /// <summary>
    /// Last stage passed to Action; Build_Home reads it when saving.
    /// </summary>
    [HideInInspector]
    public int state;

    public Text[] texts;
    public Image processing_line;
    float processing;

    void Awake()
    {
        // Awake runs before any Start, so this renderer is cached before Build_Home.Start replays
        // saved stages through Action.
        my_MeshRenderer = GetComponent<MeshRenderer>();
        processing = 0;
        // Elements with an empty texts array skip the label setup.
        if (texts.Length > 0)
        {
            // Shows placed over total, e.g. "0/4" for four workforms.
            texts[0].text = workform_Count + "/" + workforms.Length;
            texts[1].text = concreteCount + "/" + concreteMaxCount;
            processing_line.fillAmount = 0;
            processing = 0;
        }

        // Needs a camera tagged MainCamera carrying a Pool when this object wakes.
        pool = Camera.main.GetComponent<Pool>();
    }
	
	void Start () {
	}
	
	
	void Update () {
	}

    void Plant(GameObject go)
    {
        // Only a workform whose own GameObject is go counts; clearing its children's tags stops
        // the same one being planted twice.
        for (int i = 0; i < workforms.Length; i++)
        {
            if (workforms[i].gameObject == go)
            {
                for (int j = 0; j < workforms[i].transform.childCount; j++)
                    workforms[i].transform.GetChild(j).gameObject.tag = "Untagged";
                // The int overload of Random.Range excludes the upper bound, so any clip index
                // from 0 to Length-1 can be picked.
                ASource.clip = clip_Plant[Random.Range(0, clip_Plant.Length)];
                ASource.Play();

                workforms[i].material = place;
                workform_Count++;
                texts[0].text = workform_Count + "/" + workforms.Length;
                // With four workforms, the fourth plant makes the count 4 of 4 and moves the
                // element to stage 2.
                if (workform_Count == workforms.Length)
                    Action(2);
                break;
            }
        }
    }
    void Add_Concrete()
    {
        // Each call adds two units and can overshoot: with a target of 5, a count of 4 becomes 6,
        // the label reads "6/5" and stage 3 starts.
        if (concreteCount < concreteMaxCount)
        {
            concreteCount += 2;
            texts[1].text = concreteCount + "/" + concreteMaxCount;
            if (concreteCount >= concreteMaxCount)
                Action(3);
        }
    }

    void Remove(GameObject go)
    {
        for (int i = 0; i < workforms.Length; i++)
        {
            if (workforms[i].gameObject == go)
            {
                for (int j = 0; j < workforms[i].transform.childCount; j++)
                    workforms[i].transform.GetChild(j).gameObject.tag = "Untagged";
                // Only the renderer is disabled; the workform object stays active.
                workforms[i].enabled= false;
                workform_Count--;
                // Reaching zero or below moves the element to stage 5.
                if (workform_Count <= 0)
                    Action(5);
                break;
            }
        }
    }

    public void Action(int id_action)
    {
        // State is set first so the save at the end stores the new stage; ids outside 0-6 only set
        // state and save.
        state = id_action;
        if (id_action == 0) // Скрыть/скрывать
        {
            for (int i = 0; i < workforms.Length; i++)
                workforms[i].gameObject.SetActive(false);
            my_MeshRenderer.enabled= false;
            if (texts.Length > 0)
            {
                texts[0].transform.parent.parent.gameObject.SetActive(false);
                texts[1].transform.parent.gameObject.SetActive(false);
            }
        }
        if (id_action == 1)
        {
            for (int i = 0; i < workforms.Length; i++)
            {
                workforms[i].gameObject.SetActive(true);
                for (int j = 0; j < workforms[i].transform.childCount; j++)
                    workforms[i].transform.GetChild(j).gameObject.tag = "Plant_Place";
                workforms[i].material = plant;
            }
            if (my_MeshRenderer.enabled)
                my_MeshRenderer.enabled = false;

            texts[0].transform.parent.parent.gameObject.SetActive(true);
            texts[0].transform.parent.gameObject.SetActive(true);
        }
        if (id_action == 2)
        {
            for (int i = 0; i < workforms.Length; i++)
            {
                workforms[i].gameObject.SetActive(true);
                for (int j = 0; j < workforms[i].transform.childCount; j++)
                {
                    workforms[i].transform.GetChild(j).gameObject.tag = "Stock";
                    // Each child must carry an Obj_stock, or this assignment throws.
                    workforms[i].transform.GetChild(j).GetComponent<Obj_stock>().type = Type_pick_Obj.Concrete;
                }

                workforms[i].material = place;
            }
            if (my_MeshRenderer.enabled)
                my_MeshRenderer.enabled = false;

            texts[0].transform.parent.parent.gameObject.SetActive(true);
            // Swaps the visible counter from workforms to concrete.
            texts[0].transform.parent.gameObject.SetActive(false);
            texts[1].transform.parent.gameObject.SetActive(true);
        }
        if (id_action == 3)
        {
            for (int i = 0; i < workforms.Length; i++)
            {
                workforms[i].gameObject.SetActive(true);

                for (int j = 0; j < workforms[i].transform.childCount; j++)
                    workforms[i].transform.GetChild(j).gameObject.tag = "Untagged";

                workforms[i].material = place;
            }
            texts[0].transform.parent.parent.gameObject.SetActive(false);
            texts[1].transform.parent.gameObject.SetActive(false);
        }
        if (id_action == 4)
        {
            workform_Count = workforms.Length;
            Type_pick_Obj type = Type_pick_Obj.Wood;
            for (int i = 0; i < workforms.Length; i++)
            {
                workforms[i].gameObject.SetActive(true);
                // Random.Range(0, 5) returns 0 to 4, so each workform has a one-in-five chance of
                // becoming Garbage, otherwise WorkForm.
                if (Random.Range(0, 5) == 1)
                    type = Type_pick_Obj.Garbage;
                else
                    type = Type_pick_Obj.WorkForm;

                for (int j = 0; j < workforms[i].transform.childCount; j++)
                {
                    workforms[i].transform.GetChild(j).gameObject.tag = "Stock";
                    workforms[i].transform.GetChild(j).GetComponent<Obj_stock>().type = type;
                    // The stock count rises on every call to stage 4.
                    workforms[i].transform.GetChild(j).GetComponent<Obj_stock>().Count++;
                }
                workforms[i].material = place;
            }

            texts[0].transform.parent.parent.gameObject.SetActive(true);
            texts[3].transform.parent.gameObject.SetActive(true);
            my_MeshRenderer.enabled = true;
        }
        // Stages 5 and 6 do the same work here; they differ only in the save below.
        if (id_action == 5)
        {
            for (int i = 0; i < workforms.Length; i++)
            {
                if (!workforms[i].gameObject.activeSelf) workforms[i].gameObject.SetActive(true);
                if (workforms[i].enabled) workforms[i].enabled = false;

                for (int j = 0; j < workforms[i].transform.childCount; j++)
                    workforms[i].transform.GetChild(j).gameObject.tag = "Untagged";
            }
            if (texts.Length > 0)
                if (texts[0].transform.parent.parent.gameObject.activeSelf)
                    texts[0].transform.parent.parent.gameObject.SetActive(false);

            my_MeshRenderer.enabled = true;
        }
        if (id_action == 6)
        {
            for (int i = 0; i < workforms.Length; i++)
            {
                if (!workforms[i].gameObject.activeSelf) workforms[i].gameObject.SetActive(true);
                if (workforms[i].enabled) workforms[i].enabled = false;

                for (int j = 0; j < workforms[i].transform.childCount; j++)
                    workforms[i].transform.GetChild(j).gameObject.tag = "Untagged";
            }
            if (texts.Length > 0)
                if (texts[0].transform.parent.parent.gameObject.activeSelf)
                    texts[0].transform.parent.parent.gameObject.SetActive(false);

            my_MeshRenderer.enabled = true;
        }
        // Stage 6 is not saved, so Build_Home can apply it while rebuilding without rewriting that
        // element's stored key.
        if (id_action != 6)
        {
            transform.parent.SendMessage("Save_BuildElement", this);
        }
    }

    /// <summary>
    /// Toggles visibility only; state is neither changed nor saved.
    /// </summary>
    public void Disable_enable_element(bool isEnable)
    {
        for (int i = 0; i < workforms.Length; i++)
            workforms[i].gameObject.SetActive(isEnable);
        GetComponent<MeshRenderer>().enabled = isEnable;
        if (texts.Length > 0)
            texts[0].transform.parent.parent.gameObject.SetActive(isEnable);
    }
}
