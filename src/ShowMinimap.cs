using UnityEngine;

/// <summary>
/// Shows the minimap only while the pickup is held.
/// </summary>
public class ShowMinimap : BlockMovementPickup
{
//  The entire miniplanet rendered on camera and the map associated with it
  public GameObject Minimap;

	protected override void Start ()
  {
    base.Start();

    this.Minimap.SetActive(true);
  }
  /// <summary>
  /// Hide the minimap before the base drop handling runs.
  /// </summary>
  protected override void OnPickupDropped(object sender, PickupDropEventArgs e)
  {
    this.Minimap.SetActive(false);

    base.OnPickupDropped(sender, e);
  }
}
