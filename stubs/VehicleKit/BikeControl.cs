// Stand-in for the vehicle kit's bike controller (BikeControl): the gearbox and engine
// values the game's dashboard reads. No physics here.
using UnityEngine;

public class BikeControl : MonoBehaviour
{
    public int currentGear;
    public bool neutralGear = true;
    public float vehicleSpeed;
    public bool automaticGear = true;
    public float motorRPM;
    public float powerShift = 100f;
}
