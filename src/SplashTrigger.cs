using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SplashTrigger : MonoBehaviour
{
  private AudioSource audioSource;

  // Start is called before the first frame update
  void Start()
  {
    this.audioSource = this.GetComponent<AudioSource>();
  }

  // Update is called once per frame
  void Update()
  {

  }

  /// <summary>
  /// Plays the sound on every trigger entry, whatever collider it is.
  /// </summary>
  void OnTriggerEnter()
  {
    this.audioSource.Play();
  }
}
