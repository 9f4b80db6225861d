/*
 * Freezes this Rigidbody's position and rotation and parents it to a Ground or ShipDeck collider
 * it touches, so it then moves with that surface.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class StickyMovement : MonoBehaviour
{
  private new Rigidbody rigidbody;

  void Start()
  {
    this.rigidbody = this.GetComponent<Rigidbody>();
  }

  void OnCollisionEnter(Collision collision)
  {
    this.KinematicIfGrounded(collision);
  }

  void OnCollisionExit(Collision collision)
  {
    this.KinematicIfGrounded(collision);
  }

  private void KinematicIfGrounded(Collision collision)
  {
    // Once parented it is left alone, so later contacts never move it to another surface.
    if (this.transform.parent != null) return;

    if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Ground") || collision.collider.gameObject.layer == LayerMask.NameToLayer("ShipDeck"))
    {
      this.rigidbody.transform.parent = collision.collider.transform;
      this.rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
    }
  }
}
