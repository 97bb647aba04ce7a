/*
 * Runs three timed objective slots, hunger, energy and mood bars, a chain of money goals, and a
 * separate raycast hold check. Objectives_manager hands itself to Needs and Dream_manager and then
 * drives their Start and Update. Each slot moves from GenerateAIM, which picks a type and element
 * pair and starts a delayed coroutine, to Take_aim, which shows the aim and stores its id. When
 * that id appears under the "id_complete_aim" PlayerPrefs key, Complete_aim raises mood. Once the
 * mood bar finishes rising, Needs calls GenerateAIM for that slot. Bar values and the goal index
 * persist in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System;

/// <summary>
/// Slot arrays id_aim, aim_corotines, next_aims and aim_sources share slot indexes 0 to 2, so
/// aim_sources needs at least three entries for Take_aim and Complete_aim to work.
/// </summary>
public class Objectives_manager : MonoBehaviour
{
    public Needs needs;
    public Dream_manager dream_manager;
    /// <summary>
    /// Needs.Update runs only while this is set, so bars neither drain nor finish rising, and a
    /// completed slot is not refilled, while it is false.
    /// </summary>
    public bool isRemoving_needs;
    public Aim[] aims;
    /// <summary>
    /// GenerateAIM picks type indexes 0 to 4, and Take_aim indexes this array with them, so it
    /// needs five entries.
    /// </summary>
    [Tooltip(" 0 - карьера, 1 - работа, 2 - еда, 3 - спортзал")]
    public Aims_type[] aim_types;
    /// <summary>
    /// "-2" marks an empty slot. Otherwise the id is a two-digit type index followed by a two-digit
    /// element index, e.g. type 3, element 1 gives "0301".
    /// </summary>
    [HideInInspector]
    public string[] id_aim = new string[3];
    /// <summary>
    /// Holds "-1" when no completion is pending.
    /// </summary>
    public static string id_complete_aim; //aim to remove
    private Color color_white_alpha = new Color(1,1,1,0f);
    /// <summary>
    /// Non-null while a slot waits for its delayed aim; GenerateAIM will not start a second wait
    /// for that slot.
    /// </summary>
    private Coroutine[] aim_corotines = new Coroutine[3];
    private next_aim[] next_aims = new next_aim[3];
    /// <summary>
    /// Set by Complete_aim. While true, no new completion is read, and the slot's visuals are
    /// cleared once mood stops rising.
    /// </summary>
    private bool isAim_disable; //peremnaya dly otrisovki animacii i posle ubrat impulsy
    [HideInInspector]
    public int cur_aim_disable;
    public AIM_source[] aim_sources;
    public GameObject panel_congratulation;
    public Mission_Message message_manager;
    private GameUI scr_GameUI;

    [Serializable]
    public class AIM_source
    {
        public Image image_aims;
        public Image image_stars;
        public Image image_lines;
        public Animator anim_effects;
        public Text aim_description;
    }

    /// <summary>
    /// Pair picked by GenerateAIM, read by aim_pause when the wait ends.
    /// </summary>
    private struct next_aim
    {
        public int id_array_aim;
        public int id_element_aim;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Clears any id left from an earlier session so it cannot complete a fresh slot.
        PlayerPrefs.SetString("id_complete_aim", "-1");
        id_complete_aim = "-1";
        // The back-reference is set before Start because Needs.Update calls GenerateAIM through it
        // and Dream_manager writes needs.amount_mood.
        needs.scr_base = this;
        needs.Start();

        dream_manager.scr_base_Objectives_manager = this;
        dream_manager.Start();

        // All slots start empty; GenerationAims must be called to fill them.
        for (int i = 0; i < id_aim.Length; i++)
            id_aim[i] = "-2";

        for (int i = 0; i < aim_sources.Length; i++)
        {
            aim_sources[i].image_aims.enabled = false;
            // The description Text sits two levels below the panel that is hidden.
            aim_sources[i].aim_description.transform.parent.parent.gameObject.SetActive(false);
        }

        // Descriptions are resolved from LanguageManager only here, once per scene start.
        for (int i = 0; i < aim_types.Length; i++)
            for (int j = 0; j < aim_types[i].aims.Length; j++)
                aim_types[i].aims[j].description = LanguageManager.Instance.GetTextValue(aim_types[i].aims[j].key_localization);
    }

    // Update is called once per frame
    void Update()
    {
        if (isRemoving_needs)
            needs.Update();
        if (!panel_congratulation.activeSelf && !isAim_disable)
        {
            // The completed aim id is passed in through PlayerPrefs, so any script can finish an
            // aim by writing the id under this key. It is only read while the congratulation panel
            // is hidden, which holds the reward back until that panel closes, and while no slot
            // completed before waits for the mood bar to be hidden.
            id_complete_aim = PlayerPrefs.GetString("id_complete_aim");
            // The first slot whose id matches wins, and at most one slot completes per frame.
            for (int i = 0; i < id_aim.Length; i++)
            {
                if (id_aim[i] == id_complete_aim)
                {
                    Complete_aim(i);
                    // Resetting to "-2" lets GenerateAIM treat the slot as empty.
                    id_aim[i] = "-2";
                    break;
                }
            }
        }
       
        // needs.Update ran earlier this frame, so on the frame the mood rise ends, GenerateAIM has
        // already started the next wait before these visuals are hidden.
        if (isAim_disable && !needs.isLerpUp_mood)
        {
            aim_sources[cur_aim_disable].anim_effects.Play("Null");
            aim_sources[cur_aim_disable].anim_effects.enabled = false;
            aim_sources[cur_aim_disable].image_aims.enabled = false;
            // White at zero alpha hides lines and stars without disabling their images.
            aim_sources[cur_aim_disable].image_lines.color = color_white_alpha;
            aim_sources[cur_aim_disable].image_stars.color = color_white_alpha;
            aim_sources[cur_aim_disable].aim_description.transform.parent.parent.gameObject.SetActive(false);
            isAim_disable = false;
        }

        dream_manager.Update();
    }

    private void OnDestroy()
    {
        // Hunger and energy are static on Needs, so they are read through the class; mood is per
        // instance.
        PlayerPrefs.SetFloat("amount_hungry", Needs.amount_hungry);
        PlayerPrefs.SetFloat("amount_energy", Needs.amount_energy);
        PlayerPrefs.SetFloat("amount_mood", needs.amount_mood);
    }

    //Dlya pervogo zahoda
    public void GenerationAims()
    {
        // Each call does nothing for a slot that is already filled or waiting.
        GenerateAIM(0);
        GenerateAIM(1);
        GenerateAIM(2);
    }

    public void Complete_aim(int id_aim_compl)
    {
        id_complete_aim = id_aim[id_aim_compl];
        cur_aim_disable = id_aim_compl;
        isAim_disable = true;

        int id_array_aim = 0, id_element_aim = 0;
        // For "0301", Remove(2, 2) leaves "03", giving 3, and Remove(0, 2) leaves "01", giving 1.
        // A failed parse leaves 0.
        int.TryParse(id_aim[id_aim_compl].Remove(2, 2), out id_array_aim);
        int.TryParse(id_aim[id_aim_compl].Remove(0, 2), out id_element_aim);

        // The target is capped at 1: mood 0.7 plus add_mood_value 0.4 gives 1.0.
        needs.new_amount_mood = Mathf.Clamp01(needs.amount_mood + aim_types[id_array_aim].aims[id_element_aim].add_mood_value);
        // Needs.Update then lerps mood toward the target and triggers regeneration when done.
        needs.isLerpUp_mood = true;
        needs.image_mood_glow.enabled = true;
        needs.image_mood_glow.fillAmount = needs.new_amount_mood;
        needs.anim_image_mood_glow.enabled = true;
        needs.anim_image_mood_glow.Play("mood_glow");
        needs.image_mood_glow.GetComponent<AudioSource>().Play();

        aim_sources[id_aim_compl].anim_effects.enabled = true;
        aim_sources[id_aim_compl].anim_effects.Play("Stars");

        // Clearing the key stops the same id from completing again on a later frame.
        PlayerPrefs.SetString("id_complete_aim", "-1");

        // Completing slot 2 advances the study sequence used by GenerateAIM; the counter stops at
        // 5, where the picks turn random.
        if (id_aim_compl == 2 && PlayerPrefs.GetInt("subject_aim") < 5)
            PlayerPrefs.SetInt("subject_aim", PlayerPrefs.GetInt("subject_aim") + 1);
    }

    /// <summary>
    /// Values of zero or less are ignored; the target is capped at 1 and reached by the lerp in
    /// Needs.Update.
    /// </summary>
    public void Add_hungry(float add_value)
    {
        if (add_value > 0f)
        {
            needs.new_amount_hungry = Mathf.Clamp01(Needs.amount_hungry + add_value);
            needs.isLerpUp_hungry = true;
            needs.image_hungry_glow.enabled = true;
            needs.image_hungry_glow.fillAmount = needs.new_amount_hungry;
            needs.anim_image_hungry_glow.enabled = true;
            needs.anim_image_hungry_glow.Play("mood_glow");
        }
    }

    public void Add_energy(float add_value)
    {
        if (add_value > 0f)
        {
            needs.new_amount_energy = Mathf.Clamp01(Needs.amount_energy + add_value);
            needs.isLerpUp_energy = true;
            needs.image_energy_glow.enabled = true;
            needs.image_energy_glow.fillAmount = needs.new_amount_energy;
            needs.anim_image_energy_glow.enabled = true;
            needs.anim_image_energy_glow.Play("mood_glow");
        }
    }

    //payment methods
    public bool Remove_energy(float remove_value)
    {
        if (Needs.amount_energy > 0.15f)
            Needs.amount_energy -= remove_value;
        if (Needs.amount_energy <= 0.15f)
            message_manager.Send_Advise(1);
        return Needs.amount_energy > 0.15f;
    }

    /// <summary>
    /// Same rule as Remove_energy for hunger, sending advice 0 when it drops to 0.15 or lower.
    /// </summary>
    public bool Remove_hungry(float remove_value)
    {
        if (Needs.amount_hungry > 0.15f)
            Needs.amount_hungry -= remove_value;
        if (Needs.amount_hungry <= 0.15f)
            message_manager.Send_Advise(0);
        return Needs.amount_hungry > 0.15f;
    }

    public void Take_aim(int number_aim, int id_array_aim, int id_element_aim)
    {
        // Each index is padded to two characters: type 3, element 12 gives "0312". Indexes must
        // stay below 100 for Complete_aim's fixed two-character split.
        id_aim[number_aim] = (id_array_aim >= 10 ? string.Empty + id_array_aim : "0" + id_array_aim) + (id_element_aim >= 10 ? string.Empty + id_element_aim : "0" + id_element_aim);
        aim_sources[number_aim].image_aims.enabled = true;
        aim_sources[number_aim].image_aims.sprite = aim_types[id_array_aim].aims[id_element_aim].sprite;
        aim_sources[number_aim].aim_description.transform.parent.parent.gameObject.SetActive(true);
        aim_sources[number_aim].aim_description.text = aim_types[id_array_aim].aims[id_element_aim].description;
        aim_sources[number_aim].anim_effects.enabled = true;
        aim_sources[number_aim].anim_effects.Play("Enable_aim");
        // The slot's icon and text stay shown; only the intro animation is stopped later.
        StartCoroutine(disable_animator_aim(number_aim));
    }

    /// <summary>
    /// After four seconds, stops the intro animation and disables the animator's AudioSource.
    /// </summary>
    IEnumerator disable_animator_aim(int number_aim)
    {
        yield return new WaitForSeconds(4f);
        aim_sources[number_aim].anim_effects.Play("Null");
        aim_sources[number_aim].anim_effects.enabled = false;
        aim_sources[number_aim].anim_effects.GetComponent<AudioSource>().enabled = false;
    }

    /// <summary>
    /// Each slot has its own selection rule. A slot is filled only when it is empty and has no
    /// pending wait, and the aim appears after a random delay.
    /// </summary>
    public void GenerateAIM(int id_gen_aim) //0 - kateg pitanija, 1 - kateg job, 2 - kateg univer
    {
        // Fetched lazily from the main camera; only slot 1 reads it.
        if (!scr_GameUI)
            scr_GameUI = Camera.main.GetComponent<GameUI>();
        int rnd_value = 0;
        float timer = 0f;

        if (id_gen_aim == 0) //esli pervii iz aim
        {
            if (aim_corotines[0] == null && id_aim[0] == "-2")
            {
                // Hunger below 0.5 takes priority, then energy below 0.4. The integer Random.Range
                // excludes its maximum: Range(3, 6) yields 3 to 5 seconds and Range(0, 6) yields
                // elements 0 to 5.
                if (Needs.amount_hungry < 0.5f)
                {
                    next_aims[0].id_array_aim = 2;
                    next_aims[0].id_element_aim = UnityEngine.Random.Range(0, 6);
                    timer = UnityEngine.Random.Range(3, 6);
                }
                else if (Needs.amount_energy < 0.4f)
                {
                    next_aims[0].id_array_aim = 0;
                    next_aims[0].id_element_aim = 2;
                    timer = UnityEngine.Random.Range(3, 6);
                }
                else
                {
                    next_aims[0].id_array_aim = 3;
                    next_aims[0].id_element_aim = UnityEngine.Random.Range(0, 4);
                    // The default aim waits 10 to 89 seconds, much longer than the need-driven
                    // ones.
                    timer = UnityEngine.Random.Range(10, 90);
                }

                aim_corotines[0] = StartCoroutine(aim_pause(timer, 0));
            }
        }
        
        if (id_gen_aim == 1)//чтобы не выдавал одного вископлевого каждый раз
        {
            if (aim_corotines[1] == null)
            {
                if (id_aim[1] == "-2")
                {
                    //sozdanie spiska iskluchenija dly performeria
                    List<int> id_exist_jobs = new List<int>();
                    List<int> id_not_exist_jobs = new List<int>();
                    // A job counts as unstarted when both its "exp" float and its "lvl" int in
                    // PlayerPrefs are zero.
                    for (int i = 0; i < scr_GameUI.phone_work_info_elements.Length; i++)
                    {
                        if ((PlayerPrefs.GetFloat(scr_GameUI.phone_work_info_elements[i].pprefs_key_job + "exp") == 0 && PlayerPrefs.GetInt(scr_GameUI.phone_work_info_elements[i].pprefs_key_job + "lvl") == 0))
                            id_not_exist_jobs.Add(i);
                        else
                            id_exist_jobs.Add(i);
                    }
                    // Values 0 to 3 select one of four branches below.
                    rnd_value = UnityEngine.Random.Range(0, 4);

                    // Branch 3 gives type 0, element 3 unless all three DrLicence keys equal 3, in
                    // which case it falls back to branch 0.
                    if (rnd_value == 3)
                    {
                        if (!(PlayerPrefs.GetInt("DrLicence0") == 3 && 
                              PlayerPrefs.GetInt("DrLicence1") == 3 &&
                              PlayerPrefs.GetInt("DrLicence2") == 3))
                        {
                            next_aims[1].id_array_aim = 0;
                            next_aims[1].id_element_aim = 3;
                        }
                        else rnd_value = 0;
                    }

                    if (rnd_value == 0)//romantik job
                    {
                        next_aims[1].id_array_aim = 1;
                        // This gives elements 1 to the number of started jobs. With none started,
                        // Range(0, 0) returns 0 and the element is 1.
                        next_aims[1].id_element_aim = UnityEngine.Random.Range(0, id_exist_jobs.Count) + 1;
                    }
                    else if (rnd_value == 1) //стригущий купон
                    {
                        next_aims[1].id_array_aim = 0;
                        // Element 0 while any job is unstarted, otherwise element 1.
                        if (id_not_exist_jobs.Count > 0)
                            next_aims[1].id_element_aim = 0;
                        else
                            next_aims[1].id_element_aim = 1;
                    }
                    else if (rnd_value == 2) //continue prank
                    {
                        next_aims[1].id_array_aim = 0;

                        // Element 1 once any job is started, otherwise element 0.
                        if (id_exist_jobs.Count > 0)
                            next_aims[1].id_element_aim = 1;
                        else
                            next_aims[1].id_element_aim = 0;
                    }

                    // Waits 5 to 19 seconds.
                    timer = UnityEngine.Random.Range(5, 20);
                    aim_corotines[1] = StartCoroutine(aim_pause(timer, 1));
                }
            }
        }
        
        if (id_gen_aim == 2)//кат пищащетуша
        {
            if (aim_corotines[2] == null)
            {
                if (id_aim[2] == "-2")
                {
                    // The counter 0 to 4 walks elements 3, 4, 0, 1, 2 in order. At 5, it picks
                    // randomly among 0, 4, 1 and 3. Any other value keeps the element left from
                    // the previous pick.
                    int cur_subj_aim = PlayerPrefs.GetInt("subject_aim");
                    next_aims[2].id_array_aim = 4;

                    if (cur_subj_aim == 0)
                        next_aims[2].id_element_aim = 3;
                    if (cur_subj_aim == 1)
                        next_aims[2].id_element_aim = 4;
                    if (cur_subj_aim == 2)
                        next_aims[2].id_element_aim = 0;
                    if (cur_subj_aim == 3)
                        next_aims[2].id_element_aim = 1;
                    if (cur_subj_aim == 4)
                        next_aims[2].id_element_aim = 2;
                    if (cur_subj_aim == 5)
                    {
                        rnd_value = UnityEngine.Random.Range(0, 4);
                        if (rnd_value == 0)
                            next_aims[2].id_element_aim = 0;
                        if (rnd_value == 1)
                            next_aims[2].id_element_aim = 4;
                        if (rnd_value == 2)
                            next_aims[2].id_element_aim = 1;
                        if (rnd_value == 3)
                            next_aims[2].id_element_aim = 3;
                    }
                    // Waits 4 to 7 seconds.
                    timer = UnityEngine.Random.Range(4, 8);
                    aim_corotines[2] = StartCoroutine(aim_pause(timer, 2));
                }
            }
        }
    }

    IEnumerator aim_pause(float p_timer, int id_aim_cor)
    {
        yield return new WaitForSeconds(p_timer);
        Take_aim(id_aim_cor, next_aims[id_aim_cor].id_array_aim, next_aims[id_aim_cor].id_element_aim);
        // The handle is cleared after id_aim is set, so GenerateAIM still refuses this slot until
        // it completes.
        aim_corotines[id_aim_cor] = null;
    }
}

/// <summary>
/// Hunger and energy are static, so other code reads them as Needs.amount_hungry and
/// Needs.amount_energy. Mood belongs to the instance. Each bar either drains or lerps up toward its
/// new_amount target.
/// </summary>
[Serializable]
public class Needs
{
    [HideInInspector]
    public Objectives_manager scr_base;
    public static float amount_hungry;
    public static float amount_energy;
    public float amount_mood;
    [HideInInspector]
    public float new_amount_mood;
    [HideInInspector]
    public float new_amount_hungry;
    [HideInInspector]
    public float new_amount_energy;
    /// <summary>
    /// Used as divisors in the drain step, so a larger value drains more slowly.
    /// </summary>
    public float speed_hungry;
    public float speed_energy;
    public float speed_mood;
    public Image image_hungry;
    public Image image_hungry_glow;
    public Image image_energy;
    public Image image_energy_glow;
    public Image image_mood;
    public Image image_mood_glow;
    [HideInInspector]
    public bool isLerpUp_hungry;
    [HideInInspector]
    public bool isLerpUp_energy;
    [HideInInspector]
    public bool isLerpUp_mood;
    public Animator anim_image_hungry_glow;
    public Animator anim_image_energy_glow;
    public Animator anim_image_mood_glow;
    public Localization_module[] localization_modules;
    [HideInInspector]
    public bool isAim_need_enable;

    public void Start()
    {
        for (int i = 0; i < localization_modules.Length; i++)
            localization_modules[i].Initialization();

        // GetFloat returns 0 for a missing key, so on a first run all three bars start empty.
        amount_hungry = PlayerPrefs.GetFloat("amount_hungry");
        amount_energy = PlayerPrefs.GetFloat("amount_energy");
        amount_mood = PlayerPrefs.GetFloat("amount_mood");

        image_hungry.fillAmount = amount_hungry;
        image_energy.fillAmount = amount_energy;
        image_mood.fillAmount = amount_mood;
    }

    public void Update()
    {
        // Low mood speeds hunger and energy drain: mood 1 gives 1.0, mood 0.5 gives 1.1 and mood 0
        // gives 1.2.
        float k_speed_hungry = Mathf.Lerp(1f, 1.2f, 1f - amount_mood); //+20% ot nuzhd
        if (k_speed_hungry < 0f) k_speed_hungry = 1f;

        if (!isLerpUp_hungry)
            amount_hungry = amount_hungry > 0.15f ? amount_hungry -= Time.deltaTime / speed_hungry * 0.003f * k_speed_hungry : 0.1f;
        else
        {
            // Each frame closes deltaTime * 0.5 of the remaining gap, so the value only approaches
            // the target; the check below ends the rise within 0.005.
            amount_hungry = Mathf.Lerp(amount_hungry, new_amount_hungry, Time.deltaTime * 0.5f);
            if (amount_hungry > new_amount_hungry - 0.005f)
            {
                isLerpUp_hungry = false;
                anim_image_hungry_glow.Play("Null");
                image_hungry_glow.enabled = false;
                anim_image_hungry_glow.enabled = false;
                isAim_need_enable = false;
            }
        }

        if (!isLerpUp_energy)
            amount_energy = amount_energy > 0.15f ? amount_energy -= Time.deltaTime / speed_energy * 0.005f * k_speed_hungry : 0.1f;
        else
        {
            amount_energy = Mathf.Lerp(amount_energy, new_amount_energy, Time.deltaTime * 0.5f);
            if (amount_energy > new_amount_energy - 0.013f)
            {
                isLerpUp_energy = false;
                anim_image_energy_glow.Play("Null");
                image_energy_glow.enabled = false;
                anim_image_energy_glow.enabled = false;
                isAim_need_enable = false;
            }
        }

        if (!isLerpUp_mood)
            amount_mood = amount_mood > 0.15f ? amount_mood -= Time.deltaTime / speed_mood * 0.005f : 0.1f;
        else
        {
            amount_mood = Mathf.Lerp(amount_mood, new_amount_mood, Time.deltaTime / 1.2f);
            if (amount_mood > new_amount_mood - 0.005f)
            {
                isLerpUp_mood = false;
                anim_image_mood_glow.Play("Null");
                image_mood_glow.enabled = false;
                anim_image_mood_glow.enabled = false;
                // Completing a mood rise, including one started by Complete_aim, refills the slot
                // that completed last.
                scr_base.GenerateAIM(scr_base.cur_aim_disable);
            }
        }
        // Fills are written every frame, so anything writing these values directly shows on the
        // next Update.
        image_hungry.fillAmount = amount_hungry;
        image_energy.fillAmount = amount_energy;
        image_mood.fillAmount = amount_mood;
    }
}

/// <summary>
/// Walks a list of goals in order. A goal is reached once saved money covers its cost, and the
/// index persists under "id_dream".
/// </summary>
[Serializable]
public class Dream_manager
{
    public int cur_id_dream;
    public Image image_dream;
    public Text text_description;
    public Dream[] dreams;
    [HideInInspector]
    public Objectives_manager scr_base_Objectives_manager;

    public void Start()
    {
        // A missing key gives 0, the first goal.
        cur_id_dream = PlayerPrefs.GetInt("id_dream");
        if (cur_id_dream < dreams.Length)
        {
            // The text is the localized name plus " <cost>$", and the price is left off when cost
            // is zero or less.
            text_description.text = LanguageManager.Instance.GetTextValue(dreams[cur_id_dream].localization.key_localization) + (dreams[cur_id_dream].cost <= 0 ? string.Empty : " " + dreams[cur_id_dream].cost + "$");
            image_dream.sprite = dreams[cur_id_dream].sprite;
        }
        else
        {
            // Past the last goal, both panels are hidden.
            text_description.transform.parent.parent.gameObject.SetActive(false);
            image_dream.transform.parent.gameObject.SetActive(false);
        }
    }

    public void Update()
    {
        // Money is only compared, not deducted. When money already covers several goals, one goal
        // is passed per frame.
        if (cur_id_dream < dreams.Length && PlayerPrefs.GetInt("player_money") >= dreams[cur_id_dream].cost)
        {
            Switch_money_dream();
        }
    }

    /// <summary>
    /// The congratulation shows the sprite of the goal just reached (index minus one) and appears
    /// only while a further goal remains. Reaching past the last one just hides the panels through
    /// Start.
    /// </summary>
    public void Switch_money_dream()
    {
        cur_id_dream++;
        PlayerPrefs.SetInt("id_dream", cur_id_dream);
        if (cur_id_dream < dreams.Length)
        {
            // Sets mood straight to full, bypassing the lerp.
            scr_base_Objectives_manager.needs.amount_mood = 1f;
            UI_element scr_UI_element = Camera.main.GetComponent<UI_element>();
            scr_UI_element.driving_licence_sources.name_buy_building =  LanguageManager.Instance.GetTextValue("dream_congratulation");
            scr_UI_element.driving_licence_sources.sprite_buy_building = dreams[cur_id_dream - 1].sprite;
            scr_UI_element.Congratulation(6, 0, 0);
        }
        // Start redraws the next goal or hides the panels.
        Start();
    }
}

[Serializable]
public class Dream
{
    public string name;
    public Localization_module localization;
    public Sprite sprite;
    public int cost;
}

[Serializable]
public class Aims_type
{
    public string insp_name;
    public Aim[] aims;
}

[Serializable]
public class Aim
{
    public string description;
    public Sprite sprite;
    /// <summary>
    /// Added to mood in Complete_aim, with the sum capped at 1.
    /// </summary>
    [Range(0f, 1f)]
    public float add_mood_value;
    /// <summary>
    /// Resolved into description in Objectives_manager.Start.
    /// </summary>
    public string key_localization;
}

/// <summary>
/// A hold-to-park check. Every ray point must hit layerMask within 5 units below it for 3
/// continuous seconds, and Update returns false once that is done.
/// </summary>
[Serializable]
public class Parking
{
    public bool isWork;
    public LayerMask layerMask;
    [Header("---Sources---")]
    public Transform[] raycastPoint;
    [HideInInspector]
    public int hit_count;
    /// <summary>
    /// Allocated by GetRayPoints, which must run before Update.
    /// </summary>
    RaycastHit[] hits;
    public Image image_parking;
    public Image image_parking_hold;
    public Text text_hold;
    public GameObject panel_parking;
    public Animator anim;
    string name_hold,name_complete;
    GameObject parking, parking_hold;
    /// <summary>
    /// Seconds of continuous full coverage.
    /// </summary>
    float timer;
    UI_element scr_UI_element;

    public void Start()
    {
        name_hold = LanguageManager.Instance.GetTextValue("Hold");
        name_complete = LanguageManager.Instance.GetTextValue("Completed");

        panel_parking.SetActive(false);
        parking = image_parking.transform.parent.gameObject;
        parking_hold = image_parking_hold.transform.parent.gameObject;
        scr_UI_element = Camera.main.GetComponent<UI_element>();

        // Re-parents the panel beside the money text at a fixed anchored position.
        panel_parking.transform.SetParent(scr_UI_element.text_player_money.transform.parent);
        panel_parking.transform.localScale = new Vector3(1f, 1f, 1f);
        panel_parking.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -156f);


    }

    /// <summary>
    /// Fills are reset here, but timer is not.
    /// </summary>
    public void GetRayPoints(Transform[] _raycastPoint)
    {
        raycastPoint = _raycastPoint;
        hits = new RaycastHit[raycastPoint.Length];
        image_parking.fillAmount = 0f;
        image_parking_hold.fillAmount = 0f;
    }

    public bool Update()
    {
        hit_count = 0;
        for (int i = 0; i < raycastPoint.Length; i++)
        {
            if (Physics.Raycast(raycastPoint[i].position, Vector3.down, out hits[i], 5f, layerMask))
                hit_count++;
        }

        // All points hit only when the count equals the ray total.
        if (hit_count == hits.Length)
        {
            // After 3 seconds the check reports done. The timer stays at or above 3, so it remains
            // done until a ray misses.
            if (timer >= 3f)
            {
                text_hold.text = name_complete;
                anim.Play("Null");
                if (parking.activeSelf)
                    parking.SetActive(false);
                if (parking_hold.activeSelf)
                    parking_hold.SetActive(false);
                isWork = false;
            }
            else
            {
                image_parking.fillAmount = 1f;
                text_hold.text = name_hold;
                anim.Play("Blink");
                if (!parking.activeSelf)
                    parking.SetActive(true);
                if (!parking_hold.activeSelf)
                    parking_hold.SetActive(true);
                timer += Time.deltaTime;
                // At 1.5 seconds held, the hold fill is 0.5.
                image_parking_hold.fillAmount = timer / 3f;
                isWork = true;
            }
        }
        else
        {
            // The fill eases toward the share of rays that hit: with 4 points and 3 hits it moves
            // toward 0.75, and the text shows the truncated percent.
            image_parking.fillAmount = Mathf.Lerp(image_parking.fillAmount, (1f / raycastPoint.Length) * hit_count, Time.deltaTime * 2f);
            text_hold.text = (int)(image_parking.fillAmount * 100f) + " %";
            if (anim.gameObject.activeInHierarchy)
                anim.Play("Null");
            if (!parking.activeSelf)
                parking.SetActive(true);
            if (parking_hold.activeSelf)
                parking_hold.SetActive(false);
            // Any miss resets the timer, so the hold has to be continuous.
            timer = 0f;
            image_parking_hold.fillAmount = 0f;

            // The panel hides once the eased fill falls to 0.01 or below.
            if (image_parking.fillAmount <= 0.01f)
            {
                if (panel_parking.activeSelf)
                    panel_parking.SetActive(false);
            }
            else
            {
                if (!panel_parking.activeSelf)
                    panel_parking.SetActive(true);
            }
            isWork = true;
        }
        return isWork;
    }
}
