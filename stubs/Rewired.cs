// Stand-in for the Rewired input plug-in: the players and their buttons and axes that src/ reads.
// Not Rewired: written from the callers in src/; the host presses buttons and sets axes.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerManager players { get; internal set; } = new PlayerManager();
    }

    public class PlayerManager
    {
        private readonly Dictionary<int, Player> players = new Dictionary<int, Player>();

        public Player SystemPlayer { get; } = new Player();

        public Player GetPlayer(int playerId)
        {
            if (!players.TryGetValue(playerId, out Player player))
            {
                players[playerId] = player = new Player();
            }
            return player;
        }

        internal void Advance()
        {
            SystemPlayer.device.Advance();
            foreach (var player in players.Values)
            {
                player.device.Advance();
            }
        }
    }

    public class Player
    {
        internal readonly Device<string> device = new Device<string>();

        public bool GetButtonDown(string actionName) => device.IsDown(actionName);
        public float GetAxis(string actionName) => device.GetAxis(actionName);

        /// <summary>
        /// Stand-in only: the button is down in the next frame.
        /// </summary>
        public void PressButton(string actionName) => device.Press(actionName);

        /// <summary>
        /// Stand-in only: the axis holds the value until set again.
        /// </summary>
        public void SetAxis(string actionName, float value) => device.SetAxis(actionName, value);
    }
}
