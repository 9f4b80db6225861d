using UnityEngine;

[RequireComponent(typeof(WheelRotation))]
public class WheelRotator : MonoBehaviour
{
  private Transform wheelMesh;

  private WheelRotation wheelRotation;

  // Start is called before the first frame update
  void Start()
  {
    this.wheelMesh = this.GetComponentInChildren<MeshRenderer>().transform;
    this.wheelRotation = this.GetComponent<WheelRotation>();
  }

  // Update is called once per frame
  void Update()
  {

  }

  void FixedUpdate()
  {
    // Rpm is used directly as degrees for each physics step.
    this.wheelMesh.transform.Rotate(new Vector3(this.wheelRotation.Rpm, 0, 0), Space.Self);
  }
}
