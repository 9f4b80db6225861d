/*
 * Checks through a built scene that the game's rendering and UI components show what they should:
 * bingo board cells and delivery zone labels, the wheel RPM gauge bar, per-team ship hiding, the
 * minimap snapshot, camera-relative platform movement, menu scene buttons and clickable text
 * links. Each test builds its objects with the SceneTest helpers and advances the engine with
 * Frames so the components get to run. It then asserts on drawn rectangles, a camera's draw list,
 * textures, transforms or captured console output.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RenderingTests : SceneTest
{
    [Fact]
    public void BoardCellsShowTheMissionsSizedFromTheRectAndZonesShowTheirDestination()
    {
        // Four islands spaced 30 units apart on the x axis give the generator distinct sources and
        // destinations.
        var islands = Enumerable.Range(0, 4).Select(i => MakeIsland(i, new Vector3(30 * i, 0, 0))).ToArray();
        var generator = MakeGenerator(2, islands, MakePickupPrefab<CoalPickup>("Coal"));
        var map = MakeBingoMap(generator);
        // Two frames let the generator make its missions and the map build its cells before
        // anything is read.
        Frames(2);

        var missions = generator.GetComponentInChildren<LockoutBingo>().Missions.Cast<DeliveryMission>();
        // Each cell's text holds the one-based source and destination ids, in mission order; for
        // example, islands 0 and 2 read "1 -> 3".
        Assert.Equal(missions.Select(m => $"{m.SourceIsland.Id + 1} -> {m.DestinationIsland.Id + 1}"), map.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text));
        var grid = map.GetComponent<GridLayoutGroup>();
        // Spacing is a fraction of the rect: 0.02 × 300 = 6 and 0.04 × 600 = 24. Each cell side is
        // the rect side less one spacing per cell, split over the 2 cells: (300 − 12) / 2 = 144
        // and (600 − 48) / 2 = 276.
        Assert.Equal(new Vector2(6, 24), grid.spacing);
        Assert.Equal(new Vector2(144, 276), grid.cellSize);
        ((RectTransform)map.transform).sizeDelta = new Vector2(600, 600);
        // No frame runs after the resize, so the layout must follow the rect at once. Spacing
        // becomes 12, giving (600 − 24) / 2 = 288, while the unchanged height keeps 276.
        Assert.Equal(new Vector2(288, 276), grid.cellSize);

        foreach (var zone in GameObject.FindGameObjectsWithTag("DeliveryZone").Select(o => o.GetComponent<DeliveryZone>()))
        {
            // Zone labels show only the destination, one-based.
            Assert.Equal($"{zone.DeliveryMission.DestinationIsland.Id + 1}", zone.GetComponentInChildren<TextMeshProUGUI>().text);
        }
    }

    [Fact]
    public void GaugeBarGrowsUpForForwardRpmAndDownForReverse()
    {
        var logger = Make<WheelLogger>("Wheel");
        var wheel = logger.GetComponent<WheelRotation>();

        foreach (float rpm in new[] { 30f, -30f })
        {
            wheel.Rpm = rpm;
            Frames(1);
            // The last GUI draw of the frame is taken as the gauge bar.
            Rect bar = GUI.Drawn.Last().position;
            Assert.True(bar.height > 0);
            // GUI y grows downward. Forward RPM puts the bar's top its height above the baseline
            // GaugeY + 50, so it rises. Reverse keeps its top on that baseline, so it extends
            // down.
            Assert.Equal(logger.GaugeY + 50 - (rpm > 0 ? bar.height : 0), bar.y);
        }
    }

    [Fact]
    public void ATeamCameraLeavesOtherShipsOutAndTheyAreDrawnAgainAfter()
    {
        var red = MakeTeam(0, "Red");
        var blue = MakeTeam(1, "Blue");
        // Both ships get renderers so the camera's draw list can show which of them were drawn.
        var redShip = red.Ship.gameObject.AddComponent<MeshRenderer>();
        var blueShip = blue.Ship.gameObject.AddComponent<MeshRenderer>();
        red.Camera = Make<Camera>("Red camera");
        red.Camera.gameObject.AddComponent<SelectiveShipRendering>();
        // The camera sits under the red team object, which the test expects to decide whose ships
        // it shows.
        red.Camera.transform.parent = red.transform;
        Frames(2);

        Assert.Contains(redShip, red.Camera.Drawn);
        Assert.DoesNotContain(blueShip, red.Camera.Drawn);
        // The blue ship is left out only for red's camera and is enabled again after rendering.
        Assert.True(blueShip.enabled);
    }

    [Fact]
    public void MinimapImageIsASnapshotOfItsCamera()
    {
        var camera = Make<Camera>("Minimap camera");
        camera.backgroundColor = new Color(0, 0, 1);
        // The target is 4 × 2, and the grabber's texture must copy both its size and the clear
        // color.
        camera.targetTexture = new RenderTexture(4, 2);
        camera.gameObject.AddComponent<Snapshot>();
        var grabber = Make<MinimapTextureGrabber>("Minimap");
        grabber.minimapSnapshotCamera = camera.GetComponent<Snapshot>();
        grabber.gameObject.AddComponent<RawImage>();
        Frames(1);

        var image = (Texture2D)grabber.GetComponent<RawImage>().texture;
        Assert.Equal((4, 2), (image.width, image.height));
        // (3, 1) is the last pixel on each axis, so the copy must reach the far corner.
        Assert.Equal(camera.backgroundColor, image.GetPixel(3, 1));
        // After reading, the grabber must leave no render texture active.
        Assert.Null(RenderTexture.active);
    }

    [Fact]
    public void PlatformMovesItsParentAlongTheMainCamerasFlattenedAxes()
    {
        var camera = Make<Camera>("Main camera");
        camera.gameObject.tag = "MainCamera";
        // Pitched down 30° and turned 90°, the camera looks along +x, so its flattened forward is
        // +x and its flattened right is −z.
        camera.transform.rotation = Quaternion.Euler(30, 90, 0);
        var platform = new GameObject("Platform");
        var controls = Make<PlatformMovement>("Controls");
        controls.transform.parent = platform.transform;
        Frames(1);

        Input.SetAxis("Vertical", 1);
        Frames(1);
        // Strings are compared so tiny float errors from the rotation don't fail the check.
        Assert.Equal(new Vector3(0.02f, 0, 0).ToString(), platform.transform.position.ToString());
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 1);
        controls.MovementSpeed = 50;
        Frames(1);
        // At speed 50 the step to the right is 1 along −z, which is 0.02 per unit of speed, the
        // same step the first move made. X keeps its earlier 0.02.
        Assert.Equal(new Vector3(0.02f, 0, -1).ToString(), platform.transform.position.ToString());
    }

    [Fact]
    public void MenuButtonsLoadScenesAndQuit()
    {
        var menu = new GameObject("Menu");
        bool quit = false;
        // Quitting is detected through the quitting event.
        Application.quitting += () => quit = true;

        menu.AddComponent<StartGame>().LoadGameScene();
        // The scene is checked right away with no frames, so loading must take effect at once.
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        menu.AddComponent<ExitToMenu>().Exit();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        menu.AddComponent<ApplicationQuit>().Quit();
        Assert.True(quit);
    }

    [Fact]
    public void AClickOnALinkOpensItsIdAndBesideItNothing()
    {
        var links = Make<OpenHyperlinks>("Credits");
        // The test expects x 45 to fall on the link and x 5 on the plain "By " before it.
        links.GetComponent<TextMeshProUGUI>().text = "By <link=\"https://example.org/crew\">our crew</link>.";
        Frames(1);
        var output = new StringWriter();
        TextWriter previous = Console.Out;
        // Console output is captured because the clicked link's id is written there.
        Console.SetOut(output);

        Input.mousePosition = new Vector3(45, 5, 0);
        ((IPointerClickHandler)links).OnPointerClick(new PointerEventData());
        Input.mousePosition = new Vector3(5, 5, 0);
        ((IPointerClickHandler)links).OnPointerClick(new PointerEventData());
        // The console is restored before asserting so a failed assert doesn't leave it redirected.
        Console.SetOut(previous);

        // Only the id appears, once, because the click over plain text prints nothing.
        Assert.Equal("https://example.org/crew", output.ToString().Trim());
    }
}
