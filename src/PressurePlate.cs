/*
 * Spawner that, on any trigger entry, creates the pickups one mission needs at random points in
 * its island's spawn zone.
 */
using System.Collections.Generic;
using UnityEngine;

public class PressurePlate : MonoBehaviour
{
    public Island Island;
    public Dictionary<Pickup, int> Pickups;

    private void OnTriggerEnter(Collider other)
    {
        System.Random random = new System.Random();
        foreach (var pickup in this.Pickups)
        {
            // Each prefab is spawned as many times as its count, so entering with a {Coal: 2} map
            // creates two coal pickups.
            for (int i = 0; i < pickup.Value; i++)
            {
                var point = RandomHelper.GetRandomPointInBounds(random, this.Island.SpawnZone.bounds);

                Pickup createdPickup = Instantiate(pickup.Key, point, Quaternion.identity);
                // Setting SourceIsland is what lets a DeliveryZone accept these pickups for the
                // matching mission.
                createdPickup.SourceIsland = this.Island;
            }
        }
    }
}
