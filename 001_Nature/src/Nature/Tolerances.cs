/*
 * Compares two double or float values for equality within an absolute bound, a relative bound, or
 * either one. The combined types pass when either of their two bounds holds.
 */
using System;

namespace Nature
{
    public struct DoubleAbsoluteTolerance : ITolerance<double>
    {
        private readonly double m_absolute;

        public DoubleAbsoluteTolerance(double absolute) { m_absolute = absolute; }

        /// <summary>
        /// Equal values always pass, even when the bound is zero.
        /// </summary>
        public bool AreSame(double value1, double value2) { return Math.Abs(value1 - value2) <= m_absolute; }
    }

    public struct DoubleRelativeTolerance : ITolerance<double>
    {
        private readonly double m_relative;

        public DoubleRelativeTolerance(double relative) { m_relative = relative; }

        public bool AreSame(double value1, double value2)
        {
            // The bound scales with the larger magnitude; 100 and 101 with 0.01 give 1 <= 1.01, so
            // they count as the same.
            return Math.Abs(value1 - value2) <= m_relative * Math.Max(Math.Abs(value1), Math.Abs(value2));
        }
    }

    public struct DoubleTolerance : ITolerance<double>
    {
        private readonly DoubleAbsoluteTolerance m_absolute;
        private readonly DoubleRelativeTolerance m_relative;

        public DoubleTolerance(double absolute, double relative)
        {
            m_absolute = new DoubleAbsoluteTolerance(absolute);
            m_relative = new DoubleRelativeTolerance(relative);
        }

        /// <summary>
        /// The absolute test covers values near zero, where the relative bound shrinks toward
        /// nothing.
        /// </summary>
        public bool AreSame(double value1, double value2) { return m_absolute.AreSame(value1, value2) || m_relative.AreSame(value1, value2); }
    }

    public struct SingleAbsoluteTolerance : ITolerance<float>
    {
        private readonly float m_absolute;

        public SingleAbsoluteTolerance(float absolute) { m_absolute = absolute; }

        /// <summary>
        /// Subtraction happens in float precision before the comparison.
        /// </summary>
        public bool AreSame(float value1, float value2) { return Math.Abs(value1 - value2) <= m_absolute; }
    }

    public struct SingleRelativeTolerance : ITolerance<float>
    {
        private readonly float m_relative;

        public SingleRelativeTolerance(float relative) { m_relative = relative; }

        public bool AreSame(float value1, float value2)
        {
            // Two zeros pass, since 0 <= 0.
            return Math.Abs(value1 - value2) <= m_relative * Math.Max(Math.Abs(value1), Math.Abs(value2));
        }
    }

    public struct SingleTolerance : ITolerance<float>
    {
        private readonly SingleAbsoluteTolerance m_absolute;
        private readonly SingleRelativeTolerance m_relative;

        public SingleTolerance(float absolute, float relative)
        {
            m_absolute = new SingleAbsoluteTolerance(absolute);
            m_relative = new SingleRelativeTolerance(relative);
        }

        /// <summary>
        /// Either bound suffices, as in the double version.
        /// </summary>
        public bool AreSame(float value1, float value2) { return m_absolute.AreSame(value1, value2) || m_relative.AreSame(value1, value2); }
    }
}
