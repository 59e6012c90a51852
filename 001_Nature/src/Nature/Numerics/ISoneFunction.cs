/*
 * Compute takes the input x and an array y supplied by the caller, alongside an Nva count.
 */
using System;

namespace Nature.Numerics {
    public interface ISoneFunction {
        #region Public Methods
        Int32 Nva { get; }
        void Compute(Double[] x, Double[] y);
        #endregion
    }
}
