/*
 * Maps the lever's local z to the engine's thrust direction and, on pickup, spawns a carry pickup
 * linked back to this lever.
 */
using UnityEngine;

public class ReversePickup : Pickup
{
  public Engine engine;
  public ReverseCarryPickup reverseCarryPickup;
  public float MaxExtent = 1f;
  public float DeadZone = 0.3f;

  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {
    // With MaxExtent 1 and DeadZone 0.3, z of -0.5 gives 0.5, which is Forward; z of 0.2 gives
    // -0.2, which is inside the dead zone, so None.
    float extent = -transform.localPosition.z / MaxExtent;
    Debug.Log(extent);
    if (Mathf.Abs(extent) > DeadZone)
    {
      engine.SetDirection(extent > 0 ? ThrustDirection.Forward : ThrustDirection.Reverse);
    }
    else
    {
      engine.SetDirection(ThrustDirection.None);
    }
  }

  public override Pickup GetPickup()
  {
    var pickup = Instantiate(reverseCarryPickup, transform.position, transform.rotation);
    pickup.reverseLever = this;
    return pickup;
  }
}
