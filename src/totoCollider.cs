/*
 * Passes the name of each entering collider to the parent's TutorialCtrl.
 */
using UnityEngine;

public class totoCollider : MonoBehaviour
{
    public GameObject	mParent;

    void    OnTriggerEnter(Collider col)
    {
        mParent.GetComponent<TutorialCtrl>().changeValue(col.name);
    }
}
