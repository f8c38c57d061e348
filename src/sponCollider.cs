/*
 * Passes the name of each entering collider to the parent's TeamChangeCtrl.
 */
using UnityEngine;

public class sponCollider : MonoBehaviour
{
    public GameObject	mParent;

    void    OnTriggerEnter(Collider col)
    {
        mParent.GetComponent<TeamChangeCtrl>().changeSponValue(col.name);
    }
}
