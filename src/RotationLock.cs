using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class RotationLock : MonoBehaviour
{
  private new Rigidbody rigidbody;

  // Start is called before the first frame update
  void Start()
  {
    this.rigidbody = GetComponent<Rigidbody>();
    // Resetting the inertia tensor rotation lines the principal axes up with the local axes.
    this.rigidbody.inertiaTensorRotation = Quaternion.identity;
  }

  // Update is called once per frame
  void Update()
  {

  }
}
