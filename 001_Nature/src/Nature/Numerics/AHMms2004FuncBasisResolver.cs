/*
 * Fits a function by least squares over sample points in a given basis. It builds the normal
 * equations S·c = s, where S[i][k] = Σ_j φ_i(x_j)φ_k(x_j) and s[i] = Σ_j f(x_j)φ_i(x_j). It solves
 * them with Solver and returns the basis with the coefficients.
 */
#region --- Using directives ---

using System;
using System.ComponentModel.Composition;
using System.Linq;

#endregion

namespace Nature.Numerics
{
    [Export(typeof(IFuncBasisResolver))]
    public sealed class AHMms2004FuncBasisResolver : IFuncBasisResolver
    {

        public AHMms2004FuncBasisResolver()
        {
            this.Solver = new AHRpGauss2004();
        }

        [ImportingConstructor]
        public AHMms2004FuncBasisResolver([Import(typeof(ILinearAlgebraicEquationsSolver), AllowDefault = true)]
                                          ILinearAlgebraicEquationsSolver solver = null)
        {
            // When MEF supplies no solver, AHRpGauss2004 is used, as in the parameterless
            // constructor.
            this.Solver = solver ?? new AHRpGauss2004();
        }

        public ILinearAlgebraicEquationsSolver Solver { get; private set; }

        #region IFuncBasisResolver Members


        public FuncBasisDecomposition Decompose(Func<double, double> function,
                                                    System.Collections.Generic.IEnumerable<double> domainPoints,
                                                    System.Collections.Generic.IEnumerable<Func<double, double>>
                                                        basisCollection)
        {
            var dom = domainPoints.ToArray();
            var bas = basisCollection.ToArray();
            var N = bas.Length;
            var M = dom.Length;
            var smat = NumericalTypeConverter.AllocateMatrix(bas.Length);
            var svector = new double[N];
            for (int i = 0; i < N; i++)
            {
                double s1 = 0; // sum(int_0^1 f(x)*fi[x]dx)
                for (int j = 0; j < M; j++)
                {
                    var x = dom[j];
                    // The function is re-evaluated for each basis function, so it runs N·M times
                    // in all.
                    var fx = function(x);
                    var fix = bas[i](x);
                    s1 += fx * fix;
                }
                svector[i] = s1;
                var smati = smat[i];
                for (int k = 0; k < N; k++)
                {
                    double ss = 0; // sum(int_0^1 fi[x]fk[x]dx)
                    for (int j = 0; j < M; j++)
                    {
                        var x = dom[j];
                        var fix = bas[k](x);
                        var fix2 = bas[i](x);
                        ss += fix * fix2;
                    }
                    smati[k] = ss;
                } //end
            } //end

            // Solve throws FailedSolvingLinearAlgebraicEquations when the solver reports failure;
            // on success svector holds the coefficients. Example: basis {1, x} at points {0, 1}
            // gives S = [[2,1],[1,1]] and s = [f(0)+f(1), f(1)], so the coefficients are f(0) and
            // f(1) − f(0).
            Solver.Solve(smat, svector);
            return new FuncBasisDecomposition(bas, svector);
        }

        #endregion


    }
}
