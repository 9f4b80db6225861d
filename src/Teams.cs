using System.Collections.Generic;
using UnityEngine;

// -- Team System
public class Teams : MonoBehaviour
{
  private Dictionary<int, Team> teams;

  void Start()
  {
    this.teams = new Dictionary<int, Team>();

		// Create lookup table for teams based on childeren (Team) component attributes.
    foreach (var team in this.GetComponentsInChildren<Team>())
    {
      // Duplicate team indices throw here.
      this.teams.Add(team.Index, team);
    }
  }

  public Team GetTeamByIndex(int index)
  {
    // Throws KeyNotFoundException for an unknown index, or if called before Start.
    return this.teams[index];
  }
}
