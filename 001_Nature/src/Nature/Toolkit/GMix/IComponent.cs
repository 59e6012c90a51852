/*
 * Mixture component mapping each left-hand item in LhsSet to a right-hand value, with units, names
 * and a root flag.
 */
using System.Collections.Generic;
using Nature.Data.GMixMarkup;

namespace Nature.Toolkit.GMix {
    public interface IComponent {
        IRhs this[ILhs lhs] { get; }
        IEnumerable<ILhs> LhsSet { get; }
        UnitsSet ActualUnits { get; }
        string ComponentName { get; }
        string DisplayName { get; }
        bool IsRoot { get; }
    }
}
