/*
 * Gives each test a fresh scene through Host, plus factory helpers that build the objects a level
 * would hold. These include islands with drop and spawn triggers, teams with tagged ships, players
 * with input and physics parts, a bingo map, pickup prefabs and a configured bingo generator.
 * Helpers that make prefabs register them with Host.Prefab. Tests run one at a time because every
 * test works on the same static Host state, which the constructor clears.
 */
using System;
using TMPro;
using TwinfireSally;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds what a scene would hold. Every test starts from a cleared stand-in engine.
/// </summary>
public abstract class SceneTest
{
    /// <summary>
    /// xUnit makes a new instance for every test, so clearing here resets Host before each one.
    /// </summary>
    protected SceneTest() => Host.Clear();

    protected static void Frames(int count)
    {
        // Runs Host.Frame count times, so zero or a negative count runs none.
        for (int i = 0; i < count; i++)
        {
            Host.Frame();
        }
    }

    protected static T Make<T>(string name, Vector3 position = default) where T : Component
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = position;
        return gameObject.AddComponent<T>();
    }

    protected static BoxCollider Trigger(string name, Vector3 position, Vector3 size)
    {
        var box = Make<BoxCollider>(name, position);
        box.isTrigger = true;
        box.size = size;
        return box;
    }

    /// <summary>
    /// A zero-size box at the point tests containment, and Intersects counts a point on a face as
    /// inside.
    /// </summary>
    protected static bool Inside(Bounds bounds, Vector3 point) =>
        bounds.Intersects(new Bounds(point, Vector3.zero));

    protected static Island MakeIsland(int id, Vector3 position)
    {
        var island = Make<Island>("Island " + id, position);
        island.Id = id;
        // The drop zone sits 4 units left and the spawn zone 4 units right of the island, each 2 ×
        // 1 × 2, so the two never touch.
        island.DropZone = Trigger("DropZone", position + new Vector3(-4, 0, 0), new Vector3(2, 1, 2));
        island.SpawnZone = Trigger("SpawnZone", position + new Vector3(4, 0, 0), new Vector3(2, 1, 2));
        // Parenting happens after placement, so both zones keep their world positions under the
        // island.
        island.DropZone.transform.parent = island.transform;
        island.SpawnZone.transform.parent = island.transform;
        return island;
    }

    protected static Team MakeTeam(int index, string name)
    {
        var team = Make<Team>(name);
        team.Index = index;
        team.Name = name;
        // Index 0 gives red (1, 0, 0) and index 1 gives blue (0, 0, 1).
        team.Color = new Color(1 - index, 0, index);
        team.Ship = new GameObject(name + " ship").transform;
        team.Ship.gameObject.tag = "Ship";
        return team;
    }

    protected static PickupHolder MakePlayer(int id, Team team, Vector3 position)
    {
        var holder = Make<PickupHolder>("Player " + id, position);
        holder.HoldPosition = new Vector3(0, 0, 1);
        // PlayerInfo is read right after AddComponent<PickupHolder>, so it must already be on the
        // object.
        holder.GetComponent<PlayerInfo>().PlayerId = id;
        holder.GetComponent<PlayerInfo>().Team = team;
        // Kinematic, so gravity and collisions don't move the player.
        holder.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        holder.gameObject.AddComponent<TwinfireCharacterController>();
        return holder;
    }

    /// <summary>
    /// Finds the Rewired player by the holder's PlayerId and presses its "Pickup" button.
    /// </summary>
    protected static void Press(PickupHolder player) =>
        Rewired.ReInput.players.GetPlayer(player.GetComponent<PlayerInfo>().PlayerId).PressButton("Pickup");

    /// <summary>
    /// A 300 x 300 map whose cell prefab is an Image with a text child.
    /// </summary>
    protected static BingoMap MakeBingoMap(LockoutBingoGenerator generator)
    {
        // The cell has an Image and a text child, and the map's cells end up with their mission
        // text.
        var cell = new GameObject("Cell", typeof(RectTransform), typeof(Image));
        new GameObject("Text", typeof(RectTransform), typeof(TextMeshProUGUI)).transform.parent = cell.transform;
        Host.Prefab(cell);
        var map = new GameObject("Bingo map", typeof(RectTransform), typeof(GridLayoutGroup), typeof(CanvasGroup)).AddComponent<BingoMap>();
        map.LockoutBingoGenerator = generator;
        map.MissionStatusPrefab = cell.transform;
        map.Spacing = new Vector2(0.02f, 0.04f);
        ((RectTransform)map.transform).sizeDelta = new Vector2(300, 600);
        return map;
    }

    protected static T MakePickupPrefab<T>(string name) where T : Pickup
    {
        var pickup = Make<T>(name);
        // The tag equals the name, for example "Coal". The pickup goes on the Pickups layer with a
        // 0.5 box and a Rigidbody.
        pickup.gameObject.tag = name;
        pickup.gameObject.layer = LayerMask.NameToLayer("Pickups");
        pickup.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        pickup.gameObject.AddComponent<Rigidbody>();
        Host.Prefab(pickup.gameObject);
        return pickup;
    }

    /// <summary>
    /// The delivery zone prefab (tag "DeliveryZone") has a label child; the plate prefab is tagged
    /// "PressurePlate".
    /// </summary>
    protected static LockoutBingoGenerator MakeGenerator(int size, Island[] islands, params Pickup[] pickups)
    {
        var generator = Make<LockoutBingoGenerator>("Generator");
        generator.Size = size;
        // At most one pickup type, with at most one pickup of it.
        generator.MaxPickupTypeCount = 1;
        generator.MaxPickupsPerTypeCount = 1;
        generator.Islands = islands;
        generator.PickupPrefabs = pickups;

        // The zone is a 2 × 2 × 2 trigger at the origin, with an IslandNameUI child that points
        // back at it.
        generator.DeliveryZonePrefab = Trigger("Delivery zone", Vector3.zero, new Vector3(2, 2, 2)).gameObject.AddComponent<DeliveryZone>();
        generator.DeliveryZonePrefab.gameObject.tag = "DeliveryZone";
        var label = Make<IslandNameUI>("Label");
        label.DeliveryZone = generator.DeliveryZonePrefab;
        label.transform.parent = generator.DeliveryZonePrefab.transform;
        // Registered after the label is parented, so the prefab holds the label.
        Host.Prefab(generator.DeliveryZonePrefab.gameObject);

        generator.PressurePlatePrefab = Trigger("Plate", Vector3.zero, new Vector3(1, 1, 1)).gameObject.AddComponent<PressurePlate>();
        generator.PressurePlatePrefab.gameObject.tag = "PressurePlate";
        Host.Prefab(generator.PressurePlatePrefab.gameObject);
        // Collisions between the PressurePlate and Pickups layers are turned off.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("PressurePlate"), LayerMask.NameToLayer("Pickups"));
        return generator;
    }
}
