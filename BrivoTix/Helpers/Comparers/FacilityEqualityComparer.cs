using System;
using System.Collections.Generic;
using BrivoTix.Models;

namespace BrivoTix.Helpers.Comparers
{
    /// <summary>
    /// A facility's category or tag matches a chosen filter when their ids are the same.
    /// </summary>
    public class FacilityEqualityComparer : IEqualityComparer<FacilityFilter>
    {
        public bool Equals(FacilityFilter x, FacilityFilter y) => string.Equals(x?.Id, y?.Id, StringComparison.Ordinal);

        public int GetHashCode(FacilityFilter obj) => obj?.Id?.GetHashCode() ?? 0;
    }
}
