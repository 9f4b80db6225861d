/*
 * Pickup whose delivery tag is fixed to "Coal", the key that missions count.
 */
using UnityEngine;

public class CoalPickup : Pickup
{
    public CoalPickup()
    {
        Tag = "Coal";
    }
}
