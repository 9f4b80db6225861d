using TwinfireSally;
using UnityEngine;

/// <summary>
/// Carried form of the reverse lever: while held, the holder's sideways motion slides the lever
/// along its local z axis.
/// </summary>
public class ReverseCarryPickup : Pickup
{
  public ReversePickup reverseLever;

  public Transform ship;

  private TwinfireCharacterController holderCharacterController;

  private Vector3 lastPositionRelativeToShip = new Vector3();

  void Start()
  {
    Holder.PickupDropped += OnPickupDropped;

    // Needs to be added so that the lever can pivot into the player's direction.
    this.reverseLever.gameObject.layer = LayerMask.NameToLayer("PickedUpPickups");

    // Disable any back and forth action on the player.
    this.holderCharacterController = this.Holder.GetComponent<TwinfireCharacterController>();
    // Allow only x-axis movement and no turning, so the player's motion drives the lever along one
    // line.
    this.holderCharacterController.MovementRestrictions = MovementRestrictions.X;
    this.holderCharacterController.DoRotations = false;

    // Fetch the ship object, get the player's last position relative to the ship.
    this.ship = this.Holder.transform.GetComponent<PlayerInfo>().Team.Ship;
    // Positions are tracked in ship space so the ship's own motion does not slide the lever.
    this.lastPositionRelativeToShip = this.ship.transform.InverseTransformPoint(this.Holder.transform.position);
  }

  void FixedUpdate()
  {
    var localPos = this.ship.transform.InverseTransformPoint(this.Holder.transform.position);
    // Change since the last physics step, in ship space; old minus new, so the lever moves
    // opposite to the sign of the player's local z change.
    var localPosDistance = this.lastPositionRelativeToShip - localPos;

    // Move the lever with the player.
    this.reverseLever.transform.Translate(0, 0, localPosDistance.z);

    // Check if we got past the max extent, to pull the next restriction.
    if (this.reverseLever.transform.localPosition.z > this.reverseLever.MaxExtent)
    {
      // Past the positive limit, block the holder's negative-z movement; the flag is cleared again
      // once back in range.
      this.holderCharacterController.MovementRestrictions |= MovementRestrictions.ZNegative;
    }
    else
    {
      this.holderCharacterController.MovementRestrictions &= ~MovementRestrictions.ZNegative;
    }

    // Same as above.
    if (this.reverseLever.transform.localPosition.z < -this.reverseLever.MaxExtent)
    {
      // Mirror of the check above for the negative limit.
      this.holderCharacterController.MovementRestrictions |= MovementRestrictions.ZPositive;
    }
    else
    {
      this.holderCharacterController.MovementRestrictions &= ~MovementRestrictions.ZPositive;
    }

    this.lastPositionRelativeToShip = localPos;
  }

  protected virtual void OnPickupDropped(object sender, PickupDropEventArgs e)
  {
    Holder.PickupDropped -= OnPickupDropped;
    // Clears every restriction, including the x-only limit set on pickup, not just the z flags.
    Holder.GetComponent<TwinfireCharacterController>().MovementRestrictions = MovementRestrictions.None;
    this.holderCharacterController.DoRotations = true;

    // Return reverse lever to pickups layer
    this.reverseLever.gameObject.layer = LayerMask.NameToLayer(this.Holder.PickupLayer);

    // The carried copy exists only while held; the lever itself stays in the scene.
    Destroy(gameObject);
  }
}
