/*
 * Builds a random lockout-bingo board at Start. It creates Size*Size delivery missions, each
 * between two different islands. Each mission gets a random set of pickup types with counts. For
 * each mission it places a delivery zone on the destination island's drop zone and a pressure
 * plate on the source island's spawn zone. Listeners are notified before the board hooks its own
 * win check, so their Completed handlers run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LockoutBingoGenerator : MonoBehaviour
{
    /// <summary>
    /// Board side length; the board has Size*Size missions and needs at least that many islands.
    /// </summary>
    public int Size;
    /// <summary>
    /// Upper bound on the number of distinct pickup types per mission, which must not exceed the
    /// number of distinct PickupPrefabs.
    /// </summary>
    public int MaxPickupTypeCount;
    public int MaxPickupsPerTypeCount;
    public DeliveryZone DeliveryZonePrefab;
    public PressurePlate PressurePlatePrefab;
    public event EventHandler<LockoutBingoGeneratedEventArgs> LockoutBingoGenerated;

    public Island[] Islands;
    public Pickup[] PickupPrefabs;

    public LockoutBingo Generate()
    {
        GameObject lockoutBingoGO = new GameObject("Lockout Bingo");

        LockoutBingo lockoutBingo = lockoutBingoGO.AddComponent<LockoutBingo>();
        lockoutBingo.Size = Size;
        lockoutBingo.Missions = GenerateMissions(lockoutBingo);

        lockoutBingoGO.transform.parent = transform;

        // The event fires before RegisterMissions, so handlers added here, such as the map cell
        // colouring, are subscribed to each mission before the win check.
        LockoutBingoGenerated?.Invoke(this, new LockoutBingoGeneratedEventArgs(lockoutBingo));
        lockoutBingo.RegisterMissions();
        return lockoutBingo;
    }

    private void Start()
    {
        Generate();
    }

    private Mission[] GenerateMissions(LockoutBingo lockoutBingo)
    {
        // Each mission takes a distinct source island, so fewer islands than missions would run
        // out.
        if (Islands.Length < Size * Size)
            throw new ArgumentOutOfRangeException(nameof(Islands));

        var random = new System.Random();
        var missions = new Mission[Size * Size];
        // Source islands are drawn without repetition, so no island is the source of two missions.
        var sourceIslands = new HashSet<Island>(Islands);
        // Destinations prefer islands not yet used as a destination.
        var remainingIslands = new HashSet<Island>(Islands);

        for (int i = 0; i < missions.Length; i++)
        {
            var sourceIsland = sourceIslands.RandomElementUsing(random);
            Island destinationIsland;

            // If the only unused destination is the chosen source, the destination is picked from
            // all other islands instead, so source and destination always differ.
            if (remainingIslands.Count == 1 && sourceIsland == remainingIslands.First())
            {
                destinationIsland = Islands.Where((island) => island != sourceIsland).RandomElementUsing(random);
            }
            else
            {
                destinationIsland = remainingIslands.Where((island) => island != sourceIsland).RandomElementUsing(random);
            }

            sourceIslands.Remove(sourceIsland);
            // Removing an island that is not in the set has no effect, so the fallback case leaves
            // remainingIslands unchanged.
            remainingIslands.Remove(destinationIsland);

            // Next's upper bound is exclusive, so this yields 1 to MaxPickupTypeCount.
            int pickupTypesToDeliverCount = random.Next(1, MaxPickupTypeCount + 1);
            var pickupsToDeliver = GeneratePickupsToDeliver(pickupTypesToDeliverCount, random);
            // Missions store the prefab's Tag with each count, since DeliveryZone matches dropped
            // pickups by tag.
            var pickupTypesToDeliver = pickupsToDeliver.Select(x => new PickupTypeTuple() { Key = x.Key.Tag, Value = x.Value }).ToArray();

            GameObject missionGO = new GameObject($"Mission {i}");
            DeliveryMission deliveryMission = missionGO.AddComponent<DeliveryMission>();
            deliveryMission.SourceIsland = sourceIsland;
            deliveryMission.DestinationIsland = destinationIsland;
            deliveryMission.PickupTypesToDeliver = pickupTypesToDeliver;

            missionGO.transform.parent = lockoutBingo.transform;
            missions[i] = deliveryMission;

            // Islands without a drop zone get a mission, but no delivery zone is placed for it.
            if (destinationIsland.DropZone != null)
            {
                DeliveryZone deliveryZone = Instantiate(DeliveryZonePrefab, RandomHelper.GetRandomPointInBounds(random, destinationIsland.DropZone.bounds), Quaternion.identity);
                deliveryZone.DeliveryMission = deliveryMission;
            }

            if (sourceIsland.SpawnZone != null)
            {
                PressurePlate pressurePlate = Instantiate(PressurePlatePrefab, RandomHelper.GetRandomPointInBounds(random, sourceIsland.SpawnZone.bounds), Quaternion.identity);
                pressurePlate.Island = sourceIsland;
                // The plate receives the same prefab-to-count map, so it spawns exactly the
                // pickups this mission requires.
                pressurePlate.Pickups = pickupsToDeliver;
                pressurePlate.gameObject.layer = LayerMask.NameToLayer("PressurePlate");
            }
        }

        return missions;
    }

    /// <summary>
    /// Draws pickupCount distinct prefabs and gives each a random count from 1 to
    /// MaxPickupsPerTypeCount.
    /// </summary>
    private Dictionary<Pickup, int> GeneratePickupsToDeliver(int pickupCount, System.Random random)
    {
        var remainingPickups = new HashSet<Pickup>(PickupPrefabs);
        var pickupsToDeliver = new Dictionary<Pickup, int>();

        for (int i = 0; i < pickupCount; i++)
        {
            // Drawing from the shrinking set keeps types distinct; asking for more types than
            // prefabs empties the set, and the draw then throws.
            var pickupToDeliver = remainingPickups.RandomElementUsing(random);
            remainingPickups.Remove(pickupToDeliver);
            pickupsToDeliver.Add(pickupToDeliver, random.Next(1, MaxPickupsPerTypeCount + 1));
        }

        return pickupsToDeliver;
    }
}
