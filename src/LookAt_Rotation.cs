/*
 * Turns a transform about its y axis toward a target, keeping its x and z angles; speed 0 snaps at
 * once, and any other speed lerps by deltaTime times speed on each call.
 */
using UnityEngine;

public static class LookAt_Rotation {

    public static void Rotation (Transform me, Transform target, float speed) {
        if (speed == 0) {
            me.rotation = Quaternion.Euler(me.rotation.eulerAngles.x, 
                Quaternion.LookRotation(target.position - me.position).eulerAngles.y,
                me.rotation.eulerAngles.z);
        } else {
            me.rotation = Quaternion.Lerp(me.rotation, Quaternion.Euler(me.rotation.eulerAngles.x,
                Quaternion.LookRotation(target.position - me.position).eulerAngles.y,
                me.rotation.eulerAngles.z), Time.deltaTime * speed);
        }
    }

}
