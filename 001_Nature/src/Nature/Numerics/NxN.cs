/*
 * Holds a square matrix as jagged rows and solves linear systems with it through an in-place
 * triangular decomposition with row pivoting. Decompose overwrites the stored entries with the
 * factors and records the row swaps in the index array. Solve then replays those swaps and
 * eliminations on a right-hand side and overwrites it with the solution. Decompose must therefore
 * run before Solve, and afterwards the matrix no longer holds its original values.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace Nature.Numerics
{
    [DebuggerDisplay("NxN[{Nva}][{Nva}]")]
    public class NxN : INxN
    {
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        double[][] m_matrix;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int[] m_index;

        public NxN(int rank)
        {
            m_matrix = Extensions.AllocateMatrix<double>(rank, rank);
            m_index = new int[rank];
        }

        public NxN(double[][] matrix)
        {
            // The caller's array is kept, not copied, so later changes on either side are shared.
            // The index array stays unallocated until Decompose.
            m_matrix = matrix;

            if (matrix == null)
                throw new ArgumentNullException();

            for (int i = matrix.Length, j = 0; j < i; j++)
            {
                if (matrix[j] == null)
                    throw new System.ArgumentException();
                if (matrix[j].Length != i)
                    throw new System.ArgumentException();
            }
        }

        public NxN(string text)
        {
            var matrix = NumericalTypeConverter.ConvertToArray(text);

            var n = (int)System.Math.Sqrt(matrix.Length);
            if (n * n != matrix.Length)
                throw new ArgumentException();

            m_matrix = new double[n][];
            for (int i = 0; i < n; i++)
            {
                m_matrix[i] = new double[n];
                for (int j = 0; j < n; j++)
                    m_matrix[i][j] = matrix[i * n + j];
            }
        }

        public static implicit operator NxN(string matrix)
        {
            return new NxN(matrix);
        }

        /// <summary>
        /// Выполняет решение системы линейных уравнений. 
        /// </summary>
        public void Solve<T>(T rhs)
            where T : IVector
        {
            SimpleSolve<T>(m_matrix, m_index, rhs);
        }

        public double this[int i, int j]
        {
            get { return m_matrix[i][j]; }
            set { m_matrix[i][j] = value; }
        }

        public int Nva
        {
            get { return m_matrix.Length; }
        }

        public static implicit operator double[][](NxN matrix)
        {
            // Clone copies only the outer array, so the rows are still this matrix's own and
            // writing through the result changes this matrix.
            return (double[][])matrix.m_matrix.Clone();
        }

        /// <summary>
        /// Выполняет треугольное разложение матрицы. Матрица изменяется. 
        /// </summary>
        public static void SimpleDecomposition(double[][] a, int[] index)
        {
            int n = a.Length;
            for (int i = 0; i < n; i++)
                index[i] = i;

            for (int i = 0; i < n; ++i)// move along the diagonal
            {// find the pivot element

                // Scaled pivoting: each candidate row's entry in column i is measured against that
                // row's largest remaining magnitude. For example, rows [1, 100] and [2, 1] score
                // 0.01 and 1, so the second row becomes the pivot. A candidate row whose remaining
                // entries are all zero throws.
                int iPivot = i;
                double pivot = 0f;
                for (int i2 = i; i2 < n; i2++)
                {
                    var p = a[i2];
                    double dPiv = 0;
                    for (int j = i; j < n; j++)
                    {
                        var d = p[j];
                        if (d < 0)
                            d = -d;
                        if (dPiv < d)
                            dPiv = d;
                    }

                    if (dPiv == 0)
                        throw new SimpleDecompositionFailedException();

                    var dPivRel = p[i] / dPiv;
                    if (dPivRel < 0)
                        dPivRel = -dPivRel;

                    if (pivot < dPivRel)
                    {
                        pivot = dPivRel;
                        iPivot = i2;
                    }
                }

                if (pivot == 0)
                    throw new SimpleDecompositionFailedException();

                if (iPivot != i) // change row
                {
                    index[i] = iPivot;
                    var t1 = a[i];
                    var t2 = a[iPivot];
                    // Only columns i and beyond are swapped, and the multipliers left of the
                    // diagonal stay in place. This is why SimpleSolve must apply swaps and
                    // eliminations in the same interleaved order.
                    for (int j = i; j < n; j++)
                    {
                        var a1 = t1[j];
                        t1[j] = t2[j];
                        t2[j] = a1;
                    }
                }

                var rowi = a[i];
                var rowii = rowi[i];

                for (int i2 = i + 1; i2 < n; i2++) // move along the rows below
                {
                    var rowi2 = a[i2];
                    var v = rowi2[i] / rowii;

                    // The multiplier replaces the eliminated entry. This leaves the lower factor
                    // below the diagonal and the upper factor on and above it.
                    rowi2[i] = v;
                    for (int j = i + 1; j < n; j++)
                        rowi2[j] -= rowi[j] * v;
                }
            }
        }

        /// <summary>Solve system of linear equations. Matrix must be deccomposed by SimpleDecomposition method. Rhs may be o some special type. </summary>
        public static void SimpleSolve<TVector>(double[][] a, int[] index, TVector rhs)
            where TVector : IVector
        {
            int n = a.Length;
            // Forward pass: at step i, swap rhs entries i and index[i], then subtract the stored
            // multipliers. The last step is skipped because index[n-1] is always n-1 and no rows
            // lie below it.
            for (int i = 0; i < n - 1; ++i)
            {
                int k = index[i];
                var x1 = rhs[i];
                rhs[i] = rhs[k];
                rhs[k] = x1;

                for (int i2 = i + 1; i2 < n; i2++)
                {
                    var to = a[i2][i];
                    rhs[i2] -= rhs[i] * to;
                }
            }

            // Back substitution against the upper factor, dividing by each diagonal pivot;
            // decomposition has already rejected a zero pivot.
            for (int i = n - 1; i >= 0; i--)
            {
                var ai = a[i];
                for (int j = i + 1; j < n; j++)
                    rhs[i] -= rhs[j] * ai[j];

                rhs[i] /= ai[i];
            }
        }

        public void Decompose()
        {
            // The constructors that take an existing array or text leave the index null, so it is
            // created here on first use.
            if (m_index == null)
                m_index = new int[Nva];
            SimpleDecomposition(m_matrix, m_index);
        }

        public class SimpleDecompositionFailedException : System.Exception
        {
        }
    }
}
