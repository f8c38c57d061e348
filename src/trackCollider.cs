/*
 * Passes the name of each entering collider to the parent's trackraceCtrl.
 */
using UnityEngine;

public class trackCollider : MonoBehaviour
{
    public GameObject	mParent;

    void    OnTriggerEnter(Collider col)
    {
        mParent.GetComponent<trackraceCtrl>().changeValue(col.name);
    }
}
