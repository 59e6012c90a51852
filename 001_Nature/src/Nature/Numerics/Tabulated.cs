/*
 * Samples a vector-valued function of one argument at points spaced geometrically from Min to Max,
 * then evaluates it by linear interpolation between neighbouring samples. The constructor calls
 * the function once per point and stores each point's slope towards the next point. Approximate
 * returns the end values for arguments outside the range. Otherwise it finds the left neighbour
 * directly from a logarithm instead of searching.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nature.Numerics
{
    /// <summary> 
    /// Represents a tabulated function with uniform logorithmic stepping through arguments.
    /// This functor implements a method of piece-wise linear approximation.
    /// </summary>
    [Serializable]
    public class Tabulated : IApproximation
    {
        Point[] m_points;
        /// <summary>
        /// Log(1 + delta), the logarithmic distance between neighbouring sample points.
        /// </summary>
        double m_logFactor;

        public int Nva { get; private set; }
        public int Npo { get; private set; }
        public double Min { get; private set; }
        public double Max { get; private set; }
        public double Increment { get; private set; }

        static VectorFunctionDelegate ConvertToVectorFunction(IEnumerable<ScalarFunctionDelegate> operatorCollection)
        {
            return (f, x) =>
            {
                // The collection is enumerated again on every call, and function j fills component
                // j.
                var operators = operatorCollection.ToArray();
                for (int j = 0; j < operators.Length; j++)
                    f[j] = operators[j](x);
                return;
            };
        }

        public Tabulated(IEnumerable<ScalarFunctionDelegate> operatorCollection, double min, double max, double delta)
            : this(ConvertToVectorFunction(operatorCollection), operatorCollection.Count(), min, max, delta)
        {
        }

        /// <param name="op">Delegate for operator returning vector value dependent on scalar value.</param>
        /// <param name="nva">Rank of vector returned by operator.</param>
        /// <param name="min">beginning of tabulation interval</param>
        /// <param name="max">ending of tabulation interval</param>
        /// <param name="delta">Relative step between neighbouring arguments.</param>
        public Tabulated(VectorFunctionDelegate op, int nva, double min, double max, double delta)
        {
            if (op == null)
                throw new ArgumentNullException();

            if (nva < 1)
                throw new ArgumentOutOfRangeException();

            Min = min;
            Max = max;
            Nva = nva;

            Increment = delta;
            m_logFactor = System.Math.Log(1 + delta);

            var a = new List<double>();
            // Each point is the previous one times (1 + delta), so min 1 and delta 0.1 give 1,
            // 1.1, 1.21, and so on. Max is appended when the stepping misses it exactly, so the
            // last interval may be shorter.
            for (var x1 = min; x1 <= max; x1 += delta * x1)
                a.Add(x1);

            if (!a.Contains(max))
                a.Add(max);

            Npo = a.Count;
            m_points = new Point[Npo];

            for (int i = 0; i < Npo; i++)
            {
                m_points[i].X = a[i];
                m_points[i].F = new double[Nva];
                op.Invoke(m_points[i].F, m_points[i].X);
                m_points[i].DfDx = new double[Nva];
            }

            for (int i = 0; i < Npo - 1; i++)
            {
                // Point is a struct, so pnt is a copy. Its DfDx array is still the stored point's
                // array, so the slopes land in m_points.
                var pnt = m_points[i];
                var pnt1 = m_points[i + 1];
                for (int j = 0; j < Nva; j++)
                    pnt.DfDx[j] = (pnt1.F[j] - pnt.F[j]) / (pnt1.X - pnt.X);
            }
            // The last point has no right neighbour, and a zero slope makes it return its own
            // values.
            m_points.Last().DfDx.Assign(0);
        }

        public void Approximate(double[] f, double x)
        {
            if (x < Min) // фиксация на левом крае
            {
                f.CopyFrom(m_points[0].F);
                return;
            }
            if (x > Max) // фиксация на правом крае
            {
                f.CopyFrom(m_points.Last().F);
                return;
            }

            var pnt = FindPoint(x);
            for (int i = 0; i < Nva; i++)
                f[i] = pnt.F[i] + (x - pnt.X) * pnt.DfDx[i];
        }

        /// <summary>
        /// Find nearest left point.
        /// </summary>
        Point FindPoint(double x)
        {
            // The index is the logarithm to base (1 + delta) of x / Min, truncated. For example, x
            // 1.15 with min 1 and delta 0.1 gives 1.466, so index 1 and point 1.1. Accumulated
            // rounding in the sample points can put that point just above x, which is why the code
            // steps back one.
            var log = System.Math.Log(x / Min) / m_logFactor;
            var i = (int)log;
            var pnt = m_points[i];

            if (pnt.X > x)
            {
                i--;
                pnt = m_points[i];
            }

            return pnt;
        }

        [Serializable]
        struct Point
        {
            public double X { get; set; }
            public double[] F { get; set; }
            public double[] DfDx { get; set; }

            public void Approximate(double[] f, double x)
            {
                for (int i = 0; i < f.Length; i++)
                    f[i] = F[i] + (x - X) * DfDx[i];
            }
        }
    }
}
