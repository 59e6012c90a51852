/*
 * Static helpers for the numeric code: jagged-matrix allocation, magnitude and tolerance checks on
 * arrays, element copies, and forward-difference Jacobians written into an INxN matrix. It also
 * wraps ILinearAlgebraicEquationsSolver so that a false result becomes
 * FailedSolvingLinearAlgebraicEquations. Array loops run to the length of the first (target)
 * array, so a shorter second array fails on indexing and extra entries in a longer one are
 * ignored. Matrix assignment checks nulls and sizes before copying.
 */
#region --- Using directives ---

using System;
using System.Diagnostics.Contracts;

#endregion

namespace Nature.Numerics
{
    public static class Extensions
    {
        #region Array2dExtension Members
        public static T[][] AllocateMatrix<T>(int n, int m)
        {
            var ret = new T[n][];
            for (int k = 0; k < n; k++) ret[k] = new T[m];
            return ret;
        }
        /// <summary>
        /// Row k gets length m(k), so m = k =&gt; k + 1 yields a lower-triangular layout with rows
        /// 1, 2, 3, … long.
        /// </summary>
        public static T[][] AllocateMatrix<T>(int n, Func<int, int> m)
        {
            var ret = new T[n][];
            for (int k = 0; k < n; k++) ret[k] = new T[m(k)];
            return ret;
        }
        #endregion

        /// <summary>
        /// Returns NaN for an empty array, otherwise the largest absolute value; [−3, 2] gives 3.
        /// </summary>
        public static double Amax(this ReadOnlyArray<double> array)
        {
            if (array.Length == 0) return Double.NaN;
            double amax = Math.Abs(array[0]);
            for (int i = 1; i < array.Length; i++)
            {
                var a = Math.Abs(array[i]);
                if (amax < a)
                    amax = a;
            }
            return amax;
        }
        public static bool IsSame(this ReadOnlyArray<double> lhs, ReadOnlyArray<double> rhs)
        {
            // An empty lhs compares as the same to any rhs, since the loop never runs.
            return lhs.IsSame(rhs, new DoubleAbsoluteTolerance(0));
        }
        public static bool IsSame(this ReadOnlyArray<double> lhs, ReadOnlyArray<double> rhs, DoubleAbsoluteTolerance absTol)
        {
            for (int i = 0; i < lhs.Length; i++)
                if (!absTol.AreSame(lhs[i], rhs[i]))
                    return false;
            return true;
        }
        public static bool IsSame(this ReadOnlyArray<double> lhs, ReadOnlyArray<double> rhs, DoubleRelativeTolerance relTol)
        {
            for (int i = 0; i < lhs.Length; i++)
                if (!relTol.AreSame(lhs[i], rhs[i]))
                    return false;
            return true;
        }
        /// <summary>
        /// Each CopyFrom overload writes a.Length entries, so the source must be at least that
        /// long.
        /// </summary>
        public static void CopyFrom(this double[] a, double val)
        {
            for (int i = 0; i < a.Length; i++)
                a[i] = val;
        }
        public static void CopyFrom(this double[] a, ReadOnlyArray<double> val)
        {
            for (int i = 0; i < a.Length; i++)
                a[i] = val[i];
        }
        public static void CopyFrom(this double[] a, double[] other)
        {
            for (int i = 0; i < a.Length; i++)
                a[i] = other[i];
        }
        public static double AMax(this double[] a)
        {
            if (a.Length == 0)
                return double.NaN;
            double _max, max = Math.Abs(a[0]);
            for (int i = 1; i < a.Length; i++)
            {
                if (max < (_max = Math.Abs(a[i])))
                    max = _max;
            }
            return max;
        }
        /// <summary>
        /// The strict comparison keeps the first index among equal magnitudes, so [2, −2] gives 2
        /// at index 0. An empty array gives NaN and −1.
        /// </summary>
        public static double AMax(this double[] a, out int index)
        {
            if (a.Length == 0)
            {
                index = -1;
                return double.NaN;
            }

            double _max, max = Math.Abs(a[0]);
            index = 0;
            for (int i = 1; i < a.Length; i++)
            {
                if (max < (_max = Math.Abs(a[i])))
                {
                    max = _max;
                    index = i;
                }
            }
            return max;
        }
        public static void Assign(this double[] arr, double val)
        {
            for (int i = 0; i < arr.Length; i++)
                arr[i] = val;
        }
        public static void Assign(this double[] arr, double[] val)
        {
            for (int i = 0; i < arr.Length; i++)
                arr[i] = val[i];
        }
        /// <summary>
        /// Builds a forward-difference Jacobian column by column. y receives f(x), then each x[k]
        /// is nudged, f is recomputed into ytmp, and column k becomes factor·(ytmp − y)/dx.
        /// </summary>
        public static void Linearize<TNxN>(this TNxN matrix, ISoneFunction function, double[] x, double[] y,
                 double[] absTol, double[] relTol, double[] lowerLimit, double[] upperLimit, double[] ytmp, double factor)
                        where TNxN : INxN
        {
            int N = function.Nva;
            function.Compute(x, y);

            for (int k = 0; k < N; k++)
            {
                var tmp = x[k];
                // The step mixes absolute and relative parts: absTol = 1E-6, relTol = 1E-3, x = 2
                // gives dx = 0.5·(1E-6 + 2E-3) = 0.0010005.
                var dx = 0.5 * (absTol[k] + Math.Abs(relTol[k] * tmp));
                // Steps backward when a forward step would pass the upper limit; a null upperLimit
                // skips this check.
                if (upperLimit != null && upperLimit[k] < x[k] + dx)
                    dx = -dx;
                x[k] += dx;
                function.Compute(x, ytmp);
                for (int i = 0; i < N; i++)
                {
                    matrix[i, k] = factor * (ytmp[i] - y[i]) / dx;
                }
                // Restoring x[k] keeps every later column evaluated at the original point. If
                // Compute throws, x[k] stays perturbed.
                x[k] = tmp;
            }
        }

        public static void Linearize<TNxN>(this TNxN matrix, ISoneApproximation linearizible, double[] x, double[] y,
               double[] absTol, double[] relTol, double[] lowerLimit, double[] upperLimit, double[] ytmp, double factor)
                        where TNxN : INxN
        {
            int N = linearizible.Nva;
            // The approximation is configured once at the base point and then reused for every
            // perturbed evaluation.
            linearizible.ConfigureApproximation(x);
            linearizible.Approximate(x, y);

            for (int k = 0; k < N; k++)
            {
                var tmp = x[k];
                var dx = 0.5 * (absTol[k] + Math.Abs(relTol[k] * tmp));
                if (upperLimit != null && upperLimit[k] < x[k] + dx)
                    dx = -dx;
                x[k] += dx;
                linearizible.Approximate(x, ytmp);
                for (int i = 0; i < N; i++)
                    matrix[i, k] = factor * (ytmp[i] - y[i]) / dx;
                x[k] = tmp;
            }
        }

        public static void Solve<TLinearAlgebraicEquationsSolver>(this TLinearAlgebraicEquationsSolver solver, double[][] a, double[] b)
            where TLinearAlgebraicEquationsSolver : ILinearAlgebraicEquationsSolver
        {
            if (!solver.TrySolve(a, b))
                throw new FailedSolvingLinearAlgebraicEquations();
        }

        public static double[] TrySolve<TLinearAlgebraicEquationsSolver>(this TLinearAlgebraicEquationsSolver solver, String aString, String bString)
            where TLinearAlgebraicEquationsSolver : ILinearAlgebraicEquationsSolver
        {
            var a = NumericalTypeConverter.ConvertToMatrix(aString);
            var b = NumericalTypeConverter.ConvertToArray(bString);
            // Returns b, now holding the solution, or null when the solver fails. A row count
            // differing from b's length throws ArgumentException.
            if (a.Length != b.Length)
                throw new ArgumentException();
            return solver.TrySolve(a, b) ? b : null;
        }

        /// <returns>x where a*x = b</returns>
        /// <exception cref="FailedSolvingLinearAlgebraicEquations">when unable to solve</exception>
        public static double[] Solve<TLinearAlgebraicEquationsSolver>(this TLinearAlgebraicEquationsSolver solver, String aString, String bString)
            where TLinearAlgebraicEquationsSolver : ILinearAlgebraicEquationsSolver
        {
            var a = NumericalTypeConverter.ConvertToMatrix(aString);
            var b = NumericalTypeConverter.ConvertToArray(bString);
            if (a.Length != b.Length)
                throw new ArgumentException();
            // Same parsing and size check as TrySolve, but failure throws instead of returning
            // null.
            if (solver.TrySolve(a, b))
                return b;

            throw new FailedSolvingLinearAlgebraicEquations();
        }


        public static void Solve(this INxN matrix, double[] rhs)
        {
            Solve(matrix, new Vector(rhs));
        }

        /// <summary>
        /// Fills every entry of the Nva × Nva matrix from rhs(i, j), row by row.
        /// </summary>
        public static void Assign<TMatrix>(this TMatrix lhs, Func<int, int, double> rhs)
            where TMatrix : INxN
        {
            for (int i = 0; i < lhs.Nva; i++)
                for (int j = 0; j < lhs.Nva; j++)
                    lhs[i, j] = rhs(i, j);
        }

        public static void Assign<TMatrix>(this TMatrix lhs, double[][] rhs)
            where TMatrix : INxN
        {
            // The jagged array is wrapped in an NxN so the same checked copy applies.
            MMAssign(lhs, new NxN(rhs));
        }

        public static void Assign<TMatrix1, TMatrix2>(this TMatrix1 lhs, TMatrix2 rhs)
            where TMatrix1 : INxN
            where TMatrix2 : INxN
        {
            MMAssign(lhs, rhs);
        }
        static void MMAssign<TMatrix1, TMatrix2>(this TMatrix1 lhs, TMatrix2 rhs)
            where TMatrix1 : INxN
            where TMatrix2 : INxN
        {
            // ReferenceEquals is used because the generic parameters may be value types, where ==
            // is unavailable; a boxed struct is never null.
            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
                throw new ArgumentNullException();
            // Sizes must match exactly, otherwise ArgumentOutOfRangeException is thrown.
            if (lhs.Nva != rhs.Nva)
                throw new ArgumentOutOfRangeException();
            for (int i = 0; i < lhs.Nva; i++)
                for (int j = 0; j < lhs.Nva; j++)
                    lhs[i, j] = rhs[i, j];
        }


    }

    /// <summary>
    /// Thrown by the Solve wrappers here when the solver reports failure.
    /// </summary>
    [Serializable]
    public class FailedSolvingLinearAlgebraicEquations : Exception
    {
        public FailedSolvingLinearAlgebraicEquations()
        {
        }

        public FailedSolvingLinearAlgebraicEquations(string message)
            : base(message)
        {
        }

        public FailedSolvingLinearAlgebraicEquations(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
