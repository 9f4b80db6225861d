/*
 * Held item that, when grabbed, spawns a ShowMinimap pickup at its own pose and passes its minimap
 * object to that pickup.
 */
using UnityEngine;

public class MinimapItem : Pickup
{
    public ShowMinimap ShowMinimapPrefab;
    public GameObject Minimap;

    public override Pickup GetPickup()
    {
        // The spawned instance becomes the held pickup, while this item stays in place.
        ShowMinimap showMinimapPickup = Instantiate(ShowMinimapPrefab, transform.position, transform.rotation);
        showMinimapPickup.Minimap = Minimap;
        return showMinimapPickup;
    }
}
