/*
 * Holds a Size-by-Size board of missions stored row by row and raises Won once a team completes a
 * full line. The generator calls RegisterMissions after filling Missions, which hooks each
 * mission's Completed event to the win check. A win is checked on the two diagonals, then rows,
 * then columns, and IsWon stops any later checks.
 */
using System;
using UnityEngine;

public class LockoutBingo : MonoBehaviour
{
    public int Size;
    public Mission[] Missions;
    public bool IsWon { get; private set; }
    public event EventHandler<LockoutBingoWonEventArgs> Won;

    public void RegisterMissions()
    {
        for (int i = 0; i < Missions.Length; i++)
        {
            Missions[i].Completed += (s, e) =>
            {
                // After the first win, later completions no longer trigger a check or a second Won
                // event.
                if (IsWon)
                    return;

                var completedMission = s as Mission;
                var team = completedMission.CompletedMissionTeam;
                CheckForWin(team);
            };
        }
    }

    private void CheckForWin(Team team)
    {
        if (CheckDiagonals(team) || CheckRows(team) || CheckColumns(team))
        {
            Debug.Log($"Team {team.Index} won!");
            IsWon = true;
            Won?.Invoke(this, new LockoutBingoWonEventArgs(team));
        }
    }

    private bool CheckRows(Team team)
    {
        for (int y = 0; y < Size; y++)
        {
            int count = 0;

            for (int x = 0; x < Size; x++)
            {
                // Cell (x, y) is stored at y*Size + x; with Size 3, row 1, column 2 is index 5.
                if (Missions[(y * Size) + x].CompletedMissionTeam == team)
                    count++;
            }

            if (count == Size)
                return true;
        }

        return false;
    }

    private bool CheckColumns(Team team)
    {
        for (int x = 0; x < Size; x++)
        {
            int count = 0;

            for (int y = 0; y < Size; y++)
            {
                if (Missions[(y * Size) + x].CompletedMissionTeam == team)
                    count++;
            }

            if (count == Size)
                return true;
        }

        return false;
    }

    private bool CheckDiagonals(Team team)
    {
        int count = 0;

        for (int i = 0; i < Size; i++)
        {
            // The main diagonal uses indices i*Size + i, which are 0, 4 and 8 for Size 3.
            if (Missions[(i * Size) + i].CompletedMissionTeam == team)
                count++;

            if (count == Size)
                return true;
        }

        count = 0;

        for (int j = Size - 1; j >= 0; j--)
        {
            // The anti-diagonal uses indices j*Size + (Size-1-j), which are 6, 4 and 2 for Size 3.
            if (Missions[j * Size + (Size - 1 - j)].CompletedMissionTeam == team)
                count++;

            if (count == Size)
                return true;
        }

        return false;
    }
}
