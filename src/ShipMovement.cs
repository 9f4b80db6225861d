/*
 * Drives the ship's Rigidbody each physics step straight from the two wheels' Rpm values,
 * overwriting its velocity and angular velocity.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class ShipMovement : MonoBehaviour
{
  public float Speed = 5f;
  public float AngularSpeed = 3f;

  public WheelRotation WheelLeft;
  public WheelRotation WheelRight;

  public float engineDistance = 20f;

  private new Rigidbody rigidbody;

  // Start is called before the first frame update
  void Start()
  {
    this.rigidbody = GetComponent<Rigidbody>();
  }

  void FixedUpdate()
  {
    float speed = this.WheelLeft.Rpm + this.WheelRight.Rpm;

    float difference = this.WheelLeft.Rpm - this.WheelRight.Rpm;

    var velocity = transform.forward * speed;

    // Unequal wheels turn the ship: left 10 and right 0 with engineDistance 20 give atan(0.5) ≈
    // 0.46, which times AngularSpeed 3 is ≈ 1.39 around y.
    float arctan = Mathf.Atan(difference / engineDistance);

    var angularVelocity = new Vector3(0, arctan * AngularSpeed, 0);

    this.rigidbody.angularVelocity = angularVelocity;
    this.rigidbody.velocity = velocity * Speed;
  }

}
