/*
 * Forwards the name of each collider entering the trigger to the parent's TeamChangeCtrl.
 */
using UnityEngine;

public class crewCollider : MonoBehaviour
{
    public GameObject mParent;

    void OnTriggerEnter(Collider col)
    {
        mParent.GetComponent<TeamChangeCtrl>().changeCrewValue(col.name);
    }
}
