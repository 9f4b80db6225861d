/*
 * Mission to carry given counts of tagged pickups from a source island to a destination island,
 * plus the serializable key/count pair used for those counts.
 */
using System;

[Serializable]
public class PickupTypeTuple
{
    public string Key;
    public int Value;
}

public class DeliveryMission : Mission
{
    public Island SourceIsland;
    public Island DestinationIsland;
    public PickupTypeTuple[] PickupTypesToDeliver;

    public override string ToString()
    {
        // Ids are shown one-based, so islands with Id 2 and 4 display as "3 -> 5".
        return $"{SourceIsland.Id + 1} -> {DestinationIsland.Id + 1}";
    }
}
