/*
 * Plays out the game's physical interactions on small scenes. Players, pickups, triggers and ships
 * are placed, and players are moved by setting their positions directly. Frames then lets the
 * physics step turn overlaps into enter and exit messages. The tests cover pressure plates
 * spawning cargo, carrying and dropping pickups, deliveries and bingo wins, feeding the engine,
 * ship steering, the reverse lever, map items, docking and boarding, and riding, sticking and
 * splashing. Press stands for a player's pickup button, so one Press picks an item up and the next
 * drops it.
 */
using System.Linq;
using TMPro;
using TwinfireSally;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhysicsTests : SceneTest
{
    /// <summary>
    /// Two islands are the fewest a size-1 board needs, since its single mission must have a source
    /// and a different destination.
    /// </summary>
    private static Island[] TwoIslands() => new[] { MakeIsland(0, Vector3.zero), MakeIsland(1, new Vector3(30, 0, 0)) };

    [Fact]
    public void SteppingOnAPressurePlateSpawnsItsCargoOnTheSourceIsland()
    {
        var generator = MakeGenerator(1, TwoIslands(), MakePickupPrefab<CoalPickup>("Coal"));
        // The player starts at z = −20, away from the plate, so nothing is spawned before the
        // player is moved onto it.
        var player = MakePlayer(0, MakeTeam(0, "Red"), new Vector3(0, 0, -20));
        Frames(1);
        var plate = GameObject.FindGameObjectsWithTag("PressurePlate")[0].GetComponent<PressurePlate>();
        // A frame with no one on the plate confirms that no coal appears until it is stepped on.
        Frames(1);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Coal"));

        // Putting the player on the plate makes their colliders overlap in the next physics step.
        // That enter spawns exactly one coal, inside the source island's spawn zone and tagged
        // with that island.
        player.transform.position = plate.transform.position;
        Frames(1);

        var coal = Assert.Single(GameObject.FindGameObjectsWithTag("Coal")).GetComponent<CoalPickup>();
        Assert.Same(plate.Island, coal.SourceIsland);
        Assert.True(Inside(plate.Island.SpawnZone.bounds, coal.transform.position));
    }

    [Fact]
    public void PlayerPicksUpCarriesAndDropsItemsAndFallenThingsAreHandled()
    {
        var player = MakePlayer(0, MakeTeam(0, "Red"), Vector3.zero);
        var coal = Object.Instantiate(MakePickupPrefab<CoalPickup>("Coal"), Vector3.zero, Quaternion.identity);
        PickupHolder holderWhenDropped = null;
        // The Holder is captured inside the drop event. The asserts below show it is still the
        // player while the event runs and null afterwards.
        player.PickupDropped += (s, e) => holderWhenDropped = e.DroppedPickup.Holder;
        Frames(1);

        Press(player);
        Frames(3);
        Assert.Same(player, coal.Holder);
        Assert.Same(player.transform, coal.transform.parent);
        Assert.Equal(LayerMask.NameToLayer("PickedUpPickups"), coal.gameObject.layer);
        // Carried coal is parented to the player and sits 0.5 to 1 unit in front of them, on the
        // PickedUpPickups layer.
        Assert.InRange(coal.transform.localPosition.z, 0.5f, 1);

        Press(player);
        Frames(1);
        Assert.Same(player, holderWhenDropped);
        Assert.Null(coal.Holder);
        Assert.Null(coal.transform.parent);
        Assert.Equal(LayerMask.NameToLayer("Pickups"), coal.gameObject.layer);

        // The generator pickup at z = 10 is linked to the dropped coal as its pickupTransform.
        var generator = Object.Instantiate(MakePickupPrefab<PickupGeneratorPickup>("Generator"), new Vector3(0, 0, 10), Quaternion.identity);
        generator.pickupTransform = coal;
        player.transform.position = generator.transform.position;
        Press(player);
        Frames(1);
        Assert.Null(generator.transform.parent);
        // Pressing on the generator leaves the generator in place and hands the player a copy of
        // its pickupTransform. The name is "Coal(Clone)(Clone)" because the coal was itself a
        // clone of the prefab and is cloned once more.
        Assert.Equal("Coal(Clone)(Clone)", player.GetComponentInChildren<CoalPickup>().gameObject.name);

        // Dropping below y = −6 makes the fallen coal destroyed and moves the player back to (0,
        // 3, 0).
        coal.transform.position = new Vector3(0, -6, 0);
        player.transform.position = new Vector3(0, -6, 0);
        Frames(2);
        // Comparing to null with == is how a destroyed object is detected here; the reference
        // itself is not cleared.
        Assert.True(coal == null);
        Assert.Equal(new Vector3(0, 3, 0).ToString(), player.transform.position.ToString());
    }

    [Fact]
    public void DeliveriesCountPerTeamCompleteTheMissionPaintItsCellAndWin()
    {
        var islands = TwoIslands();
        var coal = MakePickupPrefab<CoalPickup>("Coal");
        var crate = MakePickupPrefab<Pickup>("Crate");
        crate.Tag = "Crate";
        var win = Make<WinUI>("Win");
        var generator = win.LockoutBingoGenerator = MakeGenerator(1, islands, coal);
        var map = MakeBingoMap(generator);
        var red = MakePlayer(0, MakeTeam(0, "Red"), new Vector3(0, 0, -20));
        var blue = MakePlayer(1, MakeTeam(1, "Blue"), new Vector3(10, 0, -20));
        Frames(1);
        var mission = (DeliveryMission)generator.GetComponentInChildren<LockoutBingo>().Missions[0];
        // The first, and only, requirement is raised to 2 coal, so a single delivery cannot
        // complete the mission.
        mission.PickupTypesToDeliver[0].Value = 2;
        Vector3 zone = GameObject.FindGameObjectsWithTag("DeliveryZone")[0].transform.position;

        // Spawns cargo at the player, picks it up, carries it to the delivery zone, drops it there
        // and walks home. It returns the cargo so the caller can see whether the zone consumed it,
        // which shows up as == null.
        Pickup Deliver(PickupHolder player, Pickup prefab, Island source)
        {
            Vector3 home = player.transform.position;
            var cargo = Object.Instantiate(prefab, home, Quaternion.identity);
            cargo.SourceIsland = source;
            Press(player);
            Frames(1);
            player.transform.position = zone;
            Frames(1);
            Press(player);
            Frames(1);
            player.transform.position = home;
            Frames(1);
            return cargo;
        }

        // Blue's coal from the source is consumed, but coal from the destination island and a
        // crate from the source are rejected. Red's coal is then consumed as well. With one
        // accepted coal per team and 2 needed, the mission stays open, so counts are kept per team
        // and not summed.
        Assert.True(Deliver(blue, coal, mission.SourceIsland) == null);
        Assert.False(Deliver(blue, coal, mission.DestinationIsland) == null);
        Assert.False(Deliver(blue, crate, mission.SourceIsland) == null);
        Assert.True(Deliver(red, coal, mission.SourceIsland) == null);
        Assert.False(mission.IsCompleted);

        // Red's second coal reaches 2 of 2 and completes the mission for Red. That paints the map
        // cell in Red's colour and shows "Red wins!" at full alpha.
        Deliver(red, coal, mission.SourceIsland);
        Assert.Same(red.GetComponent<PlayerInfo>().Team, mission.CompletedMissionTeam);
        Assert.Equal(mission.CompletedMissionTeam.Color, map.GetComponentInChildren<Image>().color);
        Assert.Equal("Red wins!", win.GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(1, win.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void ARowColumnOrDiagonalOfOneTeamWinsAndACompletedMissionKeepsItsTeam()
    {
        var red = MakeTeam(0, "Red");
        var blue = MakeTeam(1, "Blue");

        // Builds a fresh 3 × 3 board for each case and applies the completions in order. Cells are
        // numbered row by row, 0 to 8.
        Team Play(params (int cell, Team team)[] completions)
        {
            var bingo = Make<LockoutBingo>("Board");
            bingo.Size = 3;
            bingo.Missions = Enumerable.Range(0, 9).Select(i => bingo.gameObject.AddComponent<DeliveryMission>()).ToArray();
            bingo.RegisterMissions();
            Team winner = null;
            // ??= keeps the first winner reported, so a later Won in the same game cannot replace
            // it.
            bingo.Won += (s, e) => winner ??= e.WinningTeam;
            foreach (var (cell, team) in completions)
            {
                bingo.Missions[cell].CompletedMissionTeam = team;
            }
            return winner;
        }

        // The middle row (3, 4, 5), middle column (1, 4, 7) and both diagonals (0, 4, 8) and (2,
        // 4, 6) each win.
        Assert.Same(red, Play((3, red), (4, red), (5, red)));
        Assert.Same(blue, Play((1, blue), (4, blue), (7, blue)));
        Assert.Same(red, Play((0, red), (4, red), (8, red)));
        Assert.Same(blue, Play((2, blue), (4, blue), (6, blue)));
        // Neither team owns three cells in a line, so there is no winner.
        Assert.Null(Play((0, red), (1, red), (2, blue), (6, red), (4, blue)));
        // Cell 0 stays Red after Blue also completes it, so Blue holds only 1 and 2 and cannot
        // win.
        Assert.Null(Play((0, red), (0, blue), (1, blue), (2, blue)));
        // Red completes the top row first; Blue's later middle row does not replace Red as the
        // recorded winner.
        Assert.Same(red, Play((0, red), (1, red), (2, red), (3, blue), (4, blue), (5, blue)));
    }

    [Fact]
    public void CoalDroppedIntoTheEngineRaisesItsHeat()
    {
        // The engine sits on a 2 × 2 × 2 trigger at x = 5, so coal dropped there enters it.
        var engine = Trigger("Engine", new Vector3(5, 0, 0), new Vector3(2, 2, 2)).gameObject.AddComponent<Engine>();
        engine.wheelRotation = Make<WheelRotation>("Wheel");
        engine.HeatLevelLabel = Make<Text>("Heat");
        engine.DirectionLabel = Make<Text>("Direction");
        var player = MakePlayer(0, MakeTeam(0, "Red"), Vector3.zero);
        var coal = Object.Instantiate(MakePickupPrefab<CoalPickup>("Coal"), Vector3.zero, Quaternion.identity);
        Frames(1);
        Press(player);
        Frames(1);
        player.transform.position = engine.transform.position;
        Frames(1);
        Press(player);
        // Two frames let the dropped coal reach the trigger and be consumed. The heat then reads 1
        // and the coal is destroyed.
        Frames(2);

        Assert.Equal("1", engine.HeatLevelLabel.text);
        Assert.True(coal == null);
    }

    [Fact]
    public void WheelsDriveAndTurnTheShipAndSpinTheirMeshes()
    {
        var ship = Make<ShipMovement>("Ship");
        ship.WheelLeft = Make<WheelRotation>("Left");
        ship.WheelRight = Make<WheelRotation>("Right");
        var rotator = ship.WheelLeft.gameObject.AddComponent<WheelRotator>();
        var mesh = Make<MeshRenderer>("Mesh");
        mesh.transform.parent = rotator.transform;
        Frames(1);

        // Each case resets the ship and drives only the left wheel, at 20 and then 40 rpm. In both
        // cases the ship turns toward +x and moves forward in z.
        foreach (float difference in new[] { 20f, 40f })
        {
            ship.transform.rotation = Quaternion.identity;
            ship.transform.position = Vector3.zero;
            ship.WheelLeft.Rpm = difference;
            ship.WheelRight.Rpm = 0;
            Frames(1);
            Assert.True(ship.transform.forward.x > 0, $"difference {difference}");
            Assert.True(ship.transform.position.z > 0);
        }
        // The mesh under the left wheel's rotator has spun, so its forward axis now tips downward.
        Assert.True(mesh.transform.forward.y < 0);
    }

    [Fact]
    public void CarryingTheReverseLeverSlidesItWithinItsExtentAndSetsTheEngine()
    {
        var team = MakeTeam(0, "Red");
        var engine = Make<Engine>("Engine");
        engine.wheelRotation = Make<WheelRotation>("Wheel");
        engine.HeatLevelLabel = Make<Text>("Heat");
        engine.DirectionLabel = Make<Text>("Direction");
        var lever = Object.Instantiate(MakePickupPrefab<ReversePickup>("Lever"), Vector3.zero, Quaternion.identity);
        // The lever lives under the team's ship and drives this engine's direction.
        lever.transform.parent = team.Ship;
        lever.engine = engine;
        lever.reverseCarryPickup = Make<ReverseCarryPickup>("Carried lever");
        Host.Prefab(lever.reverseCarryPickup.gameObject);
        var player = MakePlayer(0, team, Vector3.zero);
        var controller = player.GetComponent<TwinfireCharacterController>();
        var input = Rewired.ReInput.players.GetPlayer(0);
        Frames(1);

        Press(player);
        Frames(2);
        // Taking the lever locks x movement and turns off rotation, so the player can only slide
        // it in z.
        Assert.Equal(MovementRestrictions.X, controller.MovementRestrictions);
        Assert.False(controller.DoRotations);

        input.SetAxis("Vertical", -1);
        // Holding back for 20 frames sets the engine to reverse (−1) and adds ZNegative at the end
        // of the lever's extent. After that the player's z does not change over 5 more frames.
        Frames(20);
        Assert.Equal("-1", engine.DirectionLabel.text);
        Assert.True(controller.MovementRestrictions.HasFlag(MovementRestrictions.ZNegative));
        float held = player.transform.position.z;
        Frames(5);
        Assert.Equal(held, player.transform.position.z);

        input.SetAxis("Vertical", 1);
        Frames(20);
        Assert.Equal("1", engine.DirectionLabel.text);

        // The carried copy is looked up before the drop because the drop destroys it.
        var carried = player.GetComponentInChildren<ReverseCarryPickup>();
        Press(player);
        Frames(1);
        Assert.Equal(MovementRestrictions.None, controller.MovementRestrictions);
        Assert.True(controller.DoRotations);
        // Dropping clears the restrictions, turns rotation back on and puts the lever back on the
        // Pickups layer.
        Assert.Equal(LayerMask.NameToLayer("Pickups"), lever.gameObject.layer);
        Assert.True(carried == null);
    }

    [Fact]
    public void CarryingTheBingoMapOrMinimapShowsItAndFreezesTheHolder()
    {
        var map = MakeBingoMap(MakeGenerator(1, TwoIslands(), MakePickupPrefab<CoalPickup>("Coal")));
        // The map starts hidden (alpha 0) so showing it can be seen as alpha 1.
        map.GetComponent<CanvasGroup>().alpha = 0;
        var bingo = Object.Instantiate(MakePickupPrefab<BingoItem>("Bingo item"), Vector3.zero, Quaternion.identity);
        bingo.BingoMap = map;
        bingo.ShowBingoPrefab = Make<ShowBingo>("Shown bingo");
        Host.Prefab(bingo.ShowBingoPrefab.gameObject);
        var minimap = Object.Instantiate(MakePickupPrefab<MinimapItem>("Minimap item"), new Vector3(10, 0, 0), Quaternion.identity);
        minimap.Minimap = new GameObject("Minimap");
        minimap.Minimap.SetActive(false);
        minimap.ShowMinimapPrefab = Make<ShowMinimap>("Shown minimap");
        Host.Prefab(minimap.ShowMinimapPrefab.gameObject);
        var player = MakePlayer(0, MakeTeam(0, "Red"), Vector3.zero);
        var controller = player.GetComponent<TwinfireCharacterController>();
        Frames(1);

        // Moves the player onto the item and picks it up. The item must then be shown and the
        // holder fully frozen (All). Dropping must hide it again, clear the freeze and destroy the
        // carried copy.
        void CarryAndDrop(Pickup item, System.Func<bool> shown)
        {
            player.transform.position = item.transform.position;
            Press(player);
            Frames(2);
            Assert.True(shown());
            Assert.Equal(MovementRestrictions.All, controller.MovementRestrictions);
            var carried = player.GetComponentInChildren<BlockMovementPickup>();
            Press(player);
            Frames(1);
            Assert.False(shown());
            Assert.Equal(MovementRestrictions.None, controller.MovementRestrictions);
            Assert.True(carried == null);
        }

        CarryAndDrop(bingo, () => map.GetComponent<CanvasGroup>().alpha == 1);
        CarryAndDrop(minimap, () => minimap.Minimap.activeSelf);
    }

    [Fact]
    public void DockingAndBoardingFollowTheirTriggersAndKeys()
    {
        // The dock detector is a 4-unit trigger at the origin. The kinematic hull starts at x =
        // 10, outside it. A kinematic body is not moved by the physics step but still counts for
        // overlaps.
        var detector = Trigger("Dock", Vector3.zero, new Vector3(4, 4, 4)).gameObject.AddComponent<IslandDetector>();
        detector.PlankDoor = Make<Animator>("Door");
        detector.Plank = Make<Animator>("Plank");
        var deck = Make<Animator>("Ship");
        var onboard = Trigger("Deck", new Vector3(0, 0, 20), new Vector3(4, 4, 4)).gameObject.AddComponent<OnboardController>();
        onboard.transform.parent = deck.transform;
        var ship = Make<Rigidbody>("Hull", new Vector3(10, 0, 0));
        ship.isKinematic = true;
        ship.gameObject.AddComponent<BoxCollider>();
        // Both players have no team and are tagged Player so the deck's trigger notices them.
        var players = new[] { MakePlayer(0, null, new Vector3(0, 0, 30)), MakePlayer(1, null, new Vector3(5, 0, 30)) };
        foreach (var p in players)
        {
            p.gameObject.tag = "Player";
        }
        Frames(1);

        // Moving the hull into the dock sets IsDocked and IsOpen. L clears both, P lowers the
        // plank again, and leaving the trigger clears IsDocked.
        ship.transform.position = Vector3.zero;
        Frames(1);
        Assert.True(detector.Plank.GetBool("IsDocked") && detector.PlankDoor.GetBool("IsOpen"));
        Input.PressKey(KeyCode.L);
        Frames(1);
        Assert.False(detector.Plank.GetBool("IsDocked") || detector.PlankDoor.GetBool("IsOpen"));
        Input.PressKey(KeyCode.P);
        Frames(1);
        Assert.True(detector.Plank.GetBool("IsDocked"));
        ship.transform.position = new Vector3(10, 0, 0);
        Frames(1);
        Assert.False(detector.Plank.GetBool("IsDocked"));

        // Offboard stays false as each player enters the deck trigger, and turns true once
        // players[0] leaves it.
        players[0].transform.position = onboard.transform.position;
        Frames(1);
        Assert.False(deck.GetBool("Offboard"));
        players[1].transform.position = onboard.transform.position;
        Frames(1);
        Assert.False(deck.GetBool("Offboard"));
        players[0].transform.position = new Vector3(0, 0, 30);
        Frames(1);
        Assert.True(deck.GetBool("Offboard"));
    }

    [Fact]
    public void ObjectsRideAlongStickToGroundAndSplash()
    {
        var platform = new GameObject("Platform");
        var parentTrigger = Trigger("Parent trigger", Vector3.zero, new Vector3(4, 4, 4));
        parentTrigger.gameObject.tag = "ParentTrigger";
        parentTrigger.transform.parent = platform.transform;
        // The rider has a kinematic body and a collider so it overlaps triggers, and it starts
        // outside the parent trigger.
        var rider = Make<AdaptParentMovement>("Rider", new Vector3(10, 0, 0));
        rider.gameObject.AddComponent<BoxCollider>();
        rider.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        var ground = Make<BoxCollider>("Ground", new Vector3(0, 0, 20));
        ground.gameObject.layer = LayerMask.NameToLayer("Ground");
        var crate = Make<StickyMovement>("Crate", new Vector3(0, 5, 20));
        crate.gameObject.AddComponent<BoxCollider>();
        // The crate starts 5 units above the ground box and falls at 10 per second.
        crate.GetComponent<Rigidbody>().velocity = new Vector3(0, -10, 0);
        crate.gameObject.AddComponent<RotationLock>();
        crate.GetComponent<Rigidbody>().inertiaTensorRotation = Quaternion.Euler(0, 90, 0);
        var splash = Trigger("Water", new Vector3(0, 0, -20), new Vector3(4, 4, 4)).gameObject.AddComponent<SplashTrigger>();
        Frames(1);

        // Entering the ParentTrigger reparents the rider to the trigger's parent, the platform,
        // and leaving it clears the parent.
        rider.transform.position = Vector3.zero;
        Frames(1);
        Assert.Same(platform.transform, rider.transform.parent);
        rider.transform.position = new Vector3(10, 0, 0);
        Frames(1);
        Assert.Null(rider.transform.parent);

        // Within 30 frames the crate has landed. It is parented to the ground and frozen in both
        // position and rotation, and RotationLock has reset its inertia tensor rotation to
        // identity.
        Frames(30);
        Assert.Same(ground.transform, crate.transform.parent);
        Assert.Equal(RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, crate.GetComponent<Rigidbody>().constraints);
        Assert.Equal(Quaternion.identity, crate.GetComponent<Rigidbody>().inertiaTensorRotation);

        Assert.False(splash.GetComponent<AudioSource>().isPlaying);
        // The rider entering the water trigger starts the splash sound.
        rider.transform.position = splash.transform.position;
        Frames(1);
        Assert.True(splash.GetComponent<AudioSource>().isPlaying);
    }
}
