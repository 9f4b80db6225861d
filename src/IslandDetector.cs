/*
 * Opens the plank door and docks the plank while anything is inside this trigger, and closes them
 * once the last collider leaves. The P and L keys force the open and closed states by hand.
 */
using UnityEngine;

public class IslandDetector : MonoBehaviour
{
  public Animator PlankDoor;
  public Animator Plank;

  private int colliderCount;

  private void Update()
  {
    if (Input.GetKeyDown(KeyCode.P))
    {
      this.PlankDoor.SetBool("IsOpen", true);
      this.Plank.SetBool("IsDocked", true);
    }

    if (Input.GetKeyDown(KeyCode.L))
    {
      this.PlankDoor.SetBool("IsOpen", false);
      this.Plank.SetBool("IsDocked", false);
    }
  }

  void OnTriggerEnter(Collider other)
  {
    this.PlankDoor.SetBool("IsOpen", true);
    this.Plank.SetBool("IsDocked", true);
    // The count lets overlapping colliders keep it open.
    this.colliderCount++;
  }

  void OnTriggerExit(Collider other)
  {
    this.colliderCount--;
    if (this.colliderCount == 0)
    {
      this.PlankDoor.SetBool("IsOpen", false);
      this.Plank.SetBool("IsDocked", false);
    }
  }
}
