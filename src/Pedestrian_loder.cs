using UnityEngine;

public class Pedestrian_loder : MonoBehaviour
{
    public Animator anim;
    public Look_at scr_Look_at;
    /// <summary>
    /// The Animator and Look_at are on while visible and off while invisible; the two states always
    /// flip together.
    /// </summary>
    void OnBecameVisible()
    {
        if(anim)
        {
            anim.enabled = true;
        }
        if(scr_Look_at)
        {
            scr_Look_at.enabled = true;
        }
    }
    void OnBecameInvisible()
    {
        if (anim)
        {
            anim.enabled = false;
        }
        if (scr_Look_at)
        {
            scr_Look_at.enabled = false;
        }
    }
}
