/*
 * Zone on a destination island that counts deliveries for one DeliveryMission. While a held pickup
 * is inside the trigger, the zone listens for its holder's drop event and stops listening when it
 * leaves. Each drop of a matching pickup from the mission's source island lowers that team's
 * remaining count for the pickup's tag. When a team's remaining counts are all used up, that team
 * is set as the mission's completer.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeliveryZone : MonoBehaviour
{
    public DeliveryMission DeliveryMission;

    private readonly object pickupLock = new object();
    /// <summary>
    /// Remaining counts per team, keyed by pickup tag; a team's entry is created on its first
    /// qualifying drop.
    /// </summary>
    private readonly Dictionary<Team, Dictionary<string, int>> pickupsLeftPerTeam = new Dictionary<Team, Dictionary<string, int>>();

    private void OnTriggerEnter(Collider other)
    {
        // The collider may belong to a child of the pickup, so the pickup is found upward, and
        // then its holder is found above that.
        Pickup p = other.gameObject?.GetComponentInParent<Pickup>();
        PickupHolder pickupHolder = p?.GetComponentInParent<PickupHolder>();

        if (pickupHolder != null)
        {
            pickupHolder.PickupDropped += PickupHolder_PickupDropped;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Pickup p = other.gameObject?.GetComponentInParent<Pickup>();
        PickupHolder pickupHolder = p?.GetComponentInParent<PickupHolder>();

        if (pickupHolder != null)
        {
            pickupHolder.PickupDropped -= PickupHolder_PickupDropped;
        }
    }

    private void PickupHolder_PickupDropped(object sender, PickupDropEventArgs e)
    {
        lock (pickupLock)
        {
            // Drops are ignored once the mission is done, and also when the pickup was spawned for
            // a different source island, which PressurePlate records when it spawns them.
            if (DeliveryMission.IsCompleted || e.DroppedPickup.SourceIsland != DeliveryMission.SourceIsland)
                return;

            var pickupHolder = sender as PickupHolder;
            string pickupTag = e.DroppedPickup.Tag;
            var team = pickupHolder.GetComponent<PlayerInfo>().Team;

            // Each team starts from a fresh copy of the mission's required counts, so teams
            // progress independently.
            if (!pickupsLeftPerTeam.TryGetValue(team, out var pickupsLeft))
            {
                pickupsLeft = new Dictionary<string, int>();

                foreach (var pickupType in DeliveryMission.PickupTypesToDeliver)
                {
                    pickupsLeft.Add(pickupType.Key, pickupType.Value);
                }

                pickupsLeftPerTeam.Add(team, pickupsLeft);
            }

            // Tags the mission does not need, or already fully delivered, are ignored and the
            // pickup is left in the world.
            if (pickupsLeft.ContainsKey(pickupTag) && pickupsLeft[pickupTag] > 0)
            {
                pickupsLeft[pickupTag]--;
                Debug.Log($"Delivered! (Team: {team.Name})");
                if (pickupsLeft[pickupTag] == 0)
                {
                    // Finished tags are removed so that an empty dictionary means every required
                    // type is delivered; for example, {Coal: 2} goes to 1 and then to 0, is
                    // removed, and the mission completes.
                    pickupsLeft.Remove(pickupTag);
                    if (pickupsLeft.Count == 0)
                    {
                        // Setting this fires Mission.Completed, which updates the bingo map and
                        // triggers the win check.
                        DeliveryMission.CompletedMissionTeam = team;
                        Debug.Log($"Mission complete! (Team: {team.Name})");
                    }
                }

                // The pickup is consumed, so the holder's drop event no longer needs to reach this
                // zone.
                pickupHolder.PickupDropped -= PickupHolder_PickupDropped;
                Destroy(e.DroppedPickup.gameObject);
            }
        }
    }
}
