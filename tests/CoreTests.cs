/*
 * Exercises the game's core behaviours one scene at a time. Each test builds objects with the
 * SceneTest helpers, advances the scene with Frames, feeds input through Rewired players, and then
 * asserts on the resulting components, tags, label texts and transforms. The board generator,
 * engine, character movement, team lookup, spawner and UI state machine are checked in running
 * scenes. The helper extensions are called directly, with a Random subclass whose results are
 * fixed so that every expected value can be worked out by hand.
 */
using System;
using System.IO;
using System.Linq;
using TwinfireSally;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreTests : SceneTest
{
    [Fact]
    public void GeneratorBuildsABoardWithAZoneOnEachDestinationAndAPlateOnEachSource()
    {
        // Four islands spaced 30 units apart on x fill a size-2 board, which needs 2 × 2 = 4
        // islands, as the next test shows.
        var islands = Enumerable.Range(0, 4).Select(i => MakeIsland(i, new Vector3(30 * i, 0, 0))).ToArray();
        var generator = MakeGenerator(2, islands, MakePickupPrefab<CoalPickup>("Coal"));

        Frames(1);

        // A size-2 board has 2 × 2 = 4 missions. Their sources are four different islands, none
        // delivers to its own source, and each asks for a single pickup type, coal.
        var missions = generator.GetComponentInChildren<LockoutBingo>().Missions.Cast<DeliveryMission>().ToArray();
        Assert.Equal(4, missions.Length);
        Assert.Equal(4, missions.Select(m => m.SourceIsland).Distinct().Count());
        Assert.All(missions, m => Assert.NotEqual(m.SourceIsland, m.DestinationIsland));
        Assert.All(missions, m => Assert.Equal("Coal", Assert.Single(m.PickupTypesToDeliver).Key));

        var zones = GameObject.FindGameObjectsWithTag("DeliveryZone").Select(o => o.GetComponent<DeliveryZone>()).ToArray();
        // Both sides are sorted by name, so the comparison ignores order and shows that each
        // mission owns exactly one delivery zone.
        Assert.Equal(missions.OrderBy(m => m.name), zones.Select(z => z.DeliveryMission).OrderBy(m => m.name));
        Assert.All(zones, z => Assert.True(Inside(z.DeliveryMission.DestinationIsland.DropZone.bounds, z.transform.position)));

        var plates = GameObject.FindGameObjectsWithTag("PressurePlate").Select(o => o.GetComponent<PressurePlate>()).ToArray();
        Assert.Equal(4, plates.Length);
        Assert.All(plates, p => Assert.True(Inside(p.Island.SpawnZone.bounds, p.transform.position)));
        Assert.All(plates, p => Assert.Equal(LayerMask.NameToLayer("PressurePlate"), p.gameObject.layer));
    }

    [Fact]
    public void GeneratorNeedsSizeSquaredIslands()
    {
        var islands = Enumerable.Range(0, 3).Select(i => MakeIsland(i, new Vector3(30 * i, 0, 0))).ToArray();

        // Three islands are one short of the 2 × 2 = 4 that size 2 needs, so Generate throws
        // instead of building a partial board.
        Assert.Throws<ArgumentOutOfRangeException>(() => MakeGenerator(2, islands).Generate());
    }

    [Fact]
    public void EngineButtonBurnsCoalForBurnTimeAndPushesItsWheel()
    {
        var engine = Make<Engine>("Engine");
        engine.wheelRotation = Make<WheelRotation>("Wheel");
        engine.InputBinding = "Coal";
        engine.HeatLevelLabel = Make<Text>("Heat");
        engine.DirectionLabel = Make<Text>("Direction");
        Frames(1);

        // One press burns one piece of coal. Heat rises to 1, direction reads 1 (forward), and the
        // wheel is pushed to a positive Rpm.
        Rewired.ReInput.players.SystemPlayer.PressButton("Coal");
        Frames(1);

        Assert.Equal("1", engine.HeatLevelLabel.text);
        Assert.Equal("1", engine.DirectionLabel.text);
        Assert.True(engine.wheelRotation.Rpm > 0);

        // The burn lasts BurnTime seconds, which is BurnTime / fixedDeltaTime frames, after which
        // the heat label drops back to 0.
        Frames((int)(engine.BurnTime / Time.fixedDeltaTime));
        Assert.Equal("0", engine.HeatLevelLabel.text);
    }

    [Fact]
    public void CharacterMovesFromItsAxesExceptInRestrictedDirections()
    {
        var player = MakePlayer(1, MakeTeam(0, "Red"), Vector3.zero);
        var controller = player.GetComponent<TwinfireCharacterController>();
        var input = Rewired.ReInput.players.GetPlayer(1);
        Frames(1);

        // Sets the restrictions and both axes, runs one frame and returns how far the player moved
        // in that frame.
        Vector3 Move(MovementRestrictions restrictions, float horizontal, float vertical)
        {
            controller.MovementRestrictions = restrictions;
            input.SetAxis("Horizontal", horizontal);
            input.SetAxis("Vertical", vertical);
            Vector3 before = player.transform.position;
            Frames(1);
            return player.transform.position - before;
        }

        // Full right input moves Speed × fixedDeltaTime along x in one frame, compared to 4
        // decimal places, and turns the character to face +x.
        Assert.Equal(controller.Speed * Time.fixedDeltaTime, Move(MovementRestrictions.None, 1, 0).x, 4);
        Assert.Equal(1, player.transform.forward.x, 4);
        // The X restriction removes the x part of the input (1, 1), so only the z step of Speed ×
        // dt remains.
        Assert.Equal(new Vector3(0, 0, controller.Speed * Time.fixedDeltaTime).ToString(), Move(MovementRestrictions.X, 1, 1).ToString());
        // ZPositive blocks only forward z movement, so backward input still moves. ZNegative
        // blocks the backward case, and All stops any move.
        Assert.Equal(0, Move(MovementRestrictions.ZPositive, 0, 1).z);
        Assert.True(Move(MovementRestrictions.ZPositive, 0, -1).z < 0);
        Assert.Equal(0, Move(MovementRestrictions.ZNegative, 0, -1).z);
        Assert.Equal(0, Move(MovementRestrictions.All, 1, -1).magnitude);
    }

    [Fact]
    public void TeamsAreLookedUpByIndex()
    {
        var teams = Make<Teams>("Teams");
        var blue = MakeTeam(1, "Blue");
        blue.transform.parent = teams.transform;
        Frames(1);

        Assert.Same(blue, teams.GetTeamByIndex(1));
        // Only index 1 was put under Teams, so looking up index 0 throws KeyNotFoundException
        // rather than returning null.
        Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => teams.GetTeamByIndex(0));
    }

    [Fact]
    public void SpawnerRepeatsEveryIntervalAndDisableOnStartHides()
    {
        // The prefab is tagged Respawn, so counting Respawn-tagged objects counts the spawned
        // copies.
        var prefab = new GameObject("Barrel") { tag = "Respawn" };
        Host.Prefab(prefab);
        var spawner = Make<ObjectSpawner>("Spawner");
        spawner.prefab = prefab.transform;
        spawner.Interval = 1;
        var hidden = Make<DisableOnStart>("Hidden");

        Frames(1);
        Assert.Single(GameObject.FindGameObjectsWithTag("Respawn"));
        Assert.False(hidden.gameObject.activeSelf);

        // Sixty more frames are expected to span one Interval of 1, giving exactly one more copy.
        Frames(60);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Respawn").Length);
    }

    [Fact]
    public void UIManagerShowsOneStatePausesOutsidePlayAndGoesBack()
    {
        var manager = Make<UIManager>("UI");
        manager.states = new[] { "Menu", "Play", "Pause" }.Select(n => new UIState { name = n, stateObject = new GameObject(n) }).ToArray();
        Frames(1);
        // Only the first state is shown at start, and time stops because that state is not Play.
        Assert.Equal(new[] { true, false, false }, manager.states.Select(s => s.stateObject.activeSelf));
        Assert.Equal(0, Time.timeScale);

        manager.ChangeState("Play");
        Assert.Equal(new[] { false, true, false }, manager.states.Select(s => s.stateObject.activeSelf));
        Assert.Equal(1, Time.timeScale);

        // Going back returns to Menu and stops time again.
        manager.ChangeToPrevious();
        Assert.True(manager.states[0].stateObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void LogValueWritesToTheConsole()
    {
        var output = new StringWriter();
        TextWriter previous = Console.Out;
        Console.SetOut(output);
        Make<LogValue>("Slider").Log("volume 3");
        // Console output is restored before asserting, so later tests still write to the real
        // console even if the assert fails.
        Console.SetOut(previous);

        Assert.Equal("volume 3", output.ToString().Trim());
    }

    /// <summary>
    /// NextDouble always gives the midpoint 0.5, and Next always gives the top value maxValue − 1.
    /// </summary>
    private class Halfway : System.Random
    {
        public override double NextDouble() => 0.5;
        public override int Next(int minValue, int maxValue) => maxValue - 1;
    }

    [Fact]
    public void HelpersKeepTheirEdgeRules()
    {
        // IsBetween includes both ends by default; passing false excludes them, so 5 is outside
        // (1, 5) while 2 is inside.
        Assert.True(5.IsBetween(1, 5));
        Assert.False(5.IsBetween(1, 5, false));
        Assert.True(2.IsBetween(1, 5, false));

        // The top index from Halfway picks the last element, "c".
        Assert.Equal("c", new[] { "a", "b", "c" }.RandomElementUsing(new Halfway()));
        // An empty array still yields index 0, but RandomElement on it throws instead of returning
        // a default.
        Assert.Equal(0, new int[0].RandomElementIndex());
        Assert.Throws<ArgumentOutOfRangeException>(() => new int[0].RandomElement());

        // Halfway's 0.5 between 2 and 6 gives 2 + 0.5 × 4 = 4.
        Assert.Equal(4, new Halfway().GetRandomNumber(2, 6));
        // Bounds centred at (1, 2, 3) with size 2 span 0–2, 1–3 and 2–4, and taking 0.5 of each
        // span gives back the centre.
        var point = new Halfway().GetRandomPointInBounds(new Bounds(new Vector3(1, 2, 3), new Vector3(2, 2, 2)));
        Assert.Equal(new Vector3(1, 2, 3).ToString(), point.ToString());
    }
}
