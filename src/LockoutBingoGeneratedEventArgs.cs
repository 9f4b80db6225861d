/*
 * Event data that carries the newly generated board to LockoutBingoGenerated subscribers.
 */
using System;

public class LockoutBingoGeneratedEventArgs : EventArgs
{
    public LockoutBingoGeneratedEventArgs(LockoutBingo lockoutBingo)
    {
        LockoutBingo = lockoutBingo;
    }

    public LockoutBingo LockoutBingo { get; }
}
