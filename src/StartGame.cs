using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour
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
  /// Loads by scene name, so "Game" must be in the build settings.
  /// </summary>
  public void LoadGameScene()
  {
    SceneManager.LoadScene("Game");
  }
}
