/*
 * Solves A·x = b by Gaussian elimination with column pivoting, where columns are swapped only
 * through a permutation array, never by moving matrix entries. The nested Data struct wraps the
 * caller's matrix (elimination writes into it), a private copy of b, and the permutation. TrySolve
 * eliminates forward and back-substitutes on the permuted unknowns. Export then writes each result
 * to its original position in b. The Provision passed by ref keeps the Data arrays, so repeated
 * solves of one size skip allocation.
 */
using System;
using System.Diagnostics.Contracts;
using System.ComponentModel.Composition;

namespace Nature.Numerics
{
    [Export(typeof(ILinearAlgebraicEquationsSolver))]
    public class AHCpGauss2004 : ILinearAlgebraicEquationsSolver
    {
        private struct Data
        {
            private double[][] m_a;
            private double[] m_b;
            int[] m_columns;
            int m_nva;
            public Data(int nva)
            {
                this = new Data();
                m_columns = new int[nva];
                m_b = new double[nva];
                m_nva = nva;
            }
            public void Import(double[][] a, double[] b)
            {
                m_a = a;
                for (int i = 0; i < m_b.Length; i++)
                {
                    // Resets the permutation to identity on every import, so a reused provision
                    // starts unpermuted.
                    m_columns[i] = i;
                    m_b[i] = b[i];
                }
            }
            public void Export(double[] b)
            {
                for (int i = 0; i < m_nva; i++)
                {
                    // Undoes the permutation: with m_columns = [1, 0] and m_b = [p, q], this sets
                    // b[1] = p and b[0] = q.
                    var j = m_columns[i];
                    b[j] = m_b[i];
                }
            }
            public double this[int i]
            {
                get
                {
                    return m_b[i];
                }
                set
                {
                    m_b[i] = value;
                }
            }
            public double this[int i, int j]
            {
                get
                {
                    // Logical column j maps to physical column m_columns[j], so a column swap only
                    // changes this lookup.
                    return m_a[i][m_columns[j]];
                }
                set
                {
                    m_a[i][m_columns[j]] = value;
                }
            }
            public void SwapColumns(int j1, int j2)
            {
                var buf = m_columns[j1];
                m_columns[j1] = m_columns[j2];
                m_columns[j2] = buf;
            }
        }
        private class Provision
        {
            public Data Data { get; set; }
        }

        public bool TrySolve(double[][] a, double[] b, ref Object provisionObject)
        {
            var N = a.Length;
            var provision = provisionObject as Provision;
            if (provision == null)
            {
                // The provision is sized by this call's N; a caller reusing it must pass systems
                // of that same size.
                provision = new Provision { Data = new Data(N) };
                provisionObject = provision;
            }

            {
                var data = provision.Data;
                data.Import(a, b);

                {
                    //forward elimination
                    for (int k = 0; k < N; k++)
                    {
                        // Column pivoting

                        /* Find the row with the biggest pivoting element */
                        var h = 0.0;
                        var kp = k; /* Row with the biggest pivoting element */

                        double ajk;
                        // Scans row k across the remaining logical columns for the entry of
                        // largest magnitude. Ties keep the earlier column because the test is
                        // strict.
                        for (int j = k; j < N; j++)
                        {
                            ajk = data[k, j];
                            if ((ajk < 0) ? (h < -ajk) : (h < ajk))
                            {
                                kp = j;
                                h = (ajk < 0) ? -ajk : ajk;
                            }
                        }

                        // A zero remainder in row k leaves no usable pivot. False is returned with
                        // the matrix partly eliminated but b unchanged, since b is written only by
                        // Export.
                        if (h == 0)
                        {
                            /* Singular matrix */
                            return false;
                        }

                        data.SwapColumns(k, kp);

                        var ak = data[k, k];
                        for (int i = k + 1; i < N; i++)
                        {
                            var amult = data[i, k] / ak;
                            // The right-hand side gets the same multiplier as the row, which keeps
                            // the reduced system equivalent.
                            data[i] -= data[k] * amult;
                            for (int j = k + 1; j < N; j++)
                                data[i, j] -= data[k, j] * amult;
                        } /* End of for i=k+1... */
                    }/* End of for k=1... */
                }

                //back substitution
                for (int i = N - 1; i >= 0; i--)
                {

                    for (int j = i + 1; j < N; j++)
                        data[i] -= data[j] * data[i, j];
                    // Divides by the pivot of row i, which is nonzero because the pivot search
                    // accepted it.
                    data[i] /= data[i, i];
                }

                data.Export(b);
                return true;
            }
        }

        /// <param name="a"><para>n*n matrix, changes with progress, (/=inv(A))</para>
        /// Upper triangular elimination.</param>
        /// <param name="b">n-dim vector
        /// On exit contains solution</param>
        /// <para>solution x returned into b</para>
        /// <returns><para>false - singular</para><para>true - OK</para></returns>
        public bool TrySolve(double[][] a, double[] b)
        {
            // A null provision makes each call through this overload allocate new Data.
            Object provisionObject = null;
            return TrySolve(a, b, ref provisionObject);
        }
    }


}
