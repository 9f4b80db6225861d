/*
 * Pickup that freezes its holder's movement while held and then removes itself when dropped.
 */
using TwinfireSally;

public class BlockMovementPickup : Pickup
{
    protected virtual void Start()
    {
        // Start relies on Holder already being set, which PickupHolder does right after obtaining
        // the pickup.
        Holder.GetComponent<TwinfireCharacterController>().MovementRestrictions = MovementRestrictions.All;
        Holder.PickupDropped += OnPickupDropped;
    }

    protected virtual void OnPickupDropped(object sender, PickupDropEventArgs e)
    {
        // Holder is still set when the drop event fires, so movement can be restored here.
        Holder.GetComponent<TwinfireCharacterController>().MovementRestrictions = MovementRestrictions.None;
        Holder.PickupDropped -= OnPickupDropped;
        Destroy(gameObject);
    }
}
