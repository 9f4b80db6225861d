/*
 * Base for board missions that records the first team to complete it and raises Completed once.
 */
using System;
using UnityEngine;

public abstract class Mission : MonoBehaviour
{
    private Team completedMissionTeam;

    public event EventHandler Completed;

    public Team CompletedMissionTeam
    {
        get
        {
            return completedMissionTeam;
        }
        set
        {
            // Null values and any assignment after completion are ignored, so the first completing
            // team locks the cell.
            if (value != null && !IsCompleted)
            {
                completedMissionTeam = value;
                IsCompleted = true;
                Completed?.Invoke(this, new EventArgs());
            }
        }
    }

    public bool IsCompleted { get; private set; }
}
