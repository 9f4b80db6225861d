/*
 * Reparents this object to the parent of any "ParentTrigger" trigger it enters, so it moves along
 * with that object, and detaches it to the scene root on exit.
 */
using UnityEngine;

public class AdaptParentMovement : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "ParentTrigger")
        {
            transform.parent = other.transform.parent;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "ParentTrigger")
        {
            transform.parent = null;
        }
    }
}
