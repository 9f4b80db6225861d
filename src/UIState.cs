using System;
using UnityEngine;

/// <summary>
/// A menu state: UIManager shows stateObject while the state called name is current.
/// </summary>
[Serializable]
public class UIState
{
  public string name;
  public GameObject stateObject;
}
