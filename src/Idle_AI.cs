using UnityEngine;

/// <summary>
/// A person standing or sitting in a room (a lobby visitor, a worker): the room sends
/// Take_message with the idle to play, and its Animator plays it.
/// </summary>
public class Idle_AI : MonoBehaviour
{
    public void Take_message(string name_idle)
    {
        GetComponent<Animator>().Play(name_idle);
    }
}
