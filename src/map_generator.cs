/*
 * Streams pooled prefab copies in and out around a tracked transform on a flat grid of cells.
 * Editor context-menu commands bake scene objects into per-cell records in map_source and create
 * one pool per prefab name; ReGenerate_sources turns the records back into scene objects. At
 * runtime, Update maps the target's x/z position to a cell id and builds the set of wanted cells.
 * Generate_map_sources compares that set with the previous one and queues records into load_go and
 * unload_go. Update then takes at most one entry from each queue per intermediate_time, using
 * Instantiate_obj to take objects and unused_position to park them.
 */
using System.Collections.Generic;
using UnityEngine;

public class map_generator : MonoBehaviour
{
    /// <summary>
    /// x is the number of columns and also the row stride in the id, so id = row * cell_count.x +
    /// column, with z choosing the row.
    /// </summary>
    public Vector2 cell_count;
    public Vector2 cell_size;
    /// <summary>
    /// Update tracks cells and works both queues only while the target's y lies within
    /// min_gen_heigh..max_gen_heigh inclusive; outside that band everything pauses.
    /// </summary>
    public float min_gen_heigh;
    public float max_gen_heigh;
    Vector2 cell_size_decimal;
    /// <summary>
    /// Unloading parks objects at this position, and Instantiate_obj treats any pooled object
    /// sitting exactly here as free.
    /// </summary>
    public Vector3 unused_position;
    /// <summary>
    /// Update copies this into target once Time.time passes next_time, and checks again each
    /// interval while target is null.
    /// </summary>
    public Transform pre_target;
    Transform target;
    int id_cell;
    /// <summary>
    /// No computed id equals -1, so the first frame in the height band always builds the
    /// neighbourhood.
    /// </summary>
    int id_cell_old = -1;
    /// <summary>
    /// Holds the wanted cell ids: 9 for the 3x3 block, or 6 after Awake resizes it for forward
    /// mode. old_id_cells holds the previous set for comparison.
    /// </summary>
    int[] new_id_cells =new int[9]; 
    /// <summary>
    /// Allocated only in forward mode. Slots 0-7 are the neighbours by 45-degree sector clockwise
    /// from +z (0 = +z, 2 = +x, 4 = -z, 6 = -x), and slot 8 is the centre.
    /// </summary>
    int[] temp_id_cells;
    int[] old_id_cells = new int[9];
    int temp_id_rotation;
    float temp_rotation;
    /// <summary>
    /// Starts at 1, so the first queue step or target pickup waits until Time.time exceeds one
    /// second.
    /// </summary>
    float next_time = 1;
    /// <summary>
    /// Each interval loads at most one record and parks at most one, and never more than once per
    /// frame. For example, 0.03 s gives at most about 33 of each per second.
    /// </summary>
    public float intermediate_time=0.03f;
    public List<Temp_map_cell_obj> map_cell_obj;
    public List<Temp_map_sell_source> map_source;
    /// <summary>
    /// A FIFO filled by Generate_map_sources and consumed from index 0 by Update. unload_go works
    /// the same way for parking.
    /// </summary>
    [HideInInspector]
    public List<Phased_load> load_go;
    [HideInInspector]
    public List<Phased_load> unload_go;
    [Header("---------Not working---------")]
    [Tooltip("Generate object in 6 forward cells")]
    public bool isGenerate_in_forward_cells;
    public bool isDebug_mod;
    private void Awake()
    {
        // Stores reciprocals so Update can multiply instead of divide; a cell size of 10 gives
        // 0.1.
        cell_size_decimal = new Vector2(1.0f/cell_size.x, 1.0f / cell_size.y);
        if (isGenerate_in_forward_cells)
        {
            new_id_cells = new int[6];
            old_id_cells = new int[6];
            temp_id_cells = new int[9];
        }
    }
    void Update()
    {
        if (target)
        {
            Vector3 target_position = target.position;
            if (target_position.y>=min_gen_heigh&target.position.y<=max_gen_heigh)
            {
                // Truncating casts give the column and row. For example, with cell_size 10x10,
                // cell_count.x 20 and the target at x=35, z=47: (int)4.7=4 rows × 20 + (int)3.5=3
                // gives id 83.
                id_cell = (int)(target.transform.position.z * cell_size_decimal.y) * (int)cell_count.x + (int)(target.transform.position.x * cell_size_decimal.x);
                if (isGenerate_in_forward_cells)
                {
                    //Generacia объектов по направлению
                    temp_rotation = target.rotation.eulerAngles.y * (1.0f / 360.0f);
                    // Keeps the fractional turn and scales it back to degrees, so the yaw ends up
                    // in 0..360.
                    temp_rotation = (temp_rotation - (int)temp_rotation) * 360;
                    // Adding 22.5 centres each 45-degree sector on its direction. A yaw of 100
                    // gives (122.5/45)=2, which is +x. A yaw of 350 gives 8, which the next check
                    // wraps to 0 (+z).
                    temp_id_rotation = (int)((temp_rotation + 22.5f) * (1f / 45f));
                    if (temp_id_rotation>=8)
                    {
                        temp_id_rotation = 0;
                    }
                    //Создание 9 зон вокруг
                    if (id_cell_old != id_cell)
                    {
                        // Rebuilt only when the cell changes; a turn within the same cell reuses
                        // the stored block.
                        temp_id_cells[+7] = id_cell + (int)cell_count.x - 1;
                        temp_id_cells[+0] = id_cell + (int)cell_count.x;
                        temp_id_cells[+1] = id_cell + (int)cell_count.x + 1;
                        temp_id_cells[+6] = id_cell - 1;
                        temp_id_cells[+8] = id_cell;
                        temp_id_cells[+2] = id_cell + 1;
                        temp_id_cells[+5] = id_cell - (int)cell_count.x - 1;
                        temp_id_cells[+4] = id_cell - (int)cell_count.x;
                        temp_id_cells[+3] = id_cell - (int)cell_count.x + 1;
                    }
                    // The front cell comes from the facing sector. Only a change of this cell
                    // triggers a new comparison and reload.
                    new_id_cells[1] = temp_id_cells[temp_id_rotation];
                    //Активация 9 зон и дективация
                    if (old_id_cells[1] != new_id_cells[1])
                    {
                        // Slots 0 and 2 take the sectors on either side of the front, wrapping
                        // 0..7; for rotation 0 the left neighbour is sector 7.
                        new_id_cells[0] = temp_id_cells[temp_id_rotation - 1 != -1 ? temp_id_rotation - 1 : 7];
                        new_id_cells[2] = temp_id_cells[temp_id_rotation+1 != 8 ? temp_id_rotation+1 : 0];
                        // The nested conditions wrap rotation-2: rotation 0 gives 6, rotation 1
                        // gives 7, and any other value gives rotation-2. The line below wraps
                        // rotation+2 the same way: 7 gives 1 and 6 gives 0.
                        new_id_cells[4] = temp_id_cells[temp_id_rotation -2!=-2 ? temp_id_rotation - 2!=-1? temp_id_rotation - 2:7:6];
                        new_id_cells[5] = temp_id_cells[temp_id_rotation + 2 != 9 ? temp_id_rotation + 2 !=8? temp_id_rotation + 2 : 0:1];
                        new_id_cells[3] = temp_id_cells[8];
                        if (isDebug_mod)
                        {
                            // Logs the five sector indices from rotation-2 through rotation+2.
                            Debug.Log(temp_id_rotation - 2 != -2 ? temp_id_rotation - 2 != -1 ? temp_id_rotation - 2 : 7 : 6);
                            Debug.Log(temp_id_rotation - 1 != -1 ? temp_id_rotation - 1 : 7);
                            Debug.Log(temp_id_rotation);
                            Debug.Log(temp_id_rotation + 1 != 8 ? temp_id_rotation + 1 : 0);
                            Debug.Log(temp_id_rotation + 2 != 9 ? temp_id_rotation + 2 != 8 ? temp_id_rotation + 2 : 0 : 1);
                        }
                        Generate_map_sources();
                        // Copied only after the comparison, so the next call compares against this
                        // set.
                        old_id_cells[0] = new_id_cells[0];
                        old_id_cells[1] = new_id_cells[1];
                        old_id_cells[2] = new_id_cells[2];
                        old_id_cells[3] = new_id_cells[3];
                        old_id_cells[4] = new_id_cells[4];
                        old_id_cells[5] = new_id_cells[5];
                    }
                }
                else if(id_cell_old != id_cell)
                {
                    //Создание 9 зон вокруг
                    new_id_cells[0] = id_cell + (int)cell_count.x - 1;
                    // Rows are +z, the same row, then -z. For id 83 and cell_count.x 20 this gives
                    // 102-104, 82-84 and 62-64. Ids outside map_source are skipped later.
                    new_id_cells[1] = id_cell + (int)cell_count.x;
                    new_id_cells[2] = id_cell + (int)cell_count.x + 1;
                    new_id_cells[3] = id_cell - 1;
                    new_id_cells[4] = id_cell;
                    new_id_cells[5] = id_cell + 1;
                    new_id_cells[6] = id_cell - (int)cell_count.x - 1;
                    new_id_cells[7] = id_cell - (int)cell_count.x;
                    new_id_cells[8] = id_cell - (int)cell_count.x + 1;
                    //Активация 9 зон и дективация
                    Generate_map_sources();
                    old_id_cells[0] = new_id_cells[0];
                    old_id_cells[1] = new_id_cells[1];
                    old_id_cells[2] = new_id_cells[2];
                    old_id_cells[3] = new_id_cells[3];
                    old_id_cells[4] = new_id_cells[4];
                    old_id_cells[5] = new_id_cells[5];
                    old_id_cells[6] = new_id_cells[6];
                    old_id_cells[7] = new_id_cells[7];
                    old_id_cells[8] = new_id_cells[8];
                }
                // Set in both modes; in forward mode this stops temp_id_cells from being rebuilt
                // every frame.
                id_cell_old = id_cell;
                if (next_time<Time.time)
                {
                    if (load_go.Count>0)
                    {
                        // isDelete set here means the cell left range after this entry was queued;
                        // the flag is cleared and the entry is dropped unloaded.
                        if (!map_source[load_go[0].id_cell].source[load_go[0].id_source].target_transform[load_go[0].id_transform].isDelete)
                        {
                            // Takes a pooled object and applies the baked pose. isLoaded tells a
                            // later unload that go holds an object to park.
                            map_source[load_go[0].id_cell].source[load_go[0].id_source].target_transform[load_go[0].id_transform].go =
                                Instantiate_obj(map_source[load_go[0].id_cell].source[load_go[0].id_source].target_name);
                            map_source[load_go[0].id_cell].source[load_go[0].id_source].target_transform[load_go[0].id_transform].go.transform.position=
                                map_source[load_go[0].id_cell].source[load_go[0].id_source].target_transform[load_go[0].id_transform].position;
                            map_source[load_go[0].id_cell].source[load_go[0].id_source].target_transform[load_go[0].id_transform].go.transform.rotation=
                                map_source[load_go[0].id_cell].source[load_go[0].id_source].target_transform[load_go[0].id_transform].rotation;
                            map_source[load_go[0].id_cell].source[load_go[0].id_source].target_transform[load_go[0].id_transform].go.transform.localScale=
                                map_source[load_go[0].id_cell].source[load_go[0].id_source].target_transform[load_go[0].id_transform].localScale;
                            map_source[load_go[0].id_cell].source[load_go[0].id_source].target_transform[load_go[0].id_transform].isLoaded =true;
                            load_go.RemoveAt(0);
                        }
                        else
                        {
                            map_source[load_go[0].id_cell].source[load_go[0].id_source].target_transform[load_go[0].id_transform].isDelete =false;
                            load_go.RemoveAt(0);
                        }
                    }
                    if (unload_go.Count>0)
                    {
                        // Unloading only parks the object at unused_position; Instantiate_obj
                        // treats any pooled object at that exact position as free for reuse. An
                        // object whose cell came back into range (isDelete cleared) stays.
                        if (map_source[unload_go[0].id_cell].source[unload_go[0].id_source].target_transform[unload_go[0].id_transform].isDelete)
                        {
                            map_source[unload_go[0].id_cell].source[unload_go[0].id_source].target_transform[unload_go[0].id_transform].go.transform.position = unused_position;
                            map_source[unload_go[0].id_cell].source[unload_go[0].id_source].target_transform[unload_go[0].id_transform].isDelete = false;
                            map_source[unload_go[0].id_cell].source[unload_go[0].id_source].target_transform[unload_go[0].id_transform].isLoaded = false;
                        }
                        // The entry is dropped either way. If isDelete was cleared, the cell came
                        // back into range and the object stays where it is.
                        unload_go.RemoveAt(0);
                    }
                    next_time = Time.time + intermediate_time;
                }
            }
        }
        else
        {
            if (next_time < Time.time)
            {
                // Re-arms the timer, so a null pre_target is retried every intermediate_time.
                target = pre_target;
                next_time = Time.time + intermediate_time;
            }
        }
    }
    /// <summary>
    /// Uses the same formula as Update but with division. Truncation sends coordinates between
    /// -cell_size and 0 to row or column 0.
    /// </summary>
    int calculated_id_cell(Transform _target)
    {
        Vector3 target_position = _target.transform.position;
        return (int)(target_position.z / cell_size.y) * (int)cell_count.x + (int)(_target.transform.position.x / cell_size.x);
    }
    //Создание и удаление уровеней в зонах
    void Generate_map_sources()
    {
        // The first pass releases cells that have left the set; the second pass claims cells that
        // have joined it.
        int match_count = 0;
        for (int i = 0; i < new_id_cells.Length; i++)
        {
            match_count = 0;
            for (int h = 0; h < new_id_cells.Length; h++)
            {
                // Only a count of zero matters: an old id that appears anywhere in the new set is
                // kept.
                if (old_id_cells[i] == new_id_cells[h])
                {
                    match_count++;
                }
            }
            // The range check skips ids past the grid edge, such as negative ids below row 0.
            if (match_count ==0 && old_id_cells[i] >= 0 && old_id_cells[i] < map_source.Count)
            {
                for (int k = 0; k < map_source[old_id_cells[i]].source.Count; k++)
                {
                    for (int j = 0; j < map_source[old_id_cells[i]].source[k].target_transform.Count; j++)
                    {
                        // Only loaded records are queued for parking. isDelete is set on every
                        // record, so a load entry that is still pending gets dropped.
                        if (map_source[old_id_cells[i]].source[k].target_transform[j].isLoaded)
                        {
                            unload_go.Add(new Phased_load());
                            unload_go[unload_go.Count - 1].id_cell = old_id_cells[i];
                            unload_go[unload_go.Count - 1].id_source = k;
                            unload_go[unload_go.Count - 1].id_transform = j;
                        }
                        map_source[old_id_cells[i]].source[k].target_transform[j].isDelete = true;
                    }
                }
                // Clearing isLoad lets the cell be queued again if it re-enters.
                map_source[old_id_cells[i]].isLoad = false;
            }
        }
        for (int i = 0; i < new_id_cells.Length; i++)
        {
            // The isLoad guard queues each cell once, even if it appears twice in the new set.
            if (new_id_cells[i] < map_source.Count & new_id_cells[i]>=0&&!map_source[new_id_cells[i]].isLoad)
            {
                for (int j = 0; j < map_source[new_id_cells[i]].source.Count; j++)
                {
                    for (int k = 0; k < map_source[new_id_cells[i]].source[j].target_transform.Count; k++)
                    {
                        // Still loaded because its unload has not run yet. Clearing isDelete makes
                        // Update skip parking it.
                        if (map_source[new_id_cells[i]].source[j].target_transform[k].isLoaded)
                        {
                            map_source[new_id_cells[i]].source[j].target_transform[k].isDelete = false;
                        }
                        else
                        {
                            // If a cell re-enters before its first load ran, it gets a second
                            // entry. The first entry sees isDelete and is dropped; the second one
                            // loads.
                            load_go.Add(new Phased_load());
                            load_go[load_go.Count - 1].id_cell = new_id_cells[i];
                            load_go[load_go.Count - 1].id_source = j;
                            load_go[load_go.Count - 1].id_transform = k;
                        }
                    }
                }
                map_source[new_id_cells[i]].isLoad = true;
            }
        }
    }
    /// <summary>
    /// Editor command that replaces any earlier grid helper hierarchy with fresh line endpoints for
    /// Gizmo_map_cells.
    /// </summary>
    [ContextMenu("Generate_Grid")]
    //Создание сеток
    void Generate_grid()
    {
        if (cell_parent)
        {
            DestroyImmediate(cell_parent.gameObject);
        }
        cell_parent = new GameObject().transform;
        cell_parent.parent = transform;
        // The gizmo reads cell_parent_x and cell_parent_y as its first and second child, in pairs.
        cell_parent.gameObject.AddComponent<Gizmo_map_cells>().gizmo_color=gizmo_color;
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
            // Each column line runs from z=0 to z=cell_size.y*cell_count.y at x=cell_size.x*i;
            // with size 10 and count 5 that is x=20 for i=2, running to z=50.
            points_x[i].position = new Vector3(cell_size.x * i, 0, 0);
            points_x[i].parent = cell_parent_x;
            points_x[i].name = i + "";
            points_x2[i] = new GameObject().transform;
            points_x2[i].position = new Vector3(cell_size.x * i, 0, cell_size.y * cell_count.y);
            points_x2[i].parent = cell_parent_x;
            points_x2[i].name = i + "_z";
        }

        points_y = new Transform[(int)cell_count.y];
        points_y2 = new Transform[(int)cell_count.y];
        for (int i = 0; i < cell_count.y; i++)
        {
            points_y[i] = new GameObject().transform;
            // Row lines run along x in the same way, at z=cell_size.y*i.
            points_y[i].position = new Vector3( 0, 0, cell_size.y * i);
            points_y[i].parent = cell_parent_y;
            points_y[i].name = i + "";
            points_y2[i] = new GameObject().transform;
            points_y2[i].position = new Vector3(cell_size.x*cell_count.x, 0,cell_size.y * i);
            points_y2[i].parent = cell_parent_y;
            points_y2[i].name = i + "_z";
        }
    }
    /// <summary>
    /// Discards all baked records. It must run before Generate_sources, which indexes map_source by
    /// cell id.
    /// </summary>
    [ContextMenu("Recreate_source")]
    public void Recreate_source()
    {
        // Fills the list with cell_count.x * cell_count.y empty cells so every id from the index
        // formula has a slot.
        map_source = new List<Temp_map_sell_source>();
        for (int i = 0; i < (int)(cell_count.x*cell_count.y); i++)
            map_source.Add(new Temp_map_sell_source());
    }
    /// <summary>
    /// Bakes each child under each father_target_objects into the record list of its cell, grouped
    /// by target_name.
    /// </summary>
    [ContextMenu("Generate_sources")]
    public void Generate_sources()
    {
        for (int j = 0; j < map_cell_obj.Count; j++)
        {
            for (int i = 0; i < map_cell_obj[j].father_target_objects.transform.childCount; i++)
            {
                // This id must be below map_source.Count, so every child has to lie inside the
                // grid and in non-negative coordinates.
                int id_cell = calculated_id_cell(map_cell_obj[j].father_target_objects.transform.GetChild(i));
                Debug.Log("id_cell = "+id_cell);
                // An empty cell starts its first named source with this placement.
                if (map_source[id_cell].source.Count==0)
                {
                    map_source[id_cell].source.Add(new Temp_map_source());
                    map_source[id_cell].source[0].target_name = map_cell_obj[j].target_name;
                    map_source[id_cell].source[0].target_transform.Add(new Temp_Transform());
                    map_source[id_cell].source[0].target_transform[0].position = map_cell_obj[j].father_target_objects.transform.GetChild(i).position;
                    map_source[id_cell].source[0].target_transform[0].rotation = map_cell_obj[j].father_target_objects.transform.GetChild(i).rotation;
                    map_source[id_cell].source[0].target_transform[0].localScale = map_cell_obj[j].father_target_objects.transform.GetChild(i).localScale;
                }
                else
                {
                    int temp_num = 0;
                    if (map_source[id_cell].source.Count > 0)
                    {
                        for (int g = 0; g < map_source[id_cell].source.Count; g++)
                        {
                            // Appends to the source whose name matches. temp_num records that a
                            // match was found.
                            if (map_source[id_cell].source[g].target_name == map_cell_obj[j].target_name)
                            {
                                map_source[id_cell].source[g].target_transform.Add(new Temp_Transform());
                                int temp_id = map_source[id_cell].source[g].target_transform.Count - 1;
                                map_source[id_cell].source[g].target_transform[temp_id].position = map_cell_obj[j].father_target_objects.transform.GetChild(i).position;
                                map_source[id_cell].source[g].target_transform[temp_id].rotation = map_cell_obj[j].father_target_objects.transform.GetChild(i).rotation;
                                map_source[id_cell].source[g].target_transform[temp_id].localScale = map_cell_obj[j].father_target_objects.transform.GetChild(i).localScale;
                                temp_num = 1;
                            }
                        }
                    }
                    // No source in this cell has this name yet, so a new one is started.
                    if (temp_num == 0)
                    {
                        map_source[id_cell].source.Add(new Temp_map_source());
                        int temp_id = map_source[id_cell].source.Count-1;
                        map_source[id_cell].source[temp_id].target_name = map_cell_obj[j].target_name;
                        map_source[id_cell].source[temp_id].target_transform.Add(new Temp_Transform());
                        map_source[id_cell].source[temp_id].target_transform[0].position = map_cell_obj[j].father_target_objects.transform.GetChild(i).position;
                        map_source[id_cell].source[temp_id].target_transform[0].rotation = map_cell_obj[j].father_target_objects.transform.GetChild(i).rotation;
                        map_source[id_cell].source[temp_id].target_transform[0].localScale = map_cell_obj[j].father_target_objects.transform.GetChild(i).localScale;
                    }
                }
            }
            // Removes the parent and all its children, so the placements now exist only in
            // map_source.
            DestroyImmediate(map_cell_obj[j].father_target_objects);
        }
        //Генерация основных куч из которых можно будет вытаскивать объекты
        pool = new List<main_pool>();
        // One pool per bake entry. count_in_pool 1 sends Instantiate_obj down the scan-and-reuse
        // path.
        for (int i = 0; i < map_cell_obj.Count; i++)
        {
            pool.Add(new main_pool());
            pool[pool.Count - 1].inspector_name = map_cell_obj[i].target_name;
            pool[pool.Count - 1].count_in_pool = 1;
            pool[pool.Count - 1].objects = new List<GameObject>();
        }
    }
    /// <summary>
    /// Reverses Generate_sources: places every baked record back into the scene under father
    /// objects, then empties the pools and records.
    /// </summary>
    [ContextMenu("ReGenerate_sources")]
    public void ReGenerate_sources()
    {
        for (int i = 0; i < map_source.Count; i++)
        {
            if (map_source[i].source.Count > 0)
            {
                for (int h = 0; h < map_source[i].source.Count; h++)
                {
                    if (map_source[i].source[h].target_name!=string.Empty)
                    {
                        int temp_id = -1;
                        for (int j = 0; j < map_cell_obj.Count; j++)
                        {
                            if (map_cell_obj[j].target_name == map_source[i].source[h].target_name)
                            {
                                // Recreates the parent if the bake destroyed it.
                                if (map_cell_obj[j].father_target_objects ==null)
                                {
                                    map_cell_obj[j].father_target_objects = new GameObject();
                                    map_cell_obj[j].father_target_objects.transform.parent= transform;
                                    map_cell_obj[j].father_target_objects.name = "Father_"+ map_source[i].source[h].target_name;
                                }
                                // If several entries share a name, the last one wins.
                                temp_id = j;
                                
                            }
                        }
                        for (int k = 0; k < map_source[i].source[h].target_transform.Count; k++)
                        {
                            GameObject temp_obj = Instantiate_obj(map_source[i].source[h].target_name);
                            // Parented under the father so a later Generate_sources can bake the
                            // objects again.
                            temp_obj.transform.parent = map_cell_obj[temp_id].father_target_objects.transform;
                            temp_obj.transform.position= map_source[i].source[h].target_transform[k].position;
                            temp_obj.transform.rotation = map_source[i].source[h].target_transform[k].rotation;
                            temp_obj.transform.localScale = map_source[i].source[h].target_transform[k].localScale;
                            temp_obj.name = map_source[i].source[h].target_name;
                        }
                    }
                }
            }
        }
        //Очистка всех пулов с объектами
        for (int i = 0; i < pool.Count; i++)
        {
            // Only the lists are replaced; the instances stay in the scene under their father
            // objects.
            pool[i].objects = new List<GameObject>();
        }
        //Пересоздание sourc
        Recreate_source();
    }
    /// <summary>
    /// Returns a free instance from the pool named name_prefab, creating one from Resources under
    /// Prefabs/Map_generator when none is free.
    /// </summary>
    public GameObject Instantiate_obj (string name_prefab)
    {
        bool is_detect = false;
        int index = -1;
        int id_obj = -1;
        for (int i = 0; i < pool.Count; i++)
        {
            if (pool[i].inspector_name== name_prefab)
            {
                index = i;
                break;
            }
        }
        if (index>=0)
        {
            // With count_in_pool 0, every call returns objects[0], so all callers share one
            // object.
            if (pool[index].count_in_pool == 0)
            {
                is_detect = true;
                id_obj = 0;
            }
            else
            {
                for (int i = 0; i < pool[index].objects.Count; i++)
                {
                    if (pool[index].objects[i] == null)
                    {
                        // A destroyed slot is refilled at unused_position, so the check below
                        // claims it at once.
                        pool[index].objects[i] = Instantiate(Resources.Load("Prefabs/Map_generator/" + name_prefab), unused_position, Quaternion.identity) as GameObject;
                    }
                    if (pool[index].objects[i].transform.position == unused_position)
                    {
                        // Moving the object off unused_position marks it taken, so it is not
                        // returned twice. The caller then sets its real pose.
                        pool[index].objects[i].transform.position = Vector3.zero;
                        is_detect = true;
                        id_obj = i;
                        break;
                    }
                }
            }
            if (!is_detect)
            {
                if(Application.platform == RuntimePlatform.WindowsEditor)
                {
                    // In the Windows editor, new instances go under this generator; elsewhere they
                    // stay at the scene root.
                    pool[index].objects.Add(Instantiate(Resources.Load("Prefabs/Map_generator/" + name_prefab), unused_position, Quaternion.identity, transform) as GameObject);
                }
                else
                {
                    pool[index].objects.Add(Instantiate(Resources.Load("Prefabs/Map_generator/" + name_prefab), unused_position, Quaternion.identity) as GameObject);
                }
                // The new instance stays at unused_position until the caller moves it.
                id_obj = pool[index].objects.Count - 1;
            }
        }
        if (index==-1)
        {
            // Callers receive null when no pool has this name.
            Debug.LogError("Please enter pool for this object '" + name_prefab + "' in "+gameObject.name+ "/Pool scr/pool");
            return null;
        }
        return pool[index].objects[id_obj];
    }
    /// <summary>
    /// Holds one cell's records. isLoad marks the cell as part of the current wanted set.
    /// </summary>
    [System.Serializable]
    public class Temp_map_sell_source
    {
        [HideInInspector]
        public bool isLoad;
        public List <Temp_map_source> source = new List<Temp_map_source>();
    }
    /// <summary>
    /// Holds all placements of one prefab name within a cell.
    /// </summary>
    [System.Serializable]
    public class Temp_map_source
    {
        public string target_name;
        public List<Temp_Transform> target_transform=new List<Temp_Transform>();
    }
    /// <summary>
    /// Bake input: a prefab name resolved under Resources, and a parent whose children give the
    /// placements.
    /// </summary>
    [System.Serializable]
    public class Temp_map_cell_obj
    {
        public string target_name;
        public GameObject father_target_objects;
    }
    /// <summary>
    /// A baked pose. isLoaded means go holds a placed pooled object; isDelete means the cell left
    /// range and is read and cleared by the queue steps.
    /// </summary>
    [System.Serializable]
    public class Temp_Transform
    {
        [HideInInspector]
        public bool isLoaded;
        [HideInInspector]
        public bool isDelete;
        [HideInInspector]
        public GameObject go;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale;
    }
    /// <summary>
    /// A queue entry that addresses
    /// map_source[id_cell].source[id_source].target_transform[id_transform].
    /// </summary>
    [System.Serializable]
    public class Phased_load
    {
        public int id_cell;
        public int id_source;
        public int id_transform;
    }
    //internal configuration
    [HideInInspector]
    public Transform cell_parent;
    [HideInInspector]
    public Transform cell_parent_x;
    [HideInInspector]
    public Transform cell_parent_y;
    [HideInInspector]
    public Transform[] points_x;
    [HideInInspector]
    public Transform[] points_x2;
    [HideInInspector]
    public Transform[] points_y;
    [HideInInspector]
    public Transform[] points_y2;
    /// <summary>
    /// Filled by Generate_sources and searched by name in Instantiate_obj.
    /// </summary>
    public List<main_pool> pool;
    /// <summary>
    /// Copied into Gizmo_map_cells only when Generate_grid runs.
    /// </summary>
    public Color gizmo_color =Color.blue;
}
