/*
 * Passes this object's collisions on to the assigned destruction controller.
 */
using UnityEngine;

public class ChildCollider : MonoBehaviour
{
    public PreDestructedObjects destructionController;

    void OnCollisionEnter(Collision collision)
    {
        destructionController.OnCollisionEnterEvent(collision);
    }
}
