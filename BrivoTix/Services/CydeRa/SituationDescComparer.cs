using System;
using System.Collections.Generic;
using System.Linq;

namespace BrivoTix.Services.CydeRa
{
    /// <summary>
    /// Two situations are the same notice when their descriptions hold the same texts in the same
    /// languages, whatever their summaries say.
    /// </summary>
    public class SituationDescComparer : IEqualityComparer<Situation>
    {
        public bool Equals(Situation x, Situation y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return Texts(x).SequenceEqual(Texts(y));
        }

        public int GetHashCode(Situation situation)
        {
            return situation == null ? 0 : string.Join("\n", Texts(situation)).GetHashCode();
        }

        private static IEnumerable<string> Texts(Situation situation)
        {
            return (situation.Description ?? new List<MultilingualString>())
                .Select(d => $"{d.Language}:{d.Value}")
                .OrderBy(t => t, StringComparer.Ordinal);
        }
    }
}
