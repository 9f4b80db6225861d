using UnityEngine;

public class LogValue : MonoBehaviour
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
  /// Public hook so UI events can write a string to the console.
  /// </summary>
  public void Log(string v)
  {
    Debug.Log(v);
  }
}
