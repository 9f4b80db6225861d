/*
 * Shows the one UIState object whose name matches the current state, and pauses time in every
 * state except Play.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
  string currentState;
  string previousState;

  public UIState[] states;
  public string startState = "Menu";

  // Start is called before the first frame update
  void Start()
  {
    Time.timeScale = 0;

    foreach (var state in this.states)
    {
      state.stateObject.SetActive(false);
    }

    this.ChangeState(this.startState);
  }

  // Update is called once per frame
  void Update()
  {

  }

  public void ChangeState(string targetState)
  {
    // Only one step is remembered, so calling ChangeToPrevious twice returns to where it started.
    previousState = currentState;
    currentState = targetState;

    foreach (var state in this.states)
    {
      // A name that matches no state deactivates every state object.
      state.stateObject.SetActive(state.name == currentState);
    }

    Time.timeScale = currentState == "Play" ? 1 : 0;
  }

  public void ChangeToPrevious()
  {
    ChangeState(previousState);
  }
}
