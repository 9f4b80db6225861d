/*
 * Hides every other active "Ship" from this camera for a single render, so each team's view shows
 * only its own ship. Renderers turned off in OnPreCull are recorded and turned back on in
 * OnPostRender.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SelectiveShipRendering : MonoBehaviour
{
    private List<GameObject> disabledShips = new List<GameObject>();

    private void Start()
    {
    }

    private void OnPreCull()
    {
        // The team is found on this camera's parents, so the camera must sit under a Team.
        Team myTeam = GetComponentInParent<Team>();

        GameObject[] enabledShips = GameObject.FindGameObjectsWithTag("Ship").Where(s =>
        {
            return s.activeSelf && myTeam.Ship.gameObject != s.gameObject;
        }).ToArray();

        foreach (var ship in enabledShips)
        {
            // Recorded ships are re-enabled after rendering, so the next camera still sees them.
            disabledShips.Add(ship);

            foreach (var renderer in ship.GetComponentsInChildren<Renderer>())
            {
                renderer.enabled = false;
            }
        }
    }

    private void OnPostRender()
    {
        foreach (var ship in disabledShips)
        {
            foreach (var renderer in ship.GetComponentsInChildren<Renderer>())
            {
                renderer.enabled = true;
            }
        }

        // Clearing the list keeps ships from being re-enabled twice on the next frame.
        disabledShips.Clear();
    }
}
