/*
 * Held item that, when grabbed, spawns a ShowBingo pickup at its own pose and passes its bingo map
 * reference to it.
 */
using UnityEngine;

public class BingoItem : Pickup
{
    public ShowBingo ShowBingoPrefab;
    public BingoMap BingoMap;

    public override Pickup GetPickup()
    {
        // The spawned instance, not this item, becomes the held pickup, so the item itself stays
        // where it is.
        ShowBingo showBingoPickup = Instantiate(ShowBingoPrefab, transform.position, transform.rotation);
        showBingoPickup.BingoMap = BingoMap;
        return showBingoPickup;
    }
}
