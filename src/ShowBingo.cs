/* Script to show bingo while held */

using UnityEngine;

/// <summary>
/// Shows the bingo map only while the pickup is held.
/// </summary>
public class ShowBingo : BlockMovementPickup
{
  // Reference the bingo GameObject which is the parent of the tilemap
  public BingoMap BingoMap;

  protected override void Start()
  {
    base.Start();

    // Make the bingo map visible
    this.BingoMap.GetComponent<CanvasGroup>().alpha = 1;
  }

  /// <summary>
  /// Hide the map before the base drop handling runs.
  /// </summary>
  protected override void OnPickupDropped(object sender, PickupDropEventArgs e)
  {
    // Make the bingo map invisible
    this.BingoMap.GetComponent<CanvasGroup>().alpha = 0;

    // Continue with base behaviour
    base.OnPickupDropped(sender, e);
  }
}
