using UnityEngine;

/// <summary>
/// Lets an object stay active in the scene but start hidden.
/// </summary>
public class DisableOnStart : MonoBehaviour
{
  // Start is called before the first frame update
  void Start()
  {
    gameObject.SetActive(false);
  }
}
