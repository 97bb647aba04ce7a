/*
 * Runs a room edit mode in which the player picks, drags, rotates, places, buys, cancels or sells
 * furniture on a grid, and keeps each placed piece as a PlayerPrefs record. EditMode switches
 * between the edit camera and UI and the normal player camera. Update then either handles the
 * selected piece or watches for a click that selects one or a pending load request. A load request
 * comes through static fields that Load_object_from_resources fills and Update reads on a later
 * frame. Buttons call Buton_events with ids 0 to 5. Placing, moving and selling rewrite the
 * records that LoadAll rebuilds the rooms from at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Room_customizer : MonoBehaviour
{
    /// <summary>
    /// Taken from the main camera in Start. Its money text's canvas becomes the parent of the edit
    /// panel, and EditMode reaches the PlayerCamera and GameUI components through it.
    /// </summary>
    UI_element scr_UI_element;

    /// <summary>
    /// Update does nothing while this is false. EditMode flips it.
    /// </summary>
    public bool isEditMode;
    public Transform panel_editmode; //корневая панель с кнопками
    public Transform pos_camera; //Место куда камера перекачует в режиме редактирования
    public Warp_Room scr_Warp_Room; //Портал окружения
    /// <summary>
    /// Number of grid points on x and z. Only Generate_grid reads it.
    /// </summary>
    public Vector2 cell_count;
    /// <summary>
    /// Cell width on local x (x) and on local z (y). Update snaps the selected piece's local
    /// position to multiples of these values.
    /// </summary>
    public Vector2 cell_size;
    /// <summary>
    /// World position of the first grid corner used by Generate_grid.
    /// </summary>
    public Vector3 offset;
    public GameObject limites;
    /// <summary>
    /// Transform that is moved and snapped. Get_sources sets it to the selected piece's father.
    /// Update only handles a selection while it is non-null, and otherwise watches for clicks and
    /// load requests.
    /// </summary>
    Transform target;
    /// <summary>
    /// The selected piece's ray_box_mesh transform. Box casts start above it, and the button panel
    /// follows its screen position.
    /// </summary>
    Transform tar_box_cast;
    /// <summary>
    /// Highlight material handed to the selected piece through Take_material. Update tints it green
    /// or red by placement and pulses its alpha.
    /// </summary>
    public Material tar_mat;
    public Transform panel_butttons;
    public Image image_apply;
    public Text text_money_buy;
    public LayerMask layer_mask_big_appartments;
    public LayerMask layer_mask_set_obj;
    public LayerMask layer_mask_selection;
    /// <summary>
    /// Half extents of the placement box cast. Get_sources replaces this default with half the ray
    /// box mesh's local scale.
    /// </summary>
    Vector3 half_box = new Vector3(2.15f, .82f, 2.505f);
    public AudioSource aSource;
    public AudioClip[] clips;
    Type_apartment_room type_room;
    /// <summary>
    /// Mask used by every placement cast. It holds layer_mask_set_obj while a hanging item is
    /// selected and layer_mask_big_appartments for any other piece.
    /// </summary>
    public LayerMask temp_layer_mask;
    MeshRenderer meshRend_box_cast_hit; //Полочка на которую просиходит установка
    /// <summary>
    /// Shared by click selection, where it keeps the press hit, and by the large-furniture box
    /// cast, where it keeps the current floor or shelf hit.
    /// </summary>
    RaycastHit hit_box_cast;
    /// <summary>
    /// Grid-snapped local position of target, recomputed each frame. Placing writes it to target
    /// and saves it.
    /// </summary>
    Vector3 temp_pos;
    /// <summary>
    /// Target position at the start of a drag. It is paired with mouse_pos_old, the pointer ray
    /// origin at that moment.
    /// </summary>
    Vector3 target_pos_old;
    /// <summary>
    /// Pose at selection time. Cancel restores it for a piece that was already bought.
    /// </summary>
    Vector3 target_pos_start;
    Quaternion target_rot_start;
    Vector3 mouse_pos_old;
    /// <summary>
    /// Result of the last placement test. Placing (id 3) does nothing while it is false.
    /// </summary>
    bool isCanPlace;
    /// <summary>
    /// Direction of the alpha pulse on tar_mat: true moves toward 0.5, false toward 0.3.
    /// </summary>
    bool isColor_Up;
    bool isMoved;
    /// <summary>
    /// True for a piece spawned from a load request and not yet bought. Placing charges for it, and
    /// cancelling destroys it.
    /// </summary>
    bool isNewObj;
    /// <summary>
    /// True while a hanging item is selected. It switches the placement test from the
    /// large-furniture box cast to the shelf or holder checks.
    /// </summary>
    bool isEnable_raycast_place;
    
    /// <summary>
    /// Set on press and cleared on release, so a selection needs both a press and a release.
    /// </summary>
    bool isCheck_obj_click;

    /// <summary>
    /// Static camera glide toward a room. Add_Room_Sources starts it, and camera_rot moves the
    /// camera to new_pos_cam_room until it arrives.
    /// </summary>
    static bool isLerp_cam_to_Room;
    static Vector3 new_pos_cam_room;
    Room_furniture scr_Room_furniture;
    /// <summary>
    /// Holder the selected hanging item was taken from. Cancel hangs the item back on it.
    /// </summary>
    Room_furniture set_holder_start;

    /// <summary>
    /// Last button id passed to Buton_events. Panning, rotating and click selection run only while
    /// it is -1.
    /// </summary>
    int cur_event;

    /// <summary>
    /// Static load request: prefab path, price and material name. Update consumes it when isloadRes
    /// is set and nothing is selected.
    /// </summary>
    public static string load_path;
    public static bool isloadRes;
    public static int cost;
    public static string load_name_material;
    /// <summary>
    /// Room that is currently active. Its floor and object panel are shown, and new pieces are
    /// parented to it.
    /// </summary>
    public static Room_Sources scr_Room_Sources;
    /// <summary>
    /// Action buttons. Index 4 is shown only when the selected piece is already bought.
    /// </summary>
    public Transform[] buttons_action;
    /// <summary>
    /// Indexed by a piece's type_room value minus one. An enum's GetHashCode returns its underlying
    /// int, so a room type of 1 maps to index 0.
    /// </summary>
    public Room_Sources[] rooms;
    /// <summary>
    /// List order matches the saved record index, so furn_lar0 is element 0. The little list does
    /// the same with furn_lit keys.
    /// </summary>
    public System.Collections.Generic.List<Room_furniture> l_room_furniture_large;
    public System.Collections.Generic.List<Room_furniture> l_room_furniture_little;

    /// <summary>
    /// Camera pivot. Panning moves it together with the camera, two-finger rotation orbits the
    /// camera around it, and new pieces spawn at it.
    /// </summary>
    public Transform camera_point_tr;
    Transform camera_main_tr;
    float deltaRotation;
    float old_rotation;
    Vector3 old_touch_pos;
    /// <summary>
    /// Corners that bound the pivot on x and z while panning.
    /// </summary>
    public Transform cam_min, cam_max;

    /// <summary>
    /// Grid helper objects built by Generate_grid.
    /// </summary>
    [HideInInspector]public Transform cell_parent;
    [HideInInspector] public Transform cell_parent_x;
    [HideInInspector] public Transform cell_parent_y;
    [HideInInspector] public Transform[] points_x, points_x2, points_y, points_y2;
    /// <summary>
    /// Reused each frame to hold the first two touches.
    /// </summary>
    Touch[] touches = new Touch[2];
    public Color gizmo_color = Color.blue;
    void Start()
    {
        // Starts with the large-furniture mask, since no hanging item is selected yet.
        temp_layer_mask = layer_mask_big_appartments;
        scr_UI_element = Camera.main.GetComponent<UI_element>();
        camera_main_tr = Camera.main.transform;
        // Moves the edit panel's parent under the UI canvas that holds the money text, then resets
        // its position, scale and anchor and puts it at sibling index 2 to fix its draw order.
        panel_editmode.parent.SetParent (scr_UI_element.text_player_money.transform.parent.parent);
        panel_editmode.parent.transform.localPosition = Vector3.zero;
        panel_editmode.parent.transform.SetSiblingIndex(2);
        panel_editmode.parent.localScale = new Vector3(1, 1, 1);
        panel_editmode.parent.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        panel_editmode.parent.gameObject.SetActive(true);

        // Rebuilds every saved piece before the player can edit.
        LoadAll();
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame in edit mode, the camera is handled first. With a selection, the piece is
        // then dragged, snapped, tested and tinted. Without one, clicks and load requests are
        // handled instead.
        if (isEditMode)
        {
            camera_rot();
            if (target)
            {
                // Set by button 0 and cleared by button 1.
                if (isMoved)
                {
                    Ray ray;
                    Vector3 position;
                    
                    // Pointer motion is read as the change in ray origin and scaled by 133. For
                    // example, an origin shift of 0.01 on x moves the piece 1.33 units.
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    position = ray.origin;
                    Vector3 drag_pos = new Vector3();
                    drag_pos.x = target_pos_old.x + (position.x - mouse_pos_old.x) * 133;
                    drag_pos.y = target_pos_old.y;

                    RaycastHit hit_ray_other;
                    // For a hanging item, a ray from 8 units above the box finds the surface under
                    // it. A hit on layer 13 is accepted only when its parent's Room_furniture is
                    // an apartment_set. Any other surface is accepted at its height.
                    if (isEnable_raycast_place)
                        if (Physics.Raycast(tar_box_cast.position + Vector3.up * 8, Vector3.down, out hit_ray_other, 100, temp_layer_mask))
                        {
                            if (hit_ray_other.collider.gameObject.layer == 13)//Set_otj
                            {
                                Room_furniture scr_big = hit_ray_other.collider.transform.parent.GetComponent<Room_furniture>();

                                // When the parent has no Room_furniture, neither isCanPlace nor
                                // the height changes this frame.
                                if (scr_big)
                                    if (scr_big.type == Room_furniture.Type_apartment.apartment_set)
                                    {
                                        drag_pos.y = hit_ray_other.point.y;
                                        image_apply.color = new Color(image_apply.color.r, image_apply.color.g, image_apply.color.b, 0.509f);
                                        isCanPlace = true;
                                    }
                                    else
                                    {
                                        image_apply.color = new Color(image_apply.color.r, image_apply.color.g, image_apply.color.b, 0.05f);
                                        isCanPlace = false;
                                    }
                            }
                            else
                            {
                                drag_pos.y = hit_ray_other.point.y;
                                image_apply.color = new Color(image_apply.color.r, image_apply.color.g, image_apply.color.b, 0.509f);
                                isCanPlace = true;
                            }
                        }


                    // Height stays at target_pos_old.y unless the ray set it, so dragging a large
                    // piece keeps its height.
                    drag_pos.z = target_pos_old.z + (position.z - mouse_pos_old.z) * 133;
                    target.position = drag_pos;
                }
                // Snaps on local axes. With cell_size (2, 2), a local x of 3.1 gives round(1.55) =
                // 2, so the snapped x is 4. The height is not snapped.
                temp_pos.x = Mathf.RoundToInt(target.localPosition.x / cell_size.x) * cell_size.x;
                temp_pos.y = target.localPosition.y;
                temp_pos.z = Mathf.RoundToInt(target.localPosition.z / cell_size.y) * cell_size.y;

                // While dragging, the piece follows the pointer unsnapped. After release it glides
                // toward the snapped point at rate deltaTime * 10.
                if (!isMoved)
                    target.localPosition = Vector3.Lerp(target.localPosition, temp_pos, Time.deltaTime * 10);

                // Working copy of the tint. Its red and green are set by the test below, and it is
                // written back after the alpha pulse.
                Color c = tar_mat.color;

                // Hanging-item test: the box cast down must hit either an apartment_set holder on
                // layer 13 or the collider named Place_flor. The piece is then moved to the hit
                // height.
                if (isEnable_raycast_place)
                {
                    RaycastHit hit;
                    Vector3 pos;
                    pos.x = target.position.x;
                    pos.y = target.position.y;
                    pos.z = target.position.z;

                    
                    if (Physics.BoxCast(tar_box_cast.position + Vector3.up * 8, half_box, Vector3.down, out hit, target.rotation, 100, temp_layer_mask))
                    {
                        if (hit.collider.gameObject.layer == 13)//Set_otj
                        {
                            Room_furniture scr_big = hit.collider.transform.parent.GetComponent<Room_furniture>();
                            
                            if (scr_big)
                                if (scr_big.type == Room_furniture.Type_apartment.apartment_set)
                                {
                                    c.r = 0f;
                                    c.g = 1f;
                                    // A holder hit sets the height whether or not it accepts the
                                    // item, so the item still sits on it while shown red.
                                    pos.y = hit.point.y;
                                    image_apply.color = new Color(image_apply.color.r, image_apply.color.g, image_apply.color.b, 0.509f);
                                    isCanPlace = true;
                                }
                                else
                                {
                                    c.r = 1f;
                                    c.g = 0f;
                                    pos.y = hit.point.y;
                                    image_apply.color = new Color(image_apply.color.r, image_apply.color.g, image_apply.color.b, 0.05f);
                                    isCanPlace = false;
                                }
                        }
                        else if (hit.collider.name == "Place_flor")
                        {
                            c.r = 0f;
                            c.g = 1f;
                            pos.y = hit.point.y;
                            image_apply.color = new Color(image_apply.color.r, image_apply.color.g, image_apply.color.b, 0.509f);
                            isCanPlace = true;
                        }
                        else
                        {
                            c.r = 1f;
                            c.g = 0f;
                            image_apply.color = new Color(image_apply.color.r, image_apply.color.g, image_apply.color.b, 0.05f);
                            isCanPlace = false;
                        }


                    }
                    else
                    {
                        c.r = 1f;
                        c.g = 0f;
                        image_apply.color = new Color(image_apply.color.r, image_apply.color.g, image_apply.color.b, 0.05f);
                        isCanPlace = false;

                    }

                    // Only y changes here. The x and z values are the ones target already had.
                    target.position = pos;

                }
                else
                {
                    // Large-furniture test: placement is allowed only when the box cast's first
                    // hit is the collider named Place_flor. Any other hit shows the ray box and,
                    // for layer 21, highlights the shelf that was hit.
                    if (Physics.BoxCast(tar_box_cast.position + Vector3.up * 8, half_box, Vector3.down, out hit_box_cast, target.rotation, 100, temp_layer_mask))
                    {
                        if (hit_box_cast.collider.name == "Place_flor")
                        {

                            // On a valid floor the ray box mesh is hidden. It is shown again as
                            // soon as the box hits something else.
                            if (scr_Room_furniture.ray_box_mesh.enabled)
                                scr_Room_furniture.ray_box_mesh.enabled = false;

                            c.r = 0f;
                            c.g = 1f;
                            image_apply.color = new Color(image_apply.color.r, image_apply.color.g, image_apply.color.b, 0.509f);
                            isCanPlace = true;
                        }
                        else
                        {
                            c.r = 1f;
                            c.g = 0f;
                            image_apply.color = new Color(image_apply.color.r, image_apply.color.g, image_apply.color.b, 0.05f);

                            if (!scr_Room_furniture.ray_box_mesh.enabled)
                            {
                                scr_Room_furniture.ray_box_mesh.enabled = true;

                                if (hit_box_cast.collider.gameObject.layer == 21)
                                {
                                    //Подсвечиваем полочку на которую повешена вещь
                                    meshRend_box_cast_hit = hit_box_cast.collider.GetComponent<MeshRenderer>();

                                    if (meshRend_box_cast_hit)
                                        meshRend_box_cast_hit.enabled = true;
                                }

                            }
                            isCanPlace = false;
                        }

                        // Keeps exactly one layer-21 shelf highlighted. When the hit moves to
                        // another shelf, the old one is switched off first.
                        if (hit_box_cast.collider.gameObject.layer == 21)
                        {

                            if(meshRend_box_cast_hit)
                            {
                                //Если луч коснулся полочки которая не равна полочке которую касались раньше
                                if (hit_box_cast.collider.gameObject != meshRend_box_cast_hit.gameObject)
                                {
                                    //Отключаем подсветку упирающейся полочки
                                    meshRend_box_cast_hit.enabled = false;
                                    meshRend_box_cast_hit = hit_box_cast.collider.GetComponent<MeshRenderer>();
                                    //Подсвечиваем полочку на которую повешена вещь
                                    if (meshRend_box_cast_hit)
                                        meshRend_box_cast_hit.enabled = true;
                                }
                            }
                            else
                            {
                                //Подсвечиваем полочку на которую повешена вещь
                                meshRend_box_cast_hit = hit_box_cast.collider.GetComponent<MeshRenderer>();

                                if (meshRend_box_cast_hit)
                                    meshRend_box_cast_hit.enabled = true;
                            }
                           
                           

                        }
                        else
                        {
                            //Если луч не косается полочки отключаем подсвечивание полки на которую повешена вещь
                            if (meshRend_box_cast_hit)
                            {
                                // Dropping the reference lets a later shelf hit start a fresh
                                // highlight.
                                meshRend_box_cast_hit.enabled = false;
                                meshRend_box_cast_hit = null;
                            }
                        }

                    }
                    else
                    {
                        c.r = 1f;
                        c.g = 0f;
                        image_apply.color = new Color(image_apply.color.r, image_apply.color.g, image_apply.color.b, 0.05f);
                        isCanPlace = false;
                    }
                }
                // Keeps the action buttons over the piece on screen.
                Vector2 newPos = Camera.main.WorldToScreenPoint(tar_box_cast.transform.position);
                panel_butttons.position = newPos;
              
                // Pulses alpha between about 0.3 and 0.5. Each Lerp only approaches its target, so
                // the direction flips at 0.48 and 0.32 to keep the pulse going.
                c.b = 0f;
                if (isColor_Up)
                {
                    c.a = Mathf.Lerp(c.a, 0.5f, Time.deltaTime * 3);

                    if(c.a > 0.48f)
                        isColor_Up = false;
                }
                else
                {
                    c.a = Mathf.Lerp(c.a, 0.3f, Time.deltaTime * 3);

                    if (c.a < 0.32f)
                        isColor_Up = true;
                }
              
                tar_mat.color = c;
                // Any load request that arrives while a piece is selected is cleared here and
                // never spawns.
                isloadRes = false;
            }
            else
            {
                // Press: the hit is kept in hit_box_cast for comparison on release.
                if (cur_event == -1)
                    if (!isCheck_obj_click)
                        if (Input.GetMouseButtonDown(0))
                        {
                            Ray ray_current;
                            ray_current = Camera.main.ScreenPointToRay(Input.mousePosition);

                            if (Physics.Raycast(ray_current, out hit_box_cast, 100, layer_mask_selection))
                            {

                            }
                            isCheck_obj_click = true;
                        }
                // Release: a piece is selected only when the release ray hits the same collider as
                // the press. A press that ends on another object selects nothing.
                if (isCheck_obj_click)
                    if (Input.GetMouseButtonUp(0))
                    {
                        Ray ray_current;
                        ray_current = Camera.main.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit;


                        if (Physics.Raycast(ray_current, out hit, 100, layer_mask_selection))
                        {
                            if (hit_box_cast.collider == hit.collider)
                            {
                                // Room_furniture is looked up on the collider's parent.
                                scr_Room_furniture = hit_box_cast.collider.transform.parent.GetComponent<Room_furniture>();

                                if (scr_Room_furniture)
                                {
                                    // Selecting a piece from another room hides the old room's
                                    // floor and panel and shows the new one.
                                    if (scr_Room_Sources != rooms[scr_Room_furniture.type_room.GetHashCode() - 1])
                                    {
                                        if (scr_Room_Sources)
                                        {
                                            scr_Room_Sources.flor.SetActive(false);
                                            scr_Room_Sources.panel_object.SetActive(false);
                                        }

                                        scr_Room_Sources = rooms[scr_Room_furniture.type_room.GetHashCode() - 1];
                                        scr_Room_Sources.flor.SetActive(true);
                                        scr_Room_Sources.panel_object.SetActive(true);
                                    }

                                    Get_sources();

                                    // Plays clips[2], the same clip played after a move is placed.
                                    aSource.clip = clips[2];
                                    aSource.Play();


                                    if (scr_Room_furniture.type == Room_furniture.Type_apartment.Set_obj)
                                    {
                                        //Выбрана вешалка
                                        temp_layer_mask = layer_mask_set_obj;
                                        isEnable_raycast_place = true;

                                        // Picking up a hanging item first detaches it from the
                                        // holder it hangs on; Cancel hangs it back there.
                                        set_holder_start = scr_Room_furniture.set_objects.Count > 0 ? scr_Room_furniture.set_objects[0] : null;
                                        if (set_holder_start)
                                            set_holder_start.Remove_set_obj(scr_Room_furniture);
                                    }
                                    else
                                    {
                                        //Любая мебель
                                        temp_layer_mask = layer_mask_big_appartments;
                                        isEnable_raycast_place = false;

                                    }
                                }
                            }



                        }
                        isCheck_obj_click = false;
                    }


                // Spawns a requested piece. An unbought piece still referenced is destroyed first,
                // while a bought one stays. This path needs an active room, since the new piece is
                // parented to scr_Room_Sources.
                if (isloadRes)
                {
                    if (scr_Room_furniture)
                        if (!scr_Room_furniture.isBuyed)
                            Destroy(scr_Room_furniture.gameObject);

                    scr_Room_furniture = (Instantiate(Resources.Load(load_path)) as GameObject).GetComponent<Room_furniture>();

                    // An empty material name keeps the prefab's own material. The name is cleared
                    // so the next request starts empty.
                    if (load_name_material != string.Empty)
                        scr_Room_furniture.Set_new_material(Resources.Load("Prefabs/Room_customization/Materials/" + load_name_material, typeof(Material)) as Material);

                    load_name_material = string.Empty;
                    Get_sources();
                    scr_Room_furniture.Enable_anim();
                    target.parent = scr_Room_Sources.transform;
                    // New pieces appear at the camera pivot and take the room's instance_place
                    // rotation.
                    target.position = camera_point_tr.position;
                    target.rotation = scr_Room_Sources.instance_place.rotation;
                    isNewObj = true;
                    isloadRes = false;
                    tar_mat.color = Color.green;

                    if (scr_Room_furniture.type == Room_furniture.Type_apartment.Set_obj)
                    {
                        //Выбрана вешалка
                        temp_layer_mask = layer_mask_set_obj;
                        isEnable_raycast_place = true;
                    }
                    else
                    {
                        //Любая мебель
                        temp_layer_mask = layer_mask_big_appartments;
                        isEnable_raycast_place = false;

                    }


                    // Turns the new piece toward the camera using the camera's position in the
                    // piece's space. The axis with the larger absolute value decides. Local (5, 0,
                    // -2) gives Rotate(180). Local (1, 0, -4) gives Rotate(-90). Equal magnitudes
                    // leave the piece unturned.
                    Vector3 camera_local = target.InverseTransformPoint(camera_main_tr.position);
                    Vector3 camera_local_abs = new Vector3(Mathf.Abs(camera_local.x), 0, Mathf.Abs(camera_local.z));

                    if (camera_local_abs.x > camera_local_abs.z)
                    {
                        if (camera_local.x > 0)
                        {
                            scr_Room_furniture.Rotate(180);
                        }

                    }
                    else if (camera_local_abs.x < camera_local_abs.z)
                    {
                        if (camera_local.z > 0)
                        {
                            scr_Room_furniture.Rotate(90);
                        }
                        else
                        {
                            scr_Room_furniture.Rotate(-90);
                        }
                    }


                }


            }
        }
    }

    /// <summary>
    /// Binds the selection in scr_Room_furniture to this controller. It must run after that field
    /// is set. It also records the start pose that Cancel restores.
    /// </summary>
    void Get_sources()
    {
          if (scr_Room_furniture.isBuyed)
        {
            buttons_action[4].gameObject.SetActive(true);
        }
        else
        {
            buttons_action[4].gameObject.SetActive(false);
        }

        scr_Room_furniture.Take_material(tar_mat);
        target = scr_Room_furniture.father;
        tar_box_cast = scr_Room_furniture.ray_box_mesh.transform;
        // Box cast half extents follow the ray box mesh. A local scale of (4, 1, 5) gives (2, 0.5,
        // 2.5).
        half_box = tar_box_cast.localScale / 2;
        panel_butttons.gameObject.SetActive(true);
        Vector2 newPos = Camera.main.WorldToScreenPoint(tar_box_cast.transform.position);
        panel_butttons.position = newPos;
        target_pos_start = target.position;
        target_rot_start = target.rotation;
    }

    /// <summary>
    /// Button ids: 0 starts a drag, 1 ends it, 2 rotates by 90 degrees, 3 places or buys, 4
    /// cancels, 5 sells. The id is stored in cur_event whatever its value.
    /// </summary>
    public void Buton_events(int id_event)
    {
        cur_event = id_event;


        // Place, cancel and sell all end the selection, so the shelf highlight is cleared first.
        if (id_event == 3 | id_event == 4 | id_event == 5)
            if (meshRend_box_cast_hit)
            {
                meshRend_box_cast_hit.enabled = false;
                meshRend_box_cast_hit = null;
            }

        if (id_event == 0)
        {
            isMoved = true;
            target_pos_old = target.position;
            // Anchors for the drag math in Update.
            mouse_pos_old = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
        }
        if (id_event == 1)
        {
            isMoved = false;
        }
        if (id_event == 2)
        {
            aSource.clip = clips[0];
            aSource.Play();
            scr_Room_furniture.Rotate(90);

        }
        // Placing does nothing unless the last test allowed it. A new piece is charged its static
        // cost and appended to the saves. A moved piece overwrites its own record.
        if (id_event == 3)
        {
            if (isCanPlace)
            {

                if (isNewObj)
                {
                    //Расчет покупки по новому объекту
                    PlayerPrefs.SetInt("player_money", PlayerPrefs.GetInt("player_money") - cost);
                    scr_Room_furniture.cost = cost;
                    PlayerPrefs.SetString("id_complete_aim", "0404");
                    // Records are written before temp_pos is applied to target, and both use
                    // temp_pos, so the saved x and z match the final snapped position.
                    Save_one_furniture(scr_Room_furniture);
                }
                else
                {
                    Save_move(scr_Room_furniture);

                    // Hanging items on a large piece are saved in room space. Each is briefly
                    // moved to the piece's parent, saved, and put back under the piece.
                    if (scr_Room_furniture.type != Room_furniture.Type_apartment.Set_obj)
                    {
                        for (int i = 0; i < scr_Room_furniture.set_objects.Count; i++)
                        {
                            scr_Room_furniture.set_objects[i].transform.SetParent(scr_Room_furniture.transform.parent);
                            Save_move(scr_Room_furniture.set_objects[i]);
                            scr_Room_furniture.set_objects[i].transform.SetParent(scr_Room_furniture.transform);
                        }
                        target = scr_Room_furniture.transform;
                    }
                    aSource.clip = clips[2];
                    aSource.Play();
                }

                // Snaps the piece to the grid point last computed in Update.
                target.localPosition = temp_pos;

                RaycastHit hit_ray_other;

                // A hanging item is dropped onto whatever lies below its box collider, on any
                // layer. If that is a layer-13 holder with a Room_furniture, the item is added to
                // it.
                if (isEnable_raycast_place)
                    if (Physics.Raycast(scr_Room_furniture.box_collider.transform.position + Vector3.up * 8, Vector3.down, out hit_ray_other))
                    {
                        // The hit height is converted into the parent's space, since temp_pos is a
                        // local position.
                        temp_pos.y = target.parent.InverseTransformPoint(hit_ray_other.point).y;
                        target.localPosition = temp_pos;

                        if (hit_ray_other.collider.gameObject.layer == 13)//Set_otj
                        {
                            Room_furniture scr_big = hit_ray_other.collider.transform.parent.GetComponent<Room_furniture>();

                            if (scr_big)
                                scr_big.Add_set_obj(scr_Room_furniture);
                        }
                    }


                // From here on, the piece counts as owned, and the selection state is cleared.
                scr_Room_furniture.isBuyed = true;
                scr_Room_furniture.Take_material(null);
                panel_butttons.gameObject.SetActive(false);
                target = null;
                tar_box_cast = null;
                scr_Room_furniture = null;
                isNewObj = false;
            }

        }

        if (id_event == 4)//Отмена
            if (scr_Room_furniture)
            {
                aSource.clip = clips[1];
                aSource.Play();
                // Cancelling a moved item restores its start pose, on its holder if it hung on one.
                // Cancelling a new item destroys it, and no money is charged.
                if (isNewObj == false)
                {
                    target.position = target_pos_start;
                    target.rotation = target_rot_start;
                    if (isEnable_raycast_place && set_holder_start)
                        set_holder_start.Add_set_obj(scr_Room_furniture);
                    scr_Room_furniture.Take_material(null);
                }
                else
                {
                    // A new piece is removed by destroying its father, the object that was moved.
                    if (target)
                        Destroy(target.gameObject);
                }

                panel_butttons.gameObject.SetActive(false);
                target = null;
                tar_box_cast = null;
                scr_Room_furniture = null;
                isNewObj = false;
            }

        // Selling removes the piece and each item hanging on it from the records, refunds
        // cost_calc() to player_money, then destroys the piece.
        if (id_event == 5)
        {

            // Records are removed before Destroy_me, while the objects still exist to be re-saved.
            Unload_one_furniture(scr_Room_furniture);

            for (int i = 0; i < scr_Room_furniture.set_objects.Count; i++)
            {
                Unload_one_furniture(scr_Room_furniture.set_objects[i]);
            }


            cost = scr_Room_furniture.cost_calc();


            PlayerPrefs.SetInt("player_money", PlayerPrefs.GetInt("player_money") + cost);
            //Удаление объекта
            if (scr_Room_furniture)
                scr_Room_furniture.Destroy_me();

            panel_butttons.gameObject.SetActive(false);
            target = null;
            tar_box_cast = null;
            scr_Room_furniture = null;

        }
    }

    /// <summary>
    /// Queues a spawn. The path is relative to Prefabs/Room_customization in Resources. Update acts
    /// on it on a later frame, in edit mode, with nothing selected.
    /// </summary>
    public static void Load_object_from_resources(string res_path, int t_cost, string name_material)
    {
        load_path = "Prefabs/Room_customization/" + res_path;
        load_name_material = name_material;
        cost = t_cost;
        isloadRes = true;
    }

    /// <summary>
    /// Makes t_scr the active room and starts a camera glide toward it. The camera target is 6
    /// units out horizontally from the room's camera_rot_place, on the camera's side, and 10.5 up.
    /// </summary>
    public static void Add_Room_Sources(Room_Sources t_scr)
    {
        if (scr_Room_Sources)
        {
            scr_Room_Sources.flor.SetActive(false);
            scr_Room_Sources.panel_object.SetActive(false);
        }

        scr_Room_Sources = t_scr;
        scr_Room_Sources.flor.SetActive(true);
        scr_Room_Sources.panel_object.SetActive(true);
        Vector3 normal_vector = Camera.main.transform.position - scr_Room_Sources.camera_rot_place.position;
        normal_vector.y = 0;
        // ClampMagnitude only shortens the vector. A camera at (10, 20, 0) with the place at the
        // origin gives the direction (1, 0, 0) and the target (6, 10.5, 0). A horizontal distance
        // under 1 keeps the shorter offset.
        normal_vector = Vector3.ClampMagnitude(normal_vector, 1f);
        isLerp_cam_to_Room = true;
        new_pos_cam_room = scr_Room_Sources.camera_rot_place.position + normal_vector * 6 + Vector3.up * 10.5f;


        // If the camera is already there, it just turns to the room.
        if ((new_pos_cam_room - Camera.main.transform.position).sqrMagnitude < 0.1f)
            Camera.main.transform.LookAt(scr_Room_Sources.camera_rot_place.position);
    }

    /// <summary>
    /// Spreads the visible buttons evenly around a circle of radius 200. 360 / count_active is
    /// integer division. With 5 buttons the step is 72, and the first button sits at 52 degrees
    /// from the top, clockwise.
    /// </summary>
    void Alignment_circle()
    {
        // Counts active buttons first. The integer division below needs at least one, since zero
        // active buttons throws.
        int count_active = 0;

        for (int i = 0; i < buttons_action.Length; i++)
        {
            if (buttons_action[i].gameObject.activeSelf)
                count_active++;
        }
        float angle_y = 360 / count_active;

        // Active buttons keep their order in buttons_action.
        Transform[] buttons_action_temp = new Transform[count_active];
        int next_slot = 0;

        for (int i = 0; i < buttons_action.Length; i++)
        {
            if (buttons_action[i].gameObject.activeSelf)
            {
                buttons_action_temp[next_slot] = buttons_action[i];
                next_slot++;
            }
        }


        for (int i = 0; i < buttons_action_temp.Length; i++)
        {
            float f = angle_y * ((i + 1)) - 20;
            float ff = angle_y * ((i + 1)) - 20;
            // Sine for x and cosine for y put 0 degrees at the top and make angles grow clockwise.
            Vector3 dir = new Vector3(Mathf.Sin(f * Mathf.Deg2Rad), Mathf.Cos(ff * Mathf.Deg2Rad), 0);
            buttons_action_temp[i].transform.localPosition = dir * 200;
        }

    }

    /// <summary>
    /// Toggles edit mode. Entering parks the player camera target at the warp portal, disables
    /// PlayerCamera, hides the controls and moves the camera to pos_camera. Leaving restores those,
    /// clears any pending load and active room, and cancels the selection.
    /// </summary>
    public void EditMode()
    {
        isEditMode = !isEditMode;

        if (isEditMode)
        {
            scr_Warp_Room.Enable_warp(false);
            scr_UI_element.GetComponent<PlayerCamera>().target.position = scr_Warp_Room.transform.position;
            scr_UI_element.GetComponent<PlayerCamera>().target.rotation = scr_Warp_Room.transform.rotation;

            scr_UI_element.GetComponent<PlayerCamera>().enabled = false;
            panel_editmode.gameObject.SetActive(true);
            scr_UI_element.GetComponent<GameUI>().isHide_Controls = true;

            limites.SetActive(true);

            // The edit camera starts at pos_camera and clears to a flat color in place of the
            // skybox.
            camera_main_tr.position = pos_camera.position;
            camera_main_tr.rotation = pos_camera.rotation;
            Camera.main.clearFlags = CameraClearFlags.Color;
            scr_UI_element.anim_image_warp.Play("Locate_Disable");
        }
        else
        {

            panel_butttons.gameObject.SetActive(false);
            scr_UI_element.GetComponent<PlayerCamera>().enabled = true;

            panel_editmode.gameObject.SetActive(false);

            scr_UI_element.GetComponent<GameUI>().isHide_Controls = false;

            limites.SetActive(false);

            // The pivot takes the camera pose so the next edit session starts from here.
            camera_point_tr.position = camera_main_tr.position;
            camera_point_tr.rotation = camera_main_tr.rotation;
            Camera.main.clearFlags = CameraClearFlags.Skybox;

            // Drops any load request not yet spawned.
            cost = 0;
            isloadRes = false;

            if (scr_Room_Sources)
            {
                scr_Room_Sources.flor.SetActive(false);
                scr_Room_Sources.panel_object.SetActive(false);
                scr_Room_Sources = null;
            }

            // A piece still selected is cancelled: a new one goes, a bought one goes back.
            if (target)
            {
                Buton_events(4);
                // Buton_events stored 4 in cur_event. Resetting it to -1 allows panning and
                // selection in the next session.
                cur_event = -1;
            }
            scr_UI_element.anim_image_warp.Play("Locate_Disable");
        }
    }

    /// <summary>
    /// Returns the edit panel's parent under this object when the component is disabled while its
    /// GameObject stays active.
    /// </summary>
    private void OnDisable()
    {
        if (gameObject.activeSelf)
        if (panel_editmode)
                panel_editmode.parent.SetParent(transform);
    }

    /// <summary>
    /// Appends a bought piece to the list for its kind and writes its record at the new last index.
    /// The updated count is saved too. Convert_pos_to_string reads rotation, name, cost and
    /// material from target, so target must be the piece.
    /// </summary>
    void Save_one_furniture(Room_furniture t_furniture)
    {
        if (t_furniture.type == Room_furniture.Type_apartment.Set_obj)
        {
            l_room_furniture_little.Add(t_furniture);
            PlayerPrefs.SetInt("furniture_count_little", l_room_furniture_little.Count);
            PlayerPrefs.SetString("furn_lit" + (l_room_furniture_little.Count - 1).ToString(), Convert_pos_to_string(temp_pos));
        }
        else
        {
            l_room_furniture_large.Add(t_furniture);
            PlayerPrefs.SetInt("furniture_count_large", l_room_furniture_large.Count);
            PlayerPrefs.SetString("furn_lar" + (l_room_furniture_large.Count - 1).ToString(), Convert_pos_to_string(temp_pos));
        }
    }

    /// <summary>
    /// Overwrites the record at the piece's list index. For a hanging item, target is pointed at
    /// the item while its record is built, then set back to the selected piece's root.
    /// </summary>
    void Save_move(Room_furniture t_furniture)
    {
        if (t_furniture.type == Room_furniture.Type_apartment.Set_obj)
        {
            target = t_furniture.transform;
            PlayerPrefs.SetString("furn_lit" + l_room_furniture_little.IndexOf(t_furniture), Convert_pos_to_string(t_furniture.transform.localPosition));
            target = scr_Room_furniture.transform;
        }
        else
        {
            PlayerPrefs.SetString("furn_lar" + l_room_furniture_large.IndexOf(t_furniture), Convert_pos_to_string(temp_pos));
        }
    }

    /// <summary>
    /// Removing an entry shifts every later index, so all remaining records of that kind are
    /// rewritten. Removing index 1 of 3 moves old record 2 to furn_lar1, and the count becomes 2.
    /// The old furn_lar2 key stays but is past the count.
    /// </summary>
    void Unload_one_furniture(Room_furniture t_furniture)
    {
        if (t_furniture.type == Room_furniture.Type_apartment.Set_obj)
        {
            l_room_furniture_little.Remove(t_furniture);
            PlayerPrefs.SetInt("furniture_count_little", l_room_furniture_little.Count);
            // A hung item is saved in its room's space, as LoadAll reads it, then hung back.
            for (int i = 0; i < l_room_furniture_little.Count; i++)
            {
                // Each record is built while target points at its piece.
                target = l_room_furniture_little[i].transform;
                Transform holder = target.parent;
                // Hanging items are saved relative to their room, which is where LoadAll places
                // them.
                target.SetParent(rooms[l_room_furniture_little[i].type_room.GetHashCode() - 1].transform);
                PlayerPrefs.SetString("furn_lit" + i, Convert_pos_to_string(l_room_furniture_little[i].transform.localPosition));
                target.SetParent(holder);
            }
        }
        else
        {
            l_room_furniture_large.Remove(t_furniture);
            PlayerPrefs.SetInt("furniture_count_large", l_room_furniture_large.Count);
            for (int i = 0; i < l_room_furniture_large.Count; i++)
            {
                target = l_room_furniture_large[i].transform;
                PlayerPrefs.SetString("furn_lar" + i, Convert_pos_to_string(l_room_furniture_large[i].transform.localPosition));
            }
        }
    }

    /// <summary>
    /// Rebuilds all saved pieces. A missing count key reads as 0. Large pieces load first, so
    /// holders exist when hanging items raycast for them.
    /// </summary>
    void LoadAll()
    {
        int count_large = PlayerPrefs.GetInt("furniture_count_large");
        int count_little = PlayerPrefs.GetInt("furniture_count_little");

        if (count_large > 0 | count_little > 0)
        {
            Room_furniture furniture;
            int rot = 0;
            Vector3 pos = new Vector3();
            pos.x = 0;
            pos.y = 0;
            pos.z = 0;

            for (int i = 0; i < count_large; i++)
            {
                pos.y = 0;
                // Field order: 0 x, 1 z, 2 quarter turns, 3 prefab name, 4 cost, 5 material. The
                // record 4/-2/3/... gives local position (4, 0, -2) and rotation 270. int.Parse
                // works because x and z were rounded on save.
                string[] pos_temp = Memory.Load("furn_lar" + i);
                pos.x = int.Parse(pos_temp[0]);
                pos.z = int.Parse(pos_temp[1]);
                rot = int.Parse(pos_temp[2]) * 90;
                furniture = (Instantiate(Resources.Load("Prefabs/Room_customization/" + pos_temp[3])) as GameObject).GetComponent<Room_furniture>();
                furniture.cost = int.Parse(pos_temp[4]);
                furniture.Set_new_material(Resources.Load("Prefabs/Room_customization/Materials/" + pos_temp[5], typeof(Material)) as Material);
                l_room_furniture_large.Add(furniture);
                // Parent is picked by the piece's own type_room, using the same index rule as
                // rooms.
                furniture.transform.parent = rooms[furniture.type_room.GetHashCode() - 1].transform;
                furniture.transform.localPosition = pos;
                furniture.transform.localRotation = Quaternion.Euler(new Vector3(0, rot, 0));
                furniture.isBuyed = true;
            }

            for (int i = 0; i < count_little; i++)
            {
                pos.y = 0;
                string[] pos_temp = Memory.Load("furn_lit" + i);
                pos.x = int.Parse(pos_temp[0]);
                pos.z = int.Parse(pos_temp[1]);
                rot = int.Parse(pos_temp[2]) * 90;
                furniture = (Instantiate(Resources.Load("Prefabs/Room_customization/" + pos_temp[3])) as GameObject).GetComponent<Room_furniture>();
                furniture.cost = int.Parse(pos_temp[4]);
                furniture.Set_new_material(Resources.Load("Prefabs/Room_customization/Materials/" + pos_temp[5], typeof(Material)) as Material);
                l_room_furniture_little.Add(furniture);
                if (furniture.type_room == Type_apartment_room.bedroom)
                    furniture.transform.parent = rooms[0].transform;

                // This assignment decides the parent for every room type.
                furniture.transform.parent = rooms[furniture.type_room.GetHashCode() - 1].transform;
                furniture.transform.localPosition = pos;
                furniture.transform.localRotation = Quaternion.Euler(new Vector3(0, rot, 0));
                furniture.isBuyed = true;
                RaycastHit hit_ray_other;

                // A hanging item lands on whatever lies below it. If that is a layer-13 holder
                // with a Room_furniture, its height is taken from the hit in room space and it is
                // hung there.
                if (Physics.Raycast(furniture.box_collider.transform.position + Vector3.up * 8, Vector3.down, out hit_ray_other))
                    if (hit_ray_other.collider.gameObject.layer == 13)//Set_otj
                    {
                        Room_furniture scr_big = hit_ray_other.collider.transform.parent.GetComponent<Room_furniture>();

                        if (scr_big)
                        {
                            pos.y = furniture.transform.parent.InverseTransformPoint(hit_ray_other.point).y;
                            furniture.transform.localPosition = pos;
                            scr_big.Add_set_obj(furniture);
                        }
                    }
            }
        }

    }

    /// <summary>
    /// x and z are rounded to whole units, and y is dropped. Rotation is stored in quarter turns,
    /// rounded, so 270 gives 3. The last 7 name characters are cut, which fits the "(Clone)"
    /// suffix Unity adds to instantiated objects. " (Instance)" is stripped from the material name.
    /// </summary>
    string Convert_pos_to_string(Vector3 t_conv_pos)
    {
        Vector3 rounded_pos = new Vector3(Mathf.Round(t_conv_pos.x), 0, Mathf.Round( t_conv_pos.z));
        // Rotation, name, cost and material come from target, not from the argument, so callers
        // set target first.
        int rot = Mathf.RoundToInt(target.localRotation.eulerAngles.y / 90);
        Room_furniture furniture = target.GetComponent<Room_furniture>();

        string result = rounded_pos.x.ToString() + "/" + rounded_pos.z.ToString() + "/" + rot.ToString() + "/" + target.name.Remove(target.name.Length - 7) + "/" +
            furniture.cost.ToString() +"/" + furniture.my_material.name.Replace(" (Instance)", string.Empty) ;

        return result;
    }



    //Быстрее определяет угоул одной точки от другой
    public float angleBetweenPoints(Vector2 position1, Vector2 position2)
    {
        // Returns the angle of the line from position1 to position2, measured counterclockwise
        // from +x in 0 to 360. Vector2.Angle gives 0 to 180, and the sign of the cross product's z
        // picks the side. From (0, 0), the point (0, 1) gives 90 and (0, -1) gives 270.
        Vector2 fromLine = position2 - position1;
        Vector2 toLine = new Vector2(1, 0);

        float angle = Vector2.Angle(fromLine, toLine);

        if (Vector3.Cross(fromLine, toLine).z > 0)
            angle = 360 - angle;

        return angle;
    }

    void camera_rot()
    {

        // Glide to the room picked by Add_Room_Sources. Any selection is cancelled on each glide
        // frame, and Buton_events also stores 4 in cur_event.
        if (isLerp_cam_to_Room)
        {
            if (type_room != scr_Room_Sources.type_room)
            {
                type_room = scr_Room_Sources.type_room;
            }

            if (scr_Room_furniture)
                Buton_events(4);

            // Moves at rate deltaTime * 10, so each frame covers a share of the remaining
            // distance.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, new_pos_cam_room, Time.deltaTime * 10);
            LookAt_Rotation.Rotation(Camera.main.transform, scr_Room_Sources.camera_rot_place, 30);

            Vector3 tempV3 = new_pos_cam_room - Camera.main.transform.position;
            // Within 0.1 units (squared 0.01), the camera snaps into place, the pivot moves to the
            // room's camera place, and the glide ends.
            if (tempV3.sqrMagnitude < 0.01f)
            {
                Camera.main.transform.position = new_pos_cam_room;
                camera_point_tr.position = scr_Room_Sources.camera_rot_place.position;
                camera_point_tr.rotation = camera_main_tr.rotation;
                isLerp_cam_to_Room = false;
            }
        }



        // Camera input works only while no button event is active.
        if (cur_event == -1)
        {
            // In the Windows editor, mouse drags pan the camera and the pivot in their own local
            // axes, opposite to the mouse motion.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (Input.GetMouseButton(0))
                {

                    Vector3 point_pos = camera_point_tr.position;

                    camera_point_tr.Translate(new Vector2(-(Input.GetAxis("Mouse X")), -(Input.GetAxis("Mouse Y"))));
                    Vector3 cam_pos = camera_main_tr.position;
                    camera_main_tr.Translate(new Vector2(-(Input.GetAxis("Mouse X")), -(Input.GetAxis("Mouse Y"))));


                    // Bounds are checked per axis on the pivot only. An axis where the pivot would
                    // leave the cam_min to cam_max range is reverted for both the pivot and the
                    // camera, while the other axis still moves.
                    if (cam_min.position.x <= camera_point_tr.position.x & cam_max.position.x >= camera_point_tr.position.x)
                    {

                        cam_pos.x = camera_main_tr.position.x;
                        point_pos.x = camera_point_tr.position.x;
                    }
                    if (cam_min.position.z <= camera_point_tr.position.z & cam_max.position.z >= camera_point_tr.position.z)
                    {

                        cam_pos.z = camera_main_tr.position.z;
                        point_pos.z = camera_point_tr.position.z;
                    }



                    camera_point_tr.position = point_pos;
                    camera_main_tr.position = cam_pos;

                }
            }



            // One-finger drag pans at 0.1 units per pixel of touch movement, with the same
            // per-axis bounds.
            if (Input.touchCount == 1)
            {
                touches[0] = Input.touches[0];
                if (touches[0].phase == TouchPhase.Moved)
                {


                    Vector3 point_pos = camera_point_tr.position;
                    camera_point_tr.Translate(-touches[0].deltaPosition * 0.1f);

                    Vector3 cam_pos = camera_main_tr.position;
                    camera_main_tr.Translate(-touches[0].deltaPosition * 0.1f);
                
                        if(cam_min.position.x <= camera_point_tr.position.x & cam_max.position.x >= camera_point_tr.position.x)
                        {

                            cam_pos.x = camera_main_tr.position.x;
                            point_pos.x = camera_point_tr.position.x;
                        }
                        if (cam_min.position.z <= camera_point_tr.position.z & cam_max.position.z >= camera_point_tr.position.z)
                        {

                            cam_pos.z = camera_main_tr.position.z;
                            point_pos.z = camera_point_tr.position.z;
                        }

                    camera_point_tr.position = point_pos;
                    camera_main_tr.position = cam_pos;
                }

            }
            else if (Input.touchCount >= 2)
            {
                touches[0] = Input.touches[0];
                touches[1] = Input.touches[1];

                // When a second finger goes down, the baseline angle is reset so the twist starts
                // from zero.
                if (touches[1].phase == TouchPhase.Began)
                {
                    old_rotation = angleBetweenPoints(touches[0].position, touches[1].position);
                    deltaRotation = 0;
                }


                if (touches[0].phase == TouchPhase.Moved || touches[1].phase == TouchPhase.Moved)
                {
                    float angle = angleBetweenPoints(touches[0].position, touches[1].position);
                    // DeltaAngle wraps the change across 0. From 350 to 10 it returns -20, so the
                    // camera turns +20 around the pivot about world up.
                    deltaRotation = Mathf.DeltaAngle(angle, old_rotation);

                    camera_main_tr.RotateAround(camera_point_tr.position, Vector3.up, -deltaRotation);

                    // The pivot copies the camera's rotation so one-finger pans follow the new
                    // view direction.
                    camera_point_tr.rotation = camera_main_tr.rotation;
                    old_rotation = angle;
                }
            }
        }
    }


    /// <summary>
    /// Editor context-menu tool that rebuilds the grid helper objects. With cell_size (2, 2),
    /// cell_count (3, 4) and a zero offset, x points sit at x 0, 2, 4 on z 0 and z 8. Y points sit
    /// at z 0, 2, 4, 6 on x 0 and x 6.
    /// </summary>
    [ContextMenu("Generate_Grid")]
    void Generate_grid()
    {

        if (cell_parent)
        {
           // DestroyImmediate removes the old grid at once, which also works outside play mode.
           DestroyImmediate(cell_parent.gameObject);
        }

        cell_parent = new GameObject().transform;

        cell_parent.parent = transform;

        cell_parent.gameObject.AddComponent<Gizmo_map_cells>().gizmo_color = gizmo_color;
        cell_parent.name = "cell_parent";

        cell_parent_x = new GameObject().transform;
        cell_parent_x.parent = cell_parent;
        cell_parent_x.name = "cell_parent_x";

        cell_parent_y = new GameObject().transform;
        cell_parent_y.parent = cell_parent;
        cell_parent_y.name = "cell_parent_y";

        points_x = new Transform[(int)cell_count.x];
        points_x2 = new Transform[(int)cell_count.x];

        for (int i = 0; i < cell_count.x; i++)
        {
            points_x[i] = new GameObject().transform;
            points_x[i].position = new Vector3(offset.x + cell_size.x * i, offset.y, offset.z);
            points_x[i].parent = cell_parent_x;
            points_x[i].name = i + string.Empty;

            points_x2[i] = new GameObject().transform;
            // Each x point has a partner on the far z edge, cell_size.y * cell_count.y away.
            points_x2[i].position = new Vector3(offset.x + cell_size.x * i, offset.y, offset.z + cell_size.y * cell_count.y);
            points_x2[i].parent = cell_parent_x;
            points_x2[i].name = i + "_z";

        }


        points_y = new Transform[(int)cell_count.y];
        points_y2 = new Transform[(int)cell_count.y];

        for (int i = 0; i < cell_count.y; i++)
        {
            points_y[i] = new GameObject().transform;
            points_y[i].position = new Vector3(offset.x, offset.y, offset.z + cell_size.y * i);
            points_y[i].parent = cell_parent_y;
            points_y[i].name = i + string.Empty;

            points_y2[i] = new GameObject().transform;
            // Each y point has a partner on the far x edge, cell_size.x * cell_count.x away.
            points_y2[i].position = new Vector3(offset.x + cell_size.x * cell_count.x, offset.y, offset.z + cell_size.y * i);
            points_y2[i].parent = cell_parent_y;
            points_y2[i].name = i + "_z";
        }

    }
}
