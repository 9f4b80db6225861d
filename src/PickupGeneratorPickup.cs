/*
 * Pickup that acts as a source: each grab instantiates a copy of the referenced prefab at its
 * pose, and the copy is held instead.
 */
using UnityEngine;

public class PickupGeneratorPickup : Pickup
{
    public Pickup pickupTransform;

    public override Pickup GetPickup()
    {
        return Instantiate(pickupTransform, transform.position, transform.rotation);
    }
}
