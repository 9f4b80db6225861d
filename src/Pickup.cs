/*
 * Base for anything a PickupHolder can grab. It tracks its holder, the island it was spawned for,
 * and its delivery tag.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    public PickupHolder Holder { get; set; }

    /// <summary>
    /// Held state comes only from Holder, which PickupHolder sets on pickup and clears after the
    /// drop event.
    /// </summary>
    public bool IsPickedUp => Holder != null;

    public Island SourceIsland;

    public string Tag;

    /// <summary>
    /// By default the object itself is taken; subclasses can return a new instance instead.
    /// </summary>
    public virtual Pickup GetPickup()
    {
        return this;
    }

    private void FixedUpdate()
    {
        // Pickups that fall below y = -5 are removed.
        if (transform.position.y < -5)
        {
            Destroy(gameObject);
        }
    }

    private void OnValidate()
    {
        // OnValidate runs in the editor, where this flags pickups on a layer that PickupHolder's
        // grab check would reject.
        if (gameObject.layer != LayerMask.NameToLayer("Pickups"))
        {
            Debug.LogError($"{gameObject} should be on layer 'Pickups'");
        }
    }
}
