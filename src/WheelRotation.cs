using UnityEngine;

public class WheelRotation : MonoBehaviour
{
  public float Rpm;
  // Start is called before the first frame update
  void Start()
  {
  }

  void FixedUpdate()
  {
    // 1% decay per physics step; with no input, Rpm halves in about 69 steps.
    this.Rpm *= 0.99f;
  }

  public void AddForce(float amount)
  {
    // AddForce takes a per-frame amount; the 0.05 factor sets how strongly it acts.
    this.Rpm += amount * 0.05f;
  }
}
