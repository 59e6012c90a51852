/*
 * Scalar function contract: Compute maps one Double variable to one Double result.
 */
using System;

namespace Nature.Numerics {
    public interface IFunction {
        #region Public Methods
        Double Compute(Double variable);
        #endregion
    }
}
