/*
 * Event data for PickupHolder.PickupDropped that names the pickup being released.
 */
using System;

public class PickupDropEventArgs : EventArgs
{
    public PickupDropEventArgs(Pickup droppedPickup)
    {
        DroppedPickup = droppedPickup;
    }

    public Pickup DroppedPickup { get; }
}
