/*
 * ApplyCorrection receives the variable array x, which it can change in place.
 */
using System;

namespace Nature.Numerics {
    public interface ISoneVariableCorrection {
        #region Public
        void ApplyCorrection(Double[] x);
        #endregion
    }
}
