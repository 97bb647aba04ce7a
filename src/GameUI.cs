using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class GameUI : MonoBehaviour {

    private UI_element scr_UI_element;

    private PlayerCamera scr_PlayerCamera;
    private VehicleCamera scr_VehicleCamera;
    public Map_manager scr_Map_manager;
    public Objectives_manager scr_Objectives_manager;
    public App_SMS scr_App_SMS;
    public gta_start scr_gta_start;

    public RCCDashboardInputs scr_RCCDashboardInputs;
    private bool isPlayerCamera, isVehicleCamera;

    [HideInInspector] public bool isDriver;

    public static GameObject instPlayerIcon;

    public Panels panels;

    public MapUI mapUI;

    public VehicleUI vehicleUI;

    [HideInInspector] public Transform player;
    private Transform cam;

    int gearst;

    Vector3 curPosBigMap;


    public Work_info_element[] phone_work_info_elements;
    public Transform[] phone_work_info_panels_demands;
    public Work_info_source_demands phone_work_info_source_demands;

    public Stats_info_source[] phone_stats_source;
    public Localization_module[] localization_modules;

    [HideInInspector] public bool isHide_Controls;

    private int currentGear;
    private bool neutralGear;
    private float vehicleSpeed;
    private bool automaticGear;
    private float motorRPM;
    private float powerShift;
    private VehicleControl vehicleControl;
    private BikeControl bikeControl;
    private float thisAngle = -150f;
    private Vector3 rot_90 = new Vector3(0f, 0f, 90f);

    void Awake()
    {
        this.scr_App_SMS.Initialization();
    }



    void Start(){

        scr_UI_element = GetComponent<UI_element>();
        scr_PlayerCamera = GetComponent<PlayerCamera>();
        scr_VehicleCamera = GetComponent<VehicleCamera>();

        curPosBigMap = mapUI.bigMapView.transform.position;

        cam = Camera.main.transform;
        player = cam.GetComponent<PlayerCamera>().target;

        instPlayerIcon = Instantiate(mapUI.playerIcon, Vector3.zero, Quaternion.identity);

        mapUI.radar_helper = new GameObject().transform;
        mapUI.radar_helper.transform.position = player.position;
        mapUI.radar_helper.transform.SetParent(player);

        for (int i = 0; i < this.localization_modules.Length; i++)
        {
            this.localization_modules[i].Initialization();
        }
        for (int i = 0; i < this.phone_work_info_elements.Length; i++)
        {
            this.phone_work_info_elements[i].name = SmartLocalization.LanguageManager.Instance.GetTextValue(this.phone_work_info_elements[i].name_localize_key);
            if (this.phone_work_info_elements[i].source.text_not_received)
            {
                this.phone_work_info_elements[i].source.text_not_received.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Not_received");
            }
        }
        this.phone_work_info_source_demands.text_promo_needed.text = SmartLocalization.LanguageManager.Instance.GetTextValue(this.phone_work_info_source_demands.localization_modules[3].key_localization);
        this.phone_work_info_source_demands.text_works.text = SmartLocalization.LanguageManager.Instance.GetTextValue(this.phone_work_info_source_demands.localization_modules[4].key_localization);
    }

    void Update()
    {
        if (!this.panels.bigMap.activeSelf)
        {
            this.ShowMiniMapUI();
            if (!this.isHide_Controls)
            {
                if (this.scr_VehicleCamera.enabled)
                {
                    if (this.isDriver && !this.panels.vehicleControl.activeSelf)
                    {
                        this.panels.vehicleControl.SetActive(true);
                    }
                    if (this.panels.playerControl.activeSelf)
                    {
                        this.panels.playerControl.SetActive(false);
                    }
                }
                else
                {
                    if (this.panels.vehicleControl.activeSelf)
                    {
                        this.panels.vehicleControl.SetActive(false);
                    }
                    if (!this.panels.playerControl.activeSelf)
                    {
                        this.panels.playerControl.SetActive(true);
                    }
                }
            }
            else
            {
                if (this.panels.vehicleControl.activeSelf)
                {
                    this.panels.vehicleControl.SetActive(false);
                }
                if (this.panels.playerControl.activeSelf)
                {
                    this.panels.playerControl.SetActive(false);
                }
            }
        }
    }

    public void ShowVehicleUI()
    {
        this.vehicleControl = Camera.main.GetComponent<VehicleCamera>().target.GetComponent<VehicleControl>();
        this.bikeControl = Camera.main.GetComponent<VehicleCamera>().target.GetComponent<BikeControl>();
        this.currentGear = ((!this.vehicleControl) ? this.bikeControl.currentGear : this.vehicleControl.currentGear);
        this.neutralGear = ((!this.vehicleControl) ? this.bikeControl.neutralGear : this.vehicleControl.neutralGear);
        this.vehicleSpeed = ((!this.vehicleControl) ? this.bikeControl.vehicleSpeed : this.vehicleControl.vehicleSpeed);
        this.automaticGear = ((!this.vehicleControl) ? this.bikeControl.automaticGear : this.vehicleControl.automaticGear);
        this.motorRPM = ((!this.vehicleControl) ? this.bikeControl.motorRPM : this.vehicleControl.motorRPM);
        this.powerShift = ((!this.vehicleControl) ? this.bikeControl.powerShift : this.vehicleControl.powerShift);
        if (!this.panels.tachometer.activeSelf)
        {
            this.panels.tachometer.SetActive(true);
        }
        this.gearst = this.currentGear;
        this.vehicleUI.speedText.text = ((int)this.vehicleSpeed).ToString();
        if (this.automaticGear)
        {
            if (this.gearst > 0 && this.vehicleSpeed > 1f)
            {
                this.vehicleUI.gearText.color = Color.green;
                this.vehicleUI.gearText.text = this.gearst.ToString();
            }
            else if (this.vehicleSpeed > 1f)
            {
                this.vehicleUI.gearText.color = Color.red;
                this.vehicleUI.gearText.text = "R";
            }
            else
            {
                this.vehicleUI.gearText.color = Color.white;
                this.vehicleUI.gearText.text = "N";
            }
        }
        else if (this.neutralGear)
        {
            this.vehicleUI.gearText.color = Color.white;
            this.vehicleUI.gearText.text = "N";
        }
        else if (this.currentGear != 0)
        {
            this.vehicleUI.gearText.color = Color.green;
            this.vehicleUI.gearText.text = this.gearst.ToString();
        }
        else
        {
            this.vehicleUI.gearText.color = Color.red;
            this.vehicleUI.gearText.text = "R";
        }
        this.thisAngle = -175f + (this.motorRPM / 20f);
        this.thisAngle = Mathf.Clamp(this.thisAngle, -180f, 90f);
        this.vehicleUI.tachometerNeedle.rectTransform.rotation = Quaternion.Euler(0f, 0f, -this.thisAngle);
        this.vehicleUI.barShiftGUI.rectTransform.localScale = new Vector3(this.powerShift / 100f, 1f, 1f);
    }

    public void ShowMiniMapUI()
    {
        instPlayerIcon.transform.rotation = Quaternion.Euler(90f, this.player.eulerAngles.y, 0f);
        instPlayerIcon.transform.position = new Vector3(player.transform.position.x, mapUI.mapPlane.position.y + 5, player.transform.position.z);

        mapUI.miniMapView.transform.rotation = Quaternion.Euler(90, cam.eulerAngles.y + 180, 0);
        mapUI.miniMapView.transform.position = new Vector3(player.transform.position.x, mapUI.mapPlane.position.y + 10, player.transform.position.z);

        for (int i = 0; i < mapUI.radar_source.Count; i++)
        {
            if (mapUI.radar_source[i].isInBorder)
            {
                Vector3 dist = mapUI.radar_source[i].target.position - player.transform.position;

                if (dist.sqrMagnitude >= mapUI.radar_border_dist * mapUI.radar_border_dist)
                {
                    mapUI.radar_helper.LookAt(mapUI.radar_source[i].target.position);
                    mapUI.radar_helper.rotation = Quaternion.Euler(0, mapUI.radar_helper.transform.rotation.eulerAngles.y, 0);
                    mapUI.radar_source[i].radar_icon.position = instPlayerIcon.transform.position + mapUI.radar_border_dist * mapUI.radar_helper.forward;
                }
                else
                {
                    mapUI.radar_source[i].radar_icon.position = new Vector3
                        (mapUI.radar_source[i].target.position.x, mapUI.mapPlane.position.y + 5, mapUI.radar_source[i].target.position.z);
                }
            }

            mapUI.radar_source[i].radar_icon.rotation = Quaternion.Euler(90, cam.eulerAngles.y, 0);
        }
    }

    private IEnumerator phone_load_pause()
    {
        //phones load pause
        yield return new WaitForSecondsRealtime(0.01f);

        panels.phone_icons.gameObject.SetActive(false);
    }

    private IEnumerator phone_active_deactive_pause(bool active)
    {
        if (active)
        {
            yield return new WaitForSecondsRealtime(0.01f);
        }
        else
        {

            yield return new WaitForSecondsRealtime(0.01f);
        }

       

        panels.bigMap.SetActive(active);
    }

    public void Button_phone(int id_button)
    {
        if (id_button == -3)
        {
            Application.OpenURL("market://search?q=pub:ExamplePublisher");
        }
        if (panels.phone_loop_load.activeSelf)
        {
            panels.phone_loop_load.SetActive(false);
        }
        if (id_button == -2)
        {
            if (!panels.phone_icons.gameObject.activeSelf)
            {
                panels.phone_icons.gameObject.SetActive(true);
            }
            if (panels.phone_map.activeSelf)
            {
                panels.phone_map.SetActive(false);
            }
            if (panels.phone_driving_licencies.activeSelf)
            {
                panels.phone_driving_licencies.SetActive(false);
            }
            if (panels.phone_works.activeSelf)
            {
                panels.phone_works.SetActive(false);
            }
            if (panels.phone_stats.activeSelf)
            {
                panels.phone_stats.SetActive(false);
            }
            if (panels.phone_buildings.activeSelf)
            {
                panels.phone_buildings.SetActive(false);
            }
            if (panels.phone_sms.activeSelf)
            {
                panels.phone_sms.SetActive(false);
            }
            if (panels.phone_bank.activeSelf)
            {
                panels.phone_bank.SetActive(false);
            }
            if (panels.phone_calls.activeSelf)
            {
                panels.phone_calls.SetActive(false);
            }
        }
        if (id_button == -1)
        {
            if (mapUI.mapPlane.GetComponent<MoveMap>())
            {
                mapUI.mapPlane.GetComponent<MoveMap>().enabled = false;
            }
            if (panels.phone_icons.gameObject.activeSelf)
            {
                StartCoroutine(ShowBigMap(false));
            }
            else
            {
                panels.phone_icons.gameObject.SetActive(true);
                if (panels.phone_map.activeSelf)
                {
                    panels.phone_map.SetActive(false);
                }
                if (panels.phone_driving_licencies.activeSelf)
                {
                    panels.phone_driving_licencies.SetActive(false);
                }
                if (panels.phone_buildings.activeSelf)
                {
                    panels.phone_buildings.SetActive(false);
                }
                if (panels.phone_works.activeSelf)
                {
                    panels.phone_works.SetActive(false);
                    this.Button_phone_works(-1);
                }
                if (panels.phone_stats.activeSelf)
                {
                    panels.phone_stats.SetActive(false);
                }
                if (panels.phone_sms.activeSelf)
                {
                    panels.phone_sms.SetActive(false);
                }
                if (panels.phone_bank.activeSelf)
                {
                    panels.phone_bank.SetActive(false);
                }
                if (panels.phone_calls.activeSelf)
                {
                    panels.phone_calls.SetActive(false);
                }
            }
        }
        if (id_button == 0)
        {
            panels.phone_icons.Play("Null");
            panels.phone_map.SetActive(true);
            StartCoroutine(phone_load_pause());
            if (mapUI.mapPlane.GetComponent<MoveMap>())
            {
                mapUI.mapPlane.GetComponent<MoveMap>().enabled = true;
            }
        }
        if (id_button == 1)
        {
            for (int i = 0; i < this.phone_work_info_elements.Length; i++)
            {
                this.phone_work_info_elements[i].Show();
            }
            this.Button_phone_works(-2);
            for (int i = 0; i < this.phone_work_info_elements.Length; i++)
            {
                this.phone_work_info_elements[i].source.image_arrow.transform.rotation = Quaternion.Euler(this.rot_90);
            }
            this.panels.phone_icons.gameObject.SetActive(false);
            this.panels.phone_works.SetActive(true);
            this.Recalculate_length_RectTransform(this.panels.phone_works.GetComponent<ScrollRect>().content);
        }
        if (id_button == 2)
        {
            this.panels.phone_icons.gameObject.SetActive(false);
            this.panels.phone_driving_licencies.SetActive(true);
        }
        if (id_button == 3)
        {
            this.panels.phone_icons.gameObject.SetActive(false);
            this.panels.phone_stats.SetActive(true);
            for (int i = 0; i < this.phone_stats_source.Length; i++)
            {
                this.phone_stats_source[i].image_progres.fillAmount = PlayerPrefs.GetFloat(this.phone_stats_source[i].pprefs_key);
                this.phone_stats_source[i].text_value.text = string.Empty + (int)(PlayerPrefs.GetFloat(this.phone_stats_source[i].pprefs_key) * 100f);
            }
        }
        if (id_button == 4)
        {
            Application.OpenURL("market://details?id=com.examplestudio.game");
        }
    }

    public void Button_phone_works(int id_work)
    {
        if (id_work == -2)
        {
            for (int i = 0; i < this.phone_work_info_elements.Length; i++)
            {
                this.phone_work_info_elements[i].source.image_arrow.transform.parent.gameObject.SetActive(this.Check_work_demands(i));
            }
            this.Rename_work_info_elements();
        }
        if (id_work == -1)
        {
            for (int i = 0; i < this.phone_work_info_panels_demands.Length; i++)
            {
                this.phone_work_info_panels_demands[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < this.phone_work_info_elements.Length; i++)
            {
                this.phone_work_info_elements[i].source.fon_outline.enabled = true;
            }
            this.Button_phone_works(-2);
        }
        if (id_work >= 0)
        {
            int lvl = PlayerPrefs.GetInt(this.phone_work_info_elements[id_work].pprefs_key_job + "lvl");
            if (lvl == 0)
            {
                float exp = PlayerPrefs.GetFloat(this.phone_work_info_elements[id_work].pprefs_key_job + "exp");
                if (exp == 0f)
                {
                    this.phone_work_info_source_demands.image_promo_up.sprite = this.phone_work_info_source_demands.sprites_promo_up[0];
                }
                else
                {
                    this.phone_work_info_source_demands.image_promo_up.sprite = this.phone_work_info_source_demands.sprites_promo_up[1];
                }
            }
            else
            {
                this.phone_work_info_source_demands.image_promo_up.sprite = this.phone_work_info_source_demands.sprites_promo_up[1];
            }
            for (int i = 0; i < this.phone_work_info_elements.Length; i++)
            {
                this.phone_work_info_elements[i].source.fon_outline.enabled = true;
            }
            this.phone_work_info_elements[id_work].source.fon_outline.enabled = false;
            if (this.phone_work_info_elements[id_work].source.image_arrow.transform.rotation == Quaternion.identity)
            {
                this.phone_work_info_elements[id_work].source.image_arrow.transform.rotation = Quaternion.Euler(this.rot_90);
                for (int i = 0; i < this.phone_work_info_panels_demands.Length; i++)
                {
                    if (this.phone_work_info_panels_demands[i].gameObject.activeSelf)
                    {
                        this.phone_work_info_panels_demands[i].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.phone_work_info_elements.Length; i++)
                {
                    this.phone_work_info_elements[i].source.image_arrow.transform.rotation = Quaternion.Euler(this.rot_90);
                }
                this.phone_work_info_elements[id_work].source.image_arrow.transform.rotation = Quaternion.identity;
                int sibling_index = this.phone_work_info_elements[id_work].source.panels_father.transform.GetSiblingIndex();

                for (int i = 0; i < this.phone_work_info_panels_demands.Length; i++)
                {
                    if (this.phone_work_info_panels_demands[i].transform.GetSiblingIndex() > sibling_index)
                    {
                        sibling_index++;
                    }
                    this.phone_work_info_panels_demands[i].SetSiblingIndex(sibling_index);
                }
                if (this.phone_work_info_elements[id_work].lvl_demands.Length > this.phone_work_info_elements[id_work].cur_lvl)
                {
                    this.phone_work_info_panels_demands[0].gameObject.SetActive(true);
                    if (this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].b_char)
                    {
                        if (PlayerPrefs.GetFloat(this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].pPrefs_key_char) * 100f < this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].f_need_char)
                        {
                            this.phone_work_info_panels_demands[1].gameObject.SetActive(true);
                            this.phone_work_info_source_demands.text_characteristic_needed.text = string.Empty + SmartLocalization.LanguageManager.Instance.GetTextValue(this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].lk_name_char);
                            this.phone_work_info_source_demands.text_characteristic_value_needed.text = string.Empty + this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].f_need_char;
                        }
                        else if (this.phone_work_info_panels_demands[1].gameObject.activeSelf)
                        {
                            this.phone_work_info_panels_demands[1].gameObject.SetActive(false);
                        }
                    }
                    else if (this.phone_work_info_panels_demands[1].gameObject.activeSelf)
                    {
                        this.phone_work_info_panels_demands[1].gameObject.SetActive(false);
                    }
                    if (this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].b_char2)
                    {
                        if (PlayerPrefs.GetFloat(this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].pPrefs_key_char2) * 100f < this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].f_need_char2)
                        {
                            this.phone_work_info_panels_demands[2].gameObject.SetActive(true);
                            this.phone_work_info_source_demands.text_characteristic2_needed.text = string.Empty + SmartLocalization.LanguageManager.Instance.GetTextValue(this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].lk_name_char2);
                            this.phone_work_info_source_demands.text_characteristic2_value_needed.text = string.Empty + this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].f_need_char2;
                        }
                        else if (this.phone_work_info_panels_demands[2].gameObject.activeSelf)
                        {
                            this.phone_work_info_panels_demands[2].gameObject.SetActive(false);
                        }
                    }
                    else if (this.phone_work_info_panels_demands[2].gameObject.activeSelf)
                    {
                        this.phone_work_info_panels_demands[2].gameObject.SetActive(false);
                    }
                    if (this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].b_licence)
                    {
                        if (PlayerPrefs.GetInt(this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].pPrefs_key_licencies) == 3)
                        {
                            if (this.phone_work_info_panels_demands[3].gameObject.activeSelf)
                            {
                                this.phone_work_info_panels_demands[3].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            this.phone_work_info_panels_demands[3].gameObject.SetActive(true);
                            this.phone_work_info_source_demands.text_licence_needed.text = string.Empty + SmartLocalization.LanguageManager.Instance.GetTextValue(this.phone_work_info_source_demands.localization_modules[0].key_localization) + " " + this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].name_licence;
                            this.phone_work_info_source_demands.image_licence_needed.sprite = this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].sprite_licencies;
                        }
                    }
                    else if (this.phone_work_info_panels_demands[3].gameObject.activeSelf)
                    {
                        this.phone_work_info_panels_demands[3].gameObject.SetActive(false);
                    }
                    if (this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].b_work_lvl)
                    {
                        if (PlayerPrefs.GetInt(this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].pPrefs_key_work) >= this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].need_work_lvl)
                        {
                            if (this.phone_work_info_panels_demands[4].gameObject.activeSelf)
                            {
                                this.phone_work_info_panels_demands[4].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            this.phone_work_info_panels_demands[4].gameObject.SetActive(true);
                            this.phone_work_info_source_demands.text_work_lvl_needed.text = this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].name_work + " " + this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].need_work_lvl;
                            this.phone_work_info_source_demands.image_work_lvl_needed.sprite = this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].sprite_work;
                        }
                    }
                    else if (this.phone_work_info_panels_demands[4].gameObject.activeSelf)
                    {
                        this.phone_work_info_panels_demands[4].gameObject.SetActive(false);
                    }
                    if (this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].b_vehicle)
                    {
                        if (PlayerPrefs.GetInt("buy_car") == 1)
                        {
                            if (this.phone_work_info_panels_demands[5].gameObject.activeSelf)
                            {
                                this.phone_work_info_panels_demands[5].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            this.phone_work_info_panels_demands[5].gameObject.SetActive(true);
                            this.phone_work_info_source_demands.text_vehicle_needed.text = string.Empty + SmartLocalization.LanguageManager.Instance.GetTextValue(this.phone_work_info_source_demands.localization_modules[1].key_localization) + " " + this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].name_vehicle;
                        }
                    }
                    else if (this.phone_work_info_panels_demands[5].gameObject.activeSelf)
                    {
                        this.phone_work_info_panels_demands[5].gameObject.SetActive(false);
                    }
                    if (this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].b_clothes)
                    {
                        if (PlayerPrefs.GetInt(this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].pPrefs_key_clothes) == 1)
                        {
                            if (this.phone_work_info_panels_demands[6].gameObject.activeSelf)
                            {
                                this.phone_work_info_panels_demands[6].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            this.phone_work_info_panels_demands[6].gameObject.SetActive(true);
                            this.phone_work_info_source_demands.text_clothes_needed.text = string.Empty + SmartLocalization.LanguageManager.Instance.GetTextValue(this.phone_work_info_source_demands.localization_modules[2].key_localization) + " " + this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].descrc_closes + " " + this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].name_clothes;
                        }
                    }
                    else if (this.phone_work_info_panels_demands[6].gameObject.activeSelf)
                    {
                        this.phone_work_info_panels_demands[6].gameObject.SetActive(false);
                    }
                    if (this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].b_clothes2)
                    {
                        if (PlayerPrefs.GetInt(this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].pPrefs_key_clothes2) == 1)
                        {
                            if (this.phone_work_info_panels_demands[7].gameObject.activeSelf)
                            {
                                this.phone_work_info_panels_demands[7].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            this.phone_work_info_panels_demands[7].gameObject.SetActive(true);
                            this.phone_work_info_source_demands.text_clothes2_needed.text = string.Empty + SmartLocalization.LanguageManager.Instance.GetTextValue(this.phone_work_info_source_demands.localization_modules[2].key_localization) + " " + this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].descrc_closes2 + " " + this.phone_work_info_elements[id_work].lvl_demands[this.phone_work_info_elements[id_work].cur_lvl].name_clothes2;
                        }
                    }
                    else if (this.phone_work_info_panels_demands[7].gameObject.activeSelf)
                    {
                        this.phone_work_info_panels_demands[7].gameObject.SetActive(false);
                    }
                }
                else
                {
                    for (int i = 0; i < this.phone_work_info_panels_demands.Length; i++)
                    {
                        if (this.phone_work_info_panels_demands[i].gameObject.activeSelf)
                        {
                            this.phone_work_info_panels_demands[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        this.Recalculate_length_RectTransform(this.panels.phone_works.transform.GetComponentInChildren<GridLayoutGroup>().GetComponent<RectTransform>());
    }

    public bool Check_work_demands(int id_work_check)
    {
        int unmet_demands = 0;
        if (this.phone_work_info_elements[id_work_check].lvl_demands.Length > this.phone_work_info_elements[id_work_check].cur_lvl)
        {
            if (this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].b_char && PlayerPrefs.GetFloat(this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].pPrefs_key_char) * 100f < this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].f_need_char)
            {
                unmet_demands++;
            }
            if (this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].b_char2 && PlayerPrefs.GetFloat(this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].pPrefs_key_char2) * 100f < this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].f_need_char2)
            {
                unmet_demands++;
            }
            if (this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].b_licence && PlayerPrefs.GetInt(this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].pPrefs_key_licencies) != 3)
            {
                unmet_demands++;
            }
            if (this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].b_work_lvl && PlayerPrefs.GetInt(this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].pPrefs_key_work) < this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].need_work_lvl)
            {
                unmet_demands++;
            }
            if (this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].b_vehicle && PlayerPrefs.GetInt("buy_car") != 1)
            {
                unmet_demands++;
            }
            if (this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].b_clothes && PlayerPrefs.GetInt(this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].pPrefs_key_clothes) != 1)
            {
                unmet_demands++;
            }
            if (this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].b_clothes2 && PlayerPrefs.GetInt(this.phone_work_info_elements[id_work_check].lvl_demands[this.phone_work_info_elements[id_work_check].cur_lvl].pPrefs_key_clothes2) != 1)
            {
                unmet_demands++;
            }
        }
        return unmet_demands > 0;
    }

    public void Take_message_phone_work(string id_name)
    {
        int id_work = 0;
        int exp_add = 0;
        int.TryParse(id_name.Remove(2, id_name.Length - 2), out id_work);
        int.TryParse(id_name.Remove(0, id_name.Length - 3), out exp_add);
        this.phone_work_info_elements[id_work].cur_lvl = PlayerPrefs.GetInt(this.phone_work_info_elements[id_work].pprefs_key_job + "lvl");
        float exp = PlayerPrefs.GetFloat(this.phone_work_info_elements[id_work].pprefs_key_job + "exp") + exp_add;
        float exp_need = this.phone_work_info_elements[id_work].experiense_start;
        for (int i = 0; i < this.phone_work_info_elements[id_work].cur_lvl; i++)
        {
            exp_need *= this.phone_work_info_elements[id_work].experiense_multipler;
        }
        if (exp >= exp_need)
        {
            if (!this.Check_work_demands(id_work))
            {
                this.phone_work_info_elements[id_work].cur_lvl++;
                PlayerPrefs.SetInt(this.phone_work_info_elements[id_work].pprefs_key_job + "lvl", this.phone_work_info_elements[id_work].cur_lvl);
                PlayerPrefs.SetFloat(this.phone_work_info_elements[id_work].pprefs_key_job + "exp", exp - exp_need);
                this.scr_UI_element.Congratulation(4, 0, id_work);
            }
            else
            {
                PlayerPrefs.SetFloat(this.phone_work_info_elements[id_work].pprefs_key_job + "exp", exp_need - 1f);
            }
        }
        else
        {
            PlayerPrefs.SetFloat(this.phone_work_info_elements[id_work].pprefs_key_job + "exp", exp);
        }
    }

    public void Button_ShowBigMap()
    {
        LongClass.mInstance.post_show_inter(-1, 0L, 2);
       
            if (panels.bigMap.activeSelf)
            {
                StartCoroutine(ShowBigMap(false));
            }
            else
            {
                int @int = PlayerPrefs.GetInt("load_number_click");
                if(@int == 5)
                {
                if(PlayerPrefs.GetInt("noAds") == 0)
                   MobileAdsScr.AdsBuild.ShowInterstitial();
                    PlayerPrefs.SetInt("load_number_click", 0);
                }
                else
                {
                    if(@int==4 && PlayerPrefs.GetInt("noAds") == 0)
                    MobileAdsScr.AdsBuild.RequestInterstitial();
                    @int++;
                    PlayerPrefs.SetInt("load_number_click",@int);
                }
               
            StartCoroutine(ShowBigMap(true));
                
            }
        
    }
    int count_rate_panel = 3;

    IEnumerator ShowBigMap(bool active)
    {
        if(active == false)
            panels.phone_icons.Play("Null");

        yield return new WaitForSecondsRealtime(0f);


        if (active)
        {
            this.panels.text_phone_advise.CrossFadeAlpha(0, 0,true);

        }
        this.scr_Map_manager.Hide(active);

        if (active == false)
        {
           
            this.scr_gta_start.Start_anim();
        }

        
        if (active == true && PlayerPrefs.GetInt("isRating") == 0 && PlayerPrefs.GetInt("Story_mission") >= 5 )
        {
            count_rate_panel--;
            if (count_rate_panel <= 0)
            {
                count_rate_panel = 15;
                App_SMS.Active_SMS(4);
            }

        }
       

        if (active == true)
            this.Button_phone(-2);
        GetComponent<Camera>().farClipPlane = (!active ? 200f : 0.11f);
        this.panels.aim_descriptions.SetActive(active);

        this.mapUI.bigMapView.transform.position = this.curPosBigMap;
        this.mapUI.bigMapView.enabled = active;
        this.mapUI.miniMapView.enabled = !active;

        if (!active && this.mapUI.mapPlane.GetComponent<MoveMap>())
        {
            this.mapUI.mapPlane.GetComponent<MoveMap>().enabled = false;
        }
        if (active)
        {
            if (this.scr_PlayerCamera.enabled)
            {
                this.isPlayerCamera = true;
            }
            if (this.scr_VehicleCamera.enabled)
            {
                this.isVehicleCamera = true;
            }
            this.scr_PlayerCamera.enabled = false;
            this.scr_VehicleCamera.enabled = false;
        }
        else
        {
            if (this.isPlayerCamera)
            {
                this.scr_PlayerCamera.enabled = true;
            }
            if (this.isVehicleCamera)
            {
                this.scr_VehicleCamera.enabled = true;
            }
            this.isPlayerCamera = false;
            this.isVehicleCamera = false;
        }
        if (this.panels.playerControl)
        {
            this.panels.playerControl.SetActive(!active);
        }
        if (this.panels.vehicleControl)
        {
            this.panels.vehicleControl.SetActive(!active);
        }
        if (active)
        {
            for (int i = 0; i < mapUI.radar_source.Count; i++)
            {
                mapUI.radar_source[i].radar_icon.position = new Vector3
                    (mapUI.radar_source[i].target.position.x, mapUI.mapPlane.position.y + 5, mapUI.radar_source[i].target.position.z);
                mapUI.radar_source[i].radar_icon.rotation = mapUI.miniMapView.transform.rotation;
            }

            mapUI.mini_map_black.gameObject.SetActive(true);
        }
        else if (!scr_UI_element.temp_room)
        {
            mapUI.mini_map_black.gameObject.SetActive(false);
        }

        if (active)
        {
            phone_work_info_source_demands.text_time_mobile.text = (((int)UI_element.time_world_h >= 10) ? string.Empty + UI_element.time_world_h : "0" + UI_element.time_world_h) 
                + ":" + (((int)UI_element.time_world_m >= 10) ? string.Empty + (int)UI_element.time_world_m : "0" + (int)UI_element.time_world_m);
        }
        panels.bigMap.SetActive(active);

        Time.timeScale = (!active ? 1f : 0f);
  
    }

    public void MapSize(float value)
    {
        mapUI.bigMapView.orthographicSize += value;
    }

    public void Recalculate_length_RectTransform(RectTransform rectTransform)
    {
        float height = 0f;
        GridLayoutGroup grid = rectTransform.GetComponent<GridLayoutGroup>();
        for (int i = 1; i < rectTransform.transform.childCount; i++)
        {
            if (rectTransform.transform.GetChild(i).gameObject.activeSelf)
            {
                height += grid.cellSize.y + grid.spacing.y;
            }
        }
        height += grid.padding.top;
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
        rectTransform.anchoredPosition = Vector2.zero;
    }

    // ======================================== RADAR SECTION ========================================

    public void Add_Radar_Target(Radar_target _Radar_target)
    {
        mapUI.radar_source.Add(_Radar_target.radar_source);
        mapUI.radar_source[mapUI.radar_source.Count - 1].target = _Radar_target.transform;
        mapUI.radar_source[mapUI.radar_source.Count - 1].radar_icon = new GameObject().transform;
        mapUI.radar_source[mapUI.radar_source.Count - 1].radar_icon.name = "Radar_Target___" + _Radar_target.gameObject.name;
        mapUI.radar_source[mapUI.radar_source.Count - 1].radar_icon.gameObject.AddComponent<SpriteRenderer>().sprite = mapUI.radar_source[mapUI.radar_source.Count - 1].sprite;
        mapUI.radar_source[mapUI.radar_source.Count - 1].radar_icon.gameObject.layer = 9;
        mapUI.radar_source[mapUI.radar_source.Count - 1].radar_icon.GetComponent<SpriteRenderer>().sortingOrder = _Radar_target.radar_source.sortingOrder;
        mapUI.radar_source[mapUI.radar_source.Count - 1].radar_icon.rotation = Quaternion.Euler(90, 0, 0);
        mapUI.radar_source[mapUI.radar_source.Count - 1].radar_icon.localScale = _Radar_target.radar_source.scale;

        _Radar_target.radar_source.id_radar = mapUI.radar_source.Count - 1;
        _Radar_target.radar_source.radar_icon = mapUI.radar_source[mapUI.radar_source.Count - 1].radar_icon;
    }

    public void Unhide_Radar_Target(int id_target)
    {
        mapUI.radar_source[id_target].radar_icon.gameObject.SetActive(true);
    }

    public void Hide_Radar_Target(int id_target)
    {
        mapUI.radar_source[id_target].radar_icon.gameObject.SetActive(false);
    }

    public void Remove_Radar_Target(int id_target)
    {
        if (mapUI.radar_source[id_target].radar_icon != null)
        {
            Destroy(mapUI.radar_source[id_target].radar_icon.gameObject);
            for (int i  = 0; i < mapUI.radar_source.Count; i++)
            {
                if (i > id_target)
                    mapUI.radar_source[i].id_radar--;
            }
            mapUI.radar_source.RemoveAt(id_target);
        }
    }

    public void Anim_Pickup_hands(int id_value)
    {
        if (player)
        {
            if (!anim_player)
                anim_player = player.GetComponent<Animator>();
            anim_player.SetInteger("Pickup_hands", id_value);
        }
    }

    private Animator anim_player;

    // ========================= Find and Rename phone_work_info_element source in editor =========================

    [ContextMenu("Ph_w_i_e create find sources")]
    public void Find_elements()
    {
        for (int i = 0; i < this.phone_work_info_elements.Length; i++)
        {
            this.phone_work_info_elements[i].source.image_arrow = this.phone_work_info_elements[i].source.panels_father.transform.Find("Button_Arrow").Find("Image_Arrow").GetComponent<Image>();
            this.phone_work_info_elements[i].source.image_work_icon = this.phone_work_info_elements[i].source.panels_father.transform.Find("Icon").Find("image_work_icon").GetComponent<Image>();
            this.phone_work_info_elements[i].source.text_work_name = this.phone_work_info_elements[i].source.panels_father.transform.Find("Icon").Find("Text_works").GetComponent<Text>();
            this.phone_work_info_elements[i].source.text_work_lvl = this.phone_work_info_elements[i].source.panels_father.transform.Find("Line_fon").Find("Text_lvl").GetComponent<Text>();
            this.phone_work_info_elements[i].source.text_work_progres = this.phone_work_info_elements[i].source.panels_father.transform.Find("Line_fon").Find("Text_progress").GetComponent<Text>();
            this.phone_work_info_elements[i].source.image_cur_lvl = this.phone_work_info_elements[i].source.panels_father.transform.Find("Line_fon").Find("Line_promotion").GetComponent<Image>();
        }
        this.phone_work_info_source_demands.text_promo_needed = this.panels.phone_works.GetComponent<ScrollRect>().content.transform.Find("Demands_name").transform.Find("text_promo_needed").GetComponent<Text>();
        this.phone_work_info_source_demands.image_promo_up = this.panels.phone_works.GetComponent<ScrollRect>().content.transform.Find("Demands_name").transform.Find("image_promo_up").GetComponent<Image>();
        this.phone_work_info_source_demands.text_characteristic_needed = this.phone_work_info_panels_demands[1].transform.Find("Line_fon").Find("text_characteristic_needed").GetComponent<Text>();
        this.phone_work_info_source_demands.image_char_line_needed = this.phone_work_info_panels_demands[1].transform.Find("Line_fon").Find("image_char_line_needed").GetComponent<Image>();
        this.phone_work_info_source_demands.text_characteristic_value_needed = this.phone_work_info_panels_demands[1].transform.Find("Line_fon").Find("text_characteristic_value").GetComponent<Text>();
        this.phone_work_info_source_demands.text_characteristic2_needed = this.phone_work_info_panels_demands[2].transform.Find("Line_fon").Find("text_characteristic_needed").GetComponent<Text>();
        this.phone_work_info_source_demands.image_char2_line_needed = this.phone_work_info_panels_demands[2].transform.Find("Line_fon").Find("image_char_line_needed").GetComponent<Image>();
        this.phone_work_info_source_demands.text_characteristic2_value_needed = this.phone_work_info_panels_demands[2].transform.Find("Line_fon").Find("text_characteristic_value").GetComponent<Text>();
        this.phone_work_info_source_demands.text_licence_needed = this.phone_work_info_panels_demands[3].transform.Find("Icon").Find("text_licence_needed").GetComponent<Text>();
        this.phone_work_info_source_demands.image_licence_needed = this.phone_work_info_panels_demands[3].transform.Find("Icon").Find("image_licence_needed").GetComponent<Image>();
        this.phone_work_info_source_demands.text_work_lvl_needed = this.phone_work_info_panels_demands[4].transform.Find("Icon").Find("text_work_lvl_needed").GetComponent<Text>();
        this.phone_work_info_source_demands.image_work_lvl_needed = this.phone_work_info_panels_demands[4].transform.Find("Icon").Find("image_work_lvl_needed").GetComponent<Image>();
        this.phone_work_info_source_demands.text_vehicle_needed = this.phone_work_info_panels_demands[5].transform.Find("Icon").Find("text_vehicle_needed").GetComponent<Text>();
        this.phone_work_info_source_demands.image_vehicle_needed = this.phone_work_info_panels_demands[5].transform.Find("Icon").Find("image_vehicle_needed").GetComponent<Image>();
        this.phone_work_info_source_demands.text_clothes_needed = this.phone_work_info_panels_demands[6].transform.Find("Icon").Find("text_clothes_needed").GetComponent<Text>();
        this.phone_work_info_source_demands.image_clothes_needed = this.phone_work_info_panels_demands[6].transform.Find("Icon").Find("image_clothes_needed").GetComponent<Image>();
        this.phone_work_info_source_demands.text_clothes2_needed = this.phone_work_info_panels_demands[7].transform.Find("Icon").Find("text_clothes_needed").GetComponent<Text>();
        this.phone_work_info_source_demands.image_clothes2_needed = this.phone_work_info_panels_demands[7].transform.Find("Icon").Find("image_clothes_needed").GetComponent<Image>();

        Recalculate_length_RectTransform(this.panels.phone_works.GetComponent<ScrollRect>().content);
    }

    [ContextMenu("Rename_work_info_elements")]
    public void Rename_work_info_elements()
    {
        for (int i = 0; i < this.phone_work_info_elements.Length; i++)
        {
			this.phone_work_info_elements[i].source.text_work_name.text = this.phone_work_info_elements[i].name;
			this.phone_work_info_elements[i].source.image_work_icon.sprite = this.phone_work_info_elements[i].sprite_icon_work;
		}
    }

    // ========================= Data holders edited in the inspector =========================

    [System.Serializable]
    public class Panels
    {
        public GameObject bigMap, miniMap, playerControl, vehicleControl, tachometer, aim_descriptions, button_get_in_vehicle;
        public Animator phone_icons;
        public GameObject phone_loop_load, phone_map, phone_driving_licencies, phone_works, phone_stats, phone_buildings, phone_sms, phone_bank, phone_calls;
        public Text text_phone_advise;
    }

    [System.Serializable]
    public class MapUI
    {
        public Camera bigMapView, miniMapView;
        public GameObject playerIcon;
        public Transform mapPlane;
        [HideInInspector] public Transform radar_helper;
        public List<Radar_Source> radar_source;
        public float radar_border_dist;
        public Image mini_map_black;
        public Button button_show_map;
    }

    [System.Serializable]
    public class VehicleUI
    {
        public Text speedText, gearText;
        public Image tachometerNeedle, barShiftGUI;
    }

    [System.Serializable]
    public class Work_info_element
    {
        [HideInInspector] public string name;
        public string name_localize_key;
        public string pprefs_key_job;
        public Sprite sprite_icon_work;
        public float experiense_start;
        public float experiense_multipler;
        [HideInInspector] public int cur_lvl;
        public Info_source source;
        [Tooltip("Demands for the next level, by the current level")]
        public Lvl_demand[] lvl_demands;

        [System.Serializable]
        public class Info_source
        {
            public GameObject panels_father;
            public Image image_arrow, image_work_icon, image_cur_lvl;
            public Text text_work_name, text_work_lvl, text_work_progres, text_not_received;
            public Behaviour fon_outline;
        }

        [System.Serializable]
        public class Lvl_demand
        {
            public bool b_char, b_char2, b_licence, b_work_lvl, b_vehicle, b_clothes, b_clothes2;
            public string pPrefs_key_char, pPrefs_key_char2, lk_name_char, lk_name_char2;
            public float f_need_char, f_need_char2;
            public string pPrefs_key_licencies, name_licence;
            public Sprite sprite_licencies;
            public string pPrefs_key_work, name_work;
            public int need_work_lvl;
            public Sprite sprite_work;
            public string name_vehicle;
            public string pPrefs_key_clothes, pPrefs_key_clothes2, descrc_closes, descrc_closes2, name_clothes, name_clothes2;
        }

        /// <summary>
        /// Refreshes the job's row from the saved level ("lvl") and experience ("exp", a float):
        /// the next level needs experiense_start * experiense_multipler ^ level.
        /// </summary>
        public void Show()
        {
            cur_lvl = PlayerPrefs.GetInt(pprefs_key_job + "lvl");
            float exp = PlayerPrefs.GetFloat(pprefs_key_job + "exp");
            float need = experiense_start;
            for (int i = 0; i < cur_lvl; i++)
            {
                need *= experiense_multipler;
            }
            bool isReceived = cur_lvl > 0 || exp > 0f;
            source.text_not_received.gameObject.SetActive(!isReceived);
            source.text_work_lvl.text = string.Empty + cur_lvl;
            source.text_work_progres.text = (int)exp + "/" + (int)need;
            source.image_cur_lvl.fillAmount = exp / need;
        }
    }

    [System.Serializable]
    public class Work_info_source_demands
    {
        public Localization_module[] localization_modules;
        public Text text_promo_needed, text_works, text_time_mobile;
        public Image image_promo_up;
        public Sprite[] sprites_promo_up;
        public Text text_characteristic_needed, text_characteristic_value_needed, text_characteristic2_needed, text_characteristic2_value_needed;
        public Image image_char_line_needed, image_char2_line_needed;
        public Text text_licence_needed, text_work_lvl_needed, text_vehicle_needed, text_clothes_needed, text_clothes2_needed;
        public Image image_licence_needed, image_work_lvl_needed, image_vehicle_needed, image_clothes_needed, image_clothes2_needed;
    }

    [System.Serializable]
    public class Stats_info_source
    {
        public string pprefs_key;
        public Image image_progres;
        public Text text_value;
    }

}
