using System.ComponentModel.Composition;
using System.Linq;

namespace Nature.Numerics
{
    /// <summary>
    /// Solves linear algebraic equations
    /// </summary>
    [Export(typeof(ILinearAlgebraicEquationsSolver))]
    public class AHRpGauss2004 : ILinearAlgebraicEquationsSolver
    {
        /// <summary>
        /// <para>upper triangular elimination</para>
        /// </summary>
        /// <param name="a">square A*x = b, A is modified into upper triangular U(*x = y).</param>
        /// <param name="b">x = inv(A)*b, y = inv(U)*b </param>
        /// <returns>true when successfully solved</returns>
        public static bool TrySolve(double[][] a, double[] b)
        {
            // N comes from b, so a must have at least N rows of at least N entries. Rows of a and
            // entries of b are reordered and overwritten in place, even when false is returned.
            int N = b.Length;
            for (int i = 0; i < N; i++)
            {
                //pivot choice from down
                var m = 0.0;
                int ip = i;
                // Scaled partial pivoting: each candidate's entry in column i is divided by its
                // row's largest magnitude over columns i..N-1. Example: rows [2, 100] and [1, 1]
                // at i = 0 give 0.02 and 1, so the second row wins despite its smaller entry.
                for (int k = i; k < N; k++)
                {
                    var akn = a[k]; //k-th row vector in A
                    double amax = 0;
                    for (int j = i; j < N; j++)
                    {
                        var d = akn[j];
                        if (d < 0) d = -d;
                        if (amax < d) amax = d;
                    }
                    // A row that is zero over all remaining columns makes the matrix singular, so
                    // no further search is needed.
                    if (amax == 0)
                        //singular|det(a)| = 0
                        return false;
                    var mk = akn[i] / amax;
                    if (mk < 0) mk = -mk;
                    if (m < mk)
                    {
                        m = mk;
                        ip = k;
                    }
                }

                if (m == 0)
                    //singular|det(a)| = 0
                    return false;
                //found pivot

                if (ip != i) //if pivot
                {
                    //interchange
                    var buf = a[i]; a[i] = a[ip]; a[ip] = buf;
                    // b is swapped with its row so each equation keeps its right side. Swapping
                    // row references of the jagged array moves no entries.
                    var b2 = b[i]; b[i] = b[ip]; b[ip] = b2;

                }
                //upper triangular elimination
                {
                    var ai = a[i];
                    var a_ii = ai[i];
                    for (int k = i + 1; k < N; k++)
                    {
                        var ak = a[k];
                        var mult = ak[i] / a_ii;
                        b[k] -= b[i] * mult;
                        {
                            var N2 = N;
                            // Column i below the diagonal is left as is, because back substitution
                            // reads only j > i and the diagonal.
                            for (int j = i + 1; j < N2; j++)
                                ak[j] -= ai[j] * mult;
                        }
                    }
                }


            } //end forward elimination	

            //backsubstitution
            for (var i = N - 1; i >= 0; i--)
            {
                var ai = a[i];
                {
                    var j1 = i + 1;
                    var N2 = N;
                    for (var j = j1; j < N2; j++)
                        b[i] -= b[j] * ai[j];
                }
                // ai[i] is nonzero here, because the chosen pivot had m > 0.
                b[i] /= ai[i];
            }
            return true;
        }

        /// <summary>
        /// <para>upper triangular elimination</para>
        /// </summary>
        /// <param name="a">square A*x = b, A is modified into upper triangular U(*x = y).</param>
        /// <param name="b">x = inv(A)*b, y = inv(U)*b </param>
        /// <exception cref="FailedSolvingLinearAlgebraicEquations">when unable to solve</exception>
        public static void Solve(double[][] a, double[] b)
        {
            if (!TrySolve(a, b))
                throw new FailedSolvingLinearAlgebraicEquations();
        }

        #region ILinearAlgebraicEquationsSolver Members

        bool ILinearAlgebraicEquationsSolver.TrySolve(double[][] a, double[] b)
        {
            return TrySolve(a, b);
        }

        #endregion
    }
}
