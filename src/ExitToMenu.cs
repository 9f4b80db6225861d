using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitToMenu : MonoBehaviour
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
  /// Loads by scene name, so the scene must be in the build settings.
  /// </summary>
  public void Exit()
  {
    SceneManager.LoadScene("Menu");
  }
}
