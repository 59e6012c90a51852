/*
 * Holds an Nva count; ConfigureApproximation takes x, and Approximate takes x together with a
 * caller-supplied f.
 */
using System;

namespace Nature.Numerics {
    public interface ISoneApproximation {
        #region Public
        Int32 Nva { get; }
        void ConfigureApproximation(Double[] x);
        void Approximate(Double[] x, Double[] f);
        #endregion
    }
}
