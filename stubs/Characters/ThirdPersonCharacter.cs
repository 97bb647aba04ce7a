// Stand-in for the standard assets' third-person character (ThirdPersonCharacter) on the player:
// its turn speeds and its move and run-cycle settings, which the game changes while the player
// drags something heavy, and isApplyRootMotion (added by the game: the animation moves the player
// while he is held, as in an arrest). Nothing here moves the player; the host does.
using UnityEngine;

public class ThirdPersonCharacter : MonoBehaviour
{
    public float m_MovingTurnSpeed = 360f;
    public float m_StationaryTurnSpeed = 180f;
    public float m_RunCycleLegOffset = 0.2f;
    public float m_MoveSpeedMultiplier = 1f;
    public bool isApplyRootMotion;
}
