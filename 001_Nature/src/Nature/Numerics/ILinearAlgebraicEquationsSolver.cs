/*
 * TrySolve takes a jagged matrix a and a vector b, reporting success as a Boolean.
 */
using System;

namespace Nature.Numerics {
    public interface ILinearAlgebraicEquationsSolver {
        #region Public
        Boolean TrySolve(Double[][] a, Double[] b);
        #endregion
    }
}
