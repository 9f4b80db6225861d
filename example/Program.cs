// The host's part of one match of the Game scene: builds in code what the scene holds, then runs one
// frame per line of standard input and prints each text that changed. See the README for the input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using TwinfireSally;
using UnityEngine;
using UnityEngine.UI;

new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";

// MakeTeam parents each team under teams.transform, so this must be assigned first; C# rejects a
// call to that local function while the variable it captures is still unassigned.
var teams = new GameObject("Teams").AddComponent<Teams>();
// Worked positions: the islands below sit at x 0, 10, 20 and 30, so the red ship at x -10 and the
// blue at x 40 lie one step beyond either end, and each team's player starts on the end island
// nearest its ship, all at z -8.
var red = MakeTeam(0, "Red", Color.red, new Vector3(-10, 0, -8));
var blue = MakeTeam(1, "Blue", new Color(0, 0, 1), new Vector3(40, 0, -8));
MakePlayer(0, red, new Vector3(0, 0, -8));
MakePlayer(1, blue, new Vector3(30, 0, -8));

// Island id 0 to 3 is named Island 1 to 4 and sits at x = 10 × id, with its drop zone 3 units
// toward -z and its spawn zone 3 units toward +z. These are world coordinates: Trigger sets the
// position before parenting, and the stub's parent setter keeps world position.
var islands = Enumerable.Range(0, 4).Select(id =>
{
    var island = new GameObject($"Island {id + 1}").AddComponent<Island>();
    island.Id = id;
    island.transform.position = new Vector3(10 * id, 0, 0);
    island.DropZone = Trigger("DropZone", island.transform, new Vector3(10 * id, 0, -3), new Vector3(2, 1, 2));
    island.SpawnZone = Trigger("SpawnZone", island.transform, new Vector3(10 * id, 0, 3), new Vector3(2, 1, 2));
    return island;
}).ToArray();

var deliveryZone = Trigger("Delivery zone", null, Vector3.zero, new Vector3(3, 2, 3)).gameObject.AddComponent<DeliveryZone>();
// Clones copy the tag, and FindGameObjectsWithTag in the loop below sees only scene objects, so it
// lists the zones made from this prefab and never the prefab itself.
deliveryZone.gameObject.tag = "DeliveryZone";
var label = new GameObject("Island label", typeof(RectTransform)).AddComponent<IslandNameUI>();
label.DeliveryZone = deliveryZone;
label.transform.parent = deliveryZone.transform;
// Host.Prefab marks only what is under the object at the time of the call, so the label has to be
// parented first to leave the scene with it.
Host.Prefab(deliveryZone.gameObject);
var pressurePlate = Trigger("Pressure plate", null, Vector3.zero, new Vector3(1, 0.2f, 1)).gameObject.AddComponent<PressurePlate>();
Host.Prefab(pressurePlate.gameObject);
// With the stub's LayerMask, a name gets the next free index from 8 the first time it is asked
// for, so only the spelling has to match the names in the ignore pairs below.
var coal = new GameObject("Coal") { layer = LayerMask.NameToLayer("Pickups") }.AddComponent<CoalPickup>();
coal.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
coal.gameObject.AddComponent<Rigidbody>();
Host.Prefab(coal.gameObject);
// Cargo does not press plates, lying or carried.
Physics.IgnoreLayerCollision(LayerMask.NameToLayer("PressurePlate"), LayerMask.NameToLayer("Pickups"));
Physics.IgnoreLayerCollision(LayerMask.NameToLayer("PressurePlate"), LayerMask.NameToLayer("PickedUpPickups"));

// Made before the generator, so that its Start subscribes before the board is generated.
var winner = new GameObject("Winner", typeof(RectTransform)).AddComponent<WinUI>();
winner.GetComponent<CanvasGroup>().alpha = 0;
var generator = new GameObject("Lockout Bingo Generator").AddComponent<LockoutBingoGenerator>();
generator.Size = 2;
generator.MaxPickupTypeCount = 1;
generator.MaxPickupsPerTypeCount = 1;
generator.Islands = islands;
generator.PickupPrefabs = new Pickup[] { coal };
generator.DeliveryZonePrefab = deliveryZone;
generator.PressurePlatePrefab = pressurePlate;
winner.LockoutBingoGenerator = generator;

// A clone gets "(Clone)" added only to its root's name, so the text of each cell made from this
// prefab still prints as "Mission: ..." below.
var cell = new GameObject("Cell", typeof(RectTransform), typeof(Image));
new GameObject("Mission", typeof(RectTransform), typeof(TextMeshProUGUI)).transform.parent = cell.transform;
Host.Prefab(cell);
var map = new GameObject("Bingo map", typeof(RectTransform), typeof(GridLayoutGroup), typeof(CanvasGroup)).AddComponent<BingoMap>();
map.LockoutBingoGenerator = generator;
map.MissionStatusPrefab = cell.transform;
// With this host, setting sizeDelta on the next line sends OnRectTransformDimensionsChange to
// BingoMap at once, before the first frame has run its Awake or Start.
map.Spacing = new Vector2(0.02f, 0.02f);
((RectTransform)map.transform).sizeDelta = new Vector2(400, 400);

// Application.Quit raises quitting, which ends the loop after the frame in which it was called,
// and leaves any further input lines unread.
bool quit = false;
Application.quitting += () => quit = true;
var shown = new Dictionary<TextMeshProUGUI, string>();
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    // Traced words: "0:Horizontal=1" sets player 0's Horizontal axis to 1, held until set again;
    // "1:Fire" presses player 1's Fire button, down only in the coming frame; "P" presses key P;
    // anything else is reported on standard error.
    foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        string[] parts = word.Split(':', 2);
        string[] axis = parts.Last().Split('=', 2);
        if (parts.Length == 2 && int.TryParse(parts[0], out int id) && axis.Length == 2)
            Rewired.ReInput.players.GetPlayer(id).SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
        else if (parts.Length == 2 && int.TryParse(parts[0], out id))
            Rewired.ReInput.players.GetPlayer(id).PressButton(parts[1]);
        else if (Enum.TryParse(word, out KeyCode key))
            Input.PressKey(key);
        else
            Console.Error.WriteLine($"Unknown input: {word}");
    }

    // Frame first turns this line's presses into down buttons, so they count during this frame
    // only.
    Host.Frame();

    var texts = map.GetComponentsInChildren<TextMeshProUGUI>()
        .Concat(GameObject.FindGameObjectsWithTag("DeliveryZone").SelectMany(z => z.GetComponentsInChildren<TextMeshProUGUI>()))
        .Append(winner.GetComponent<TextMeshProUGUI>());
    // shown keeps the last printed string for each text component, so a text prints when it is
    // first non-null and then only when it changes.
    foreach (var text in texts.Where(t => t.text != null && (!shown.TryGetValue(t, out string before) || before != t.text)))
    {
        shown[text] = text.text;
        Console.WriteLine($"{text.gameObject.name}: {text.text}");
    }
}

Team MakeTeam(int index, string name, Color color, Vector3 shipPosition)
{
    var team = new GameObject(name).AddComponent<Team>();
    team.Index = index;
    team.Name = name;
    team.Color = color;
    team.Ship = new GameObject($"{name} ship") { tag = "Ship" }.transform;
    team.Ship.position = shipPosition;
    team.transform.parent = teams.transform;
    return team;
}

void MakePlayer(int id, Team team, Vector3 position)
{
    var player = new GameObject($"Player {id}") { tag = "Player" };
    player.transform.position = position;
    var playerInfo = player.AddComponent<PlayerInfo>();
    playerInfo.PlayerId = id;
    playerInfo.Team = team;
    // The holder's box is its reach.
    player.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
    player.AddComponent<Rigidbody>().isKinematic = true;
    player.AddComponent<PickupHolder>().HoldPosition = new Vector3(0, 0.5f, 0.5f);
    player.AddComponent<TwinfireCharacterController>().Speed = 10;
}

BoxCollider Trigger(string name, Transform parent, Vector3 position, Vector3 size)
{
    var box = new GameObject(name).AddComponent<BoxCollider>();
    box.transform.position = position;
    box.transform.parent = parent;
    box.isTrigger = true;
    box.size = size;
    return box;
}
