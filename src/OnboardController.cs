/*
 * Sets the parent Animator's Offboard flag when a non-trigger Player collider leaves this trigger,
 * and clears it only when entries bring the count to zero.
 */
using UnityEngine;

public class OnboardController : MonoBehaviour
{
  private Animator animator;
  /// <summary>
  /// Starts at 2, so two player entries are needed before Offboard clears.
  /// </summary>
  private int playersOffboard = 2;

  // Start is called before the first frame update
  void Start()
  {
    this.animator = this.GetComponentInParent<Animator>();
  }

  void OnTriggerExit(Collider other)
  {
    if (other.CompareTag("Player") && !other.isTrigger)
    {
      this.playersOffboard++;
      this.animator.SetBool("Offboard", true);
    }
  }

  void OnTriggerEnter(Collider other)
  {
    if (other.CompareTag("Player") && !other.isTrigger)
    {
      this.playersOffboard--;
      if (playersOffboard == 0)
      {
        this.animator.SetBool("Offboard", false);
      }
    }
  }
}
