/// <summary>
/// What the player or a builder carries. Obj_stock relies on the order: the concrete mixer's
/// ingredients come first (below 4), then Concrete (4) and the generator's fuel (5); Pool's
/// prefab names follow the names.
/// </summary>
public enum Type_pick_Obj
{
    Cement,
    Sand,
    Stone,
    Water,
    Concrete,
    Canister,
    Wood,
    WorkForm,
    Garbage,
    ConcreteMixer,
    ConstructionBox,
    Generator,
    Steal,
    Pizza,
    Cement_Sand_Stone_Canister_Wood
}
