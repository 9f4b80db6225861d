/*
 * Burns coal to drive a wheel. Each coal, from the input button or a coal pickup dropped inside
 * this trigger, adds a timer of BurnTime seconds, and the number of live timers is the heat level.
 * Each frame, heat and thrust direction push the wheel through AddForce.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Engine : MonoBehaviour
{
  public WheelRotation wheelRotation;
  public float BurnTime = 4f;
  private ThrustDirection direction = ThrustDirection.Forward;
  public float EngineStrength = 50f;
  public string InputBinding;
  public string InputBindingInvert;
  public Text HeatLevelLabel;
  public Text DirectionLabel;

  private int heatLevel = 0;

  private List<float> burnTimes;

  /// <summary>
  /// Output rises with heat but never reaches the direction's value: heat 0 gives 0, heat 1 gives 1
  /// - 1/1.3 ≈ 0.23, and heat 2 gives 1 - 1/1.6 = 0.375.
  /// </summary>
  public float engineOutput => (int)direction * (1 - 1f / (0.3f * heatLevel + 1));

  void Start()
  {
    burnTimes = new List<float>();
  }

  // Update is called once per frame
  void Update()
  {
    if (Rewired.ReInput.players.SystemPlayer.GetButtonDown(this.InputBinding))
    {
      this.InsertCoal();
    }

    // Walks backwards so that RemoveAt does not shift the timers still to be visited.
    for (int i = burnTimes.Count - 1; i >= 0; i--)
    {
      burnTimes[i] -= Time.deltaTime;

      if (burnTimes[i] <= 0)
      {
        this.burnTimes.RemoveAt(i);
      }
    }

    this.heatLevel = this.burnTimes.Count;

    wheelRotation.AddForce(this.engineOutput * EngineStrength * Time.deltaTime);

    this.HeatLevelLabel.text = this.heatLevel.ToString();
    this.DirectionLabel.text = ((int)this.direction).ToString();
  }

  public void SetDirection(ThrustDirection direction)
  {
    this.direction = direction;
  }

  private void InsertCoal()
  {
    burnTimes.Add(BurnTime);
  }

  void OnTriggerEnter(Collider other)
  {
    var pickupHolder = other.gameObject?.GetComponent<Pickup>()?.GetComponentInParent<PickupHolder>();
    if (pickupHolder != null)
    {
      // Listens to a holder only while its pickup is inside this trigger, so a drop elsewhere adds
      // no coal.
      pickupHolder.PickupDropped += this.PickupHolder_PickupDropped;
    }
  }

  void OnTriggerExit(Collider other)
  {
    var pickupHolder = other.gameObject?.GetComponent<Pickup>()?.GetComponentInParent<PickupHolder>();
    if (pickupHolder != null)
    {
      pickupHolder.PickupDropped -= this.PickupHolder_PickupDropped;
    }
  }

  void PickupHolder_PickupDropped(object sender, PickupDropEventArgs e)
  {
    if (e.DroppedPickup is CoalPickup coalPickup)
    {
      (sender as PickupHolder).PickupDropped -= this.PickupHolder_PickupDropped;
      this.InsertCoal();
      Destroy(coalPickup.gameObject);
    }
  }
}
