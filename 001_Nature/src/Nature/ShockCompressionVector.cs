/*
 * Gives named, fixed-index access to a four-element double array holding temperature, pressure,
 * compression ratio and Mach number, so the solver's plain array can be read by name in the shock
 * equations. Casting from double[] wraps that same array after a length check, and the implicit
 * cast back returns the same internal array, so writes through either view land in one buffer.
 */
using Nature.Numerics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Nature
{
    internal struct ShockCompressionVector : IVector, IEnumerable<double>
    {
        /// <summary>
        /// The property getters and Create rely on this slot order, and the solver's radius vectors
        /// use the same order.
        /// </summary>
        public const int TemperatureIndex = 0;
        public const int PressureIndex = 1;
        public const int CompressionRatioIndex = 2;
        public const int MachNumberIndex = 3;

        /// <summary>
        /// This is null in default(ShockCompressionVector), so members that touch the array throw
        /// until Create or a cast sets it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        double[] m_array;

        public double Temperature { get { return m_array[0]; } set { m_array[0] = value; } }

        public double Pressure { get { return m_array[1]; } set { m_array[1] = value; } }

        public double CompressionRatio { get { return m_array[2]; } set { m_array[2] = value; } }

        public double MachNumber { get { return m_array[3]; } set { m_array[3] = value; } }


        public static ShockCompressionVector Create() { return new ShockCompressionVector { m_array = new double[4] }; }
        public static ShockCompressionVector Create(double temperature, double pressure, double compressionRatio, double machNumber)
        {
            var a = default(ShockCompressionVector);
            a.m_array = new double[4];
            a.m_array[0] = temperature;
            a.m_array[1] = pressure;
            a.m_array[2] = compressionRatio;
            a.m_array[3] = machNumber;
            return a;
        }

        private ShockCompressionVector(double[] array)
        {
            // Any length other than 4 throws ArgumentOutOfRangeException; a null array throws
            // NullReferenceException here instead.
            if (array.Length != 4)
                throw new ArgumentOutOfRangeException();
            m_array = array;
        }

        public static explicit operator ShockCompressionVector(double[] array)
        {
            return new ShockCompressionVector(array);
        }

        public static implicit operator double[] (ShockCompressionVector vector)
        {
            return vector.m_array;
        }

        #region interface IVector implementation
        public double this[int i]
        {
            get { return m_array[i]; }
            set { m_array[i] = value; }
        }

        public int Length { get { return m_array.Length; } }

        #endregion

        #region interface IEnumerable<double> implementation

        public IEnumerator<double> GetEnumerator()
        {
            for (var i = 0; i < m_array.Length; i++)
                yield return m_array[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_array.GetEnumerator();
        }
        #endregion
    }
}
