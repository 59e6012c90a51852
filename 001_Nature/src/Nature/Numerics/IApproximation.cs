/*
 * Approximate takes a point x and a caller-owned array f.
 */
namespace Nature.Numerics {
    public interface IApproximation {
        #region Public
        void Approximate(double[] f, double x);
        #endregion
    }
}
