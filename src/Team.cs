/*
 * Team data: its index, display name, board colour, ship transform (used as a respawn point and
 * for selective rendering) and camera.
 */
using UnityEngine;

public class Team : MonoBehaviour
{
    public int Index;
    public string Name;
    public Color Color;
    public Transform Ship;
    public Camera Camera;
}
