// Stand-in for Rewired (outside input library, not served by a package registry): a small working
// replacement that hands out one Player per id.
using System.Collections.Generic;

namespace Rewired
{
    public class Player
    {
        public int id;
    }

    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        public class PlayerHelper
        {
            readonly Dictionary<int, Player> mPlayers = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                if (!mPlayers.TryGetValue(playerId, out var player))
                    mPlayers[playerId] = player = new Player { id = playerId };
                return player;
            }
        }
    }
}
