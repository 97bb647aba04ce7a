/// <summary>
/// The rooms of the player's home. Room_customizer finds a room's Room_Sources at
/// rooms[type - 1], so the first room is 1.
/// </summary>
public enum Type_apartment_room
{
    bedroom = 1,
    living_room
}
