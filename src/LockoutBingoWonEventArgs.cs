/*
 * Event data that names the team whose completed line won the board.
 */
using System;

public class LockoutBingoWonEventArgs : EventArgs
{
    public LockoutBingoWonEventArgs(Team winningTeam)
    {
        WinningTeam = winningTeam;
    }

    public Team WinningTeam { get; }
}
