/*
 * A list type for game configuration entries, created empty or filled from an existing sequence of
 * entries.
 */
using System.Collections.Generic;

namespace Lansato.Launcher.Shared.Models.GameConfig
{
    public class Games : List<GameConfig>
    {

        public Games() : base() { }

        public Games(IEnumerable<GameConfig> collection) : base(collection) { }

    }
}
