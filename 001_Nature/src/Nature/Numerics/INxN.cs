/*
 * Two-index read-write element access, plus an Nva count.
 */
using System;

namespace Nature.Numerics {
    public interface INxN {
        #region Public Methods
        Double this[Int32 i, Int32 j] { get; set; }
        Int32 Nva { get; }
        #endregion
    }
}
