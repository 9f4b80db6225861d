using UnityEngine;

public class ApplicationQuit : MonoBehaviour
{
  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }

  /// <summary>
  /// Public so a UI event can call it; in the editor this has no effect.
  /// </summary>
  public void Quit()
  {
    Application.Quit();
  }
}
