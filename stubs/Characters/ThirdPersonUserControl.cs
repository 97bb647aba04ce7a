// Stand-in for the standard assets' third-person user control (ThirdPersonUserControl) on the
// player, with the members the game added: isCanInput (the player's input is taken while
// false; nothing here reads input, the host moves the player), the fatigue value and the
// move multiplier (slower while dragging something heavy).
using UnityEngine;

public class ThirdPersonUserControl : MonoBehaviour
{
    public bool isCanInput = true;
    public float fatigue;
    public float move_multipler = 1f;

    /// <summary>Sets the fatigue back to the given value.</summary>
    public void Restore_fatigue_value(float value)
    {
        fatigue = value;
    }
}
