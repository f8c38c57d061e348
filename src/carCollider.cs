/*
 * Forwards the name of each collider entering the trigger to the parent's CarChangeCtrl.
 */
using UnityEngine;

public class carCollider : MonoBehaviour
{
    public GameObject mParent;

    void OnTriggerEnter(Collider col)
    {
        mParent.GetComponent<CarChangeCtrl>().changeCarValue(col.name);
    }
}
