/*
 * Island data holder: its id (shown one-based in the UI), its name, and the colliders whose bounds
 * set where delivery zones and spawned pickups are placed.
 */
using UnityEngine;

public class Island : MonoBehaviour
{
    public int Id;
    public string Name;
    public Collider DropZone;
    public Collider SpawnZone;
}
