/*
 * Lets a player grab and drop one pickup with the Rewired "Pickup" button. On grab it finds the
 * first free pickup overlapping its box collider, takes the object from GetPickup, parents it and
 * freezes its body. On drop it unparents it, raises PickupDropped, restores its physics layer and
 * clears Holder. FixedUpdate eases the held pickup toward HoldPosition and returns a fallen player
 * to their team's ship.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(PlayerInfo), typeof(BoxCollider))]
public class PickupHolder : MonoBehaviour
{
    public Vector3 HoldPosition;

    private Pickup pickup;
    private BoxCollider boxCollider;
    private Rewired.Player player;
    private PlayerInfo playerInfo;

    public string PickupLayer = "Pickups";
    public event EventHandler<PickupDropEventArgs> PickupDropped;

    public float PickupSpeed = 20f;

    private void Start()
    {
        boxCollider = GetComponent<BoxCollider>();
        playerInfo = GetComponent<PlayerInfo>();
        // The Rewired player is looked up by this object's PlayerId, so input reaches only the
        // matching holder.
        player = Rewired.ReInput.players.GetPlayer(playerInfo.PlayerId);
    }

    private void Update()
    {
        if (player.GetButtonDown("Pickup"))
        {
            if (pickup == null)
            {
                int pickupLayer = LayerMask.NameToLayer(this.PickupLayer);
                // A zero-distance box cast over the collider's bounds returns everything currently
                // overlapping the holder's box.
                RaycastHit[] hits = Physics.BoxCastAll(boxCollider.bounds.center, boxCollider.bounds.size / 2f, transform.forward, transform.rotation, 0);

                foreach (var hit in hits)
                {
                    // A hit collider may be a child, so the pickup is found upward from it.
                    Pickup p = hit.collider.gameObject?.GetComponentInParent<Pickup>();

                    if (p != null && p.gameObject.layer == pickupLayer && !p.IsPickedUp)
                    {
                        // The held object may be a new instance, as with spawning pickups, so
                        // ownership is set on the returned object.
                        pickup = p.GetPickup();
                        pickup.Holder = this;
                        pickup.transform.parent = transform;
                        Rigidbody rb = pickup.GetComponent<Rigidbody>();

                        if (rb != null)
                        {
                            // Moving it to the "PickedUpPickups" layer takes it out of the grab
                            // check, and freezing all axes stops physics from pulling it away from
                            // the lerp.
                            pickup.gameObject.layer = LayerMask.NameToLayer("PickedUpPickups");
                            rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ
                                | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                        }

                        // Only one pickup is taken per press.
                        break;
                    }
                }
            }
            else
            {
                pickup.transform.parent = null;
                // The event fires while Holder is still set and after unparenting, so handlers can
                // still reach the holder and may destroy the pickup.
                PickupDropped?.Invoke(this, new PickupDropEventArgs(pickup));
                Rigidbody rb = pickup.GetComponent<Rigidbody>();

                if (rb != null)
                {
                    pickup.gameObject.layer = LayerMask.NameToLayer(this.PickupLayer);
                    // Only rotation stays frozen, so the dropped pickup falls under physics but
                    // stays upright.
                    rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                }

                pickup.Holder = null;
                pickup = null;
            }
        }
    }

    private void FixedUpdate()
    {
        if (pickup != null)
        {
            // Each step moves a fraction fixedDeltaTime*PickupSpeed of the remaining distance; at
            // 0.02 s and speed 20, that is 40%.
            pickup.transform.localPosition = Vector3.Lerp(pickup.transform.localPosition, HoldPosition, Time.fixedDeltaTime * PickupSpeed);
        }

        // A player below y = -5 is placed 3 units above their team's ship.
        if (transform.position.y < -5)
        {
            transform.position = playerInfo.Team.Ship.position + Vector3.up * 3;
        }
    }
}
