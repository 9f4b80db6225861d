/*
 * Label that shows the one-based id of the destination island for the delivery zone it is assigned
 * to.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class IslandNameUI : MonoBehaviour
{
    public DeliveryZone DeliveryZone;

    private void Start()
    {
        // The generator assigns DeliveryMission right after instantiating the zone, before this
        // Start runs.
        Island destinationIsland = DeliveryZone.DeliveryMission.DestinationIsland;

        GetComponent<TextMeshProUGUI>().text = $"{destinationIsland.Id + 1}";
    }
}
