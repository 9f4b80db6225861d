/*
 * Links a player object to its Rewired player id and its Team.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
    public int PlayerId;
    public Team Team;

    public void Start()
    {
    }
}
