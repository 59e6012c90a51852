/*
 * Gives named access to a three-element double array holding temperature, pressure and compression
 * ratio, so code that works on raw double[] can read and write the slots by name. The struct holds
 * only a reference to the array: conversions to and from double[] share it, copies of the struct
 * share it, and a write through any of them is seen by all. A default-constructed value has no
 * array and throws NullReferenceException on any access, so values must come from Create or the
 * explicit cast.
 */
using Nature.Numerics;
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace Nature.Toolkit.GMix
{
    struct IsentropicCompressionVector : IVector
    {

        public const int TemperatureIndex = 0;
        public const int PressureIndex = 1;
        public const int CompressionRatioIndex = 2;

        /// <summary>
        /// Count follows the last member and so equals 3, the vector length.
        /// </summary>
        public enum VariableIndex { Temperature = TemperatureIndex, Pressure = PressureIndex, CompressionRatio = CompressionRatioIndex, Count }
      

        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        double[] m_array;

        public double Temperature
        {
            get
            {
                return m_array[TemperatureIndex];
            }
            set
            {
                m_array[TemperatureIndex] = value;
            }
        }

        public double Pressure
        {
            get
            {
                return m_array[PressureIndex];
            }
            set
            {
                m_array[PressureIndex] = value;
            }
        }

        public double CompressionRatio
        {
            get
            {
                return m_array[CompressionRatioIndex];
            }
            set
            {
                m_array[CompressionRatioIndex] = value;
            }
        }

        public static IsentropicCompressionVector Create()
        {
            // The new array starts with all three slots at zero.
            return new IsentropicCompressionVector() { m_array = new double[3] };
        }

        public static IsentropicCompressionVector Create(double temperature, double pressure, double compressionRatio)
        {

            return new IsentropicCompressionVector() { m_array = new double[3] { temperature, pressure, compressionRatio } };
        }


        private IsentropicCompressionVector(double[] array)
        {
            // Only the explicit cast reaches this check; a null array throws
            // NullReferenceException on Length before it.
            if (array.Length != 3)
                throw new ArgumentOutOfRangeException();
            m_array = array;
        }


        public static explicit operator IsentropicCompressionVector(double[] array)
        {
            return new IsentropicCompressionVector(array);
        }

        public static implicit operator double[](IsentropicCompressionVector vector)
        {
            // Returns the stored array itself, so writes to the result change this vector.
            return vector.m_array;
        }

        /// <summary>
        /// Valid indexes are 0 to 2 as in the constants above; any other throws
        /// IndexOutOfRangeException.
        /// </summary>
        public double this[int i]
        {
            get { return m_array[i]; }
            set { m_array[i] = value; }
        }

        public int Length { get { return m_array.Length; } }
        public IEnumerator<double> GetEnumerator()
        {
            for (int i = 0; i < m_array.Length; i++)
                yield return m_array[i];
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Non-generic enumeration uses the array's own enumerator and yields boxed doubles.
            return m_array.GetEnumerator();
        }


    }
}
