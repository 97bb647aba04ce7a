// Stand-in for the vehicle kit's stages of getting into and out of a car (PlayerCarStatus), in
// the kit's order: a character steps through them one after another.
public enum PlayerCarStatus
{
    Idle,
    OpenDoor,
    inCar,
    RollDoor,
    Sit,
    OutCar,
    CloseDoor
}
