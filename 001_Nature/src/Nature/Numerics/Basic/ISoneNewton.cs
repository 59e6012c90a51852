/*
 * Solve works on array x; anchor passes by reference, so Solve may replace it.
 */
namespace Nature.Numerics.Basic {
    public interface ISoneNewton {
        #region Methods
        void Solve(double[] x, ref object anchor);
        #endregion
    }
}
