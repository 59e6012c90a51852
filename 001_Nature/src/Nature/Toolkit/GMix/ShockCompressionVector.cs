/*
 * Gives named access to a four-element double array holding temperature, pressure, compression
 * ratio and Mach number, the unknowns of the shock-wave solve. ShockWaveSoneFunction casts the
 * solver's x arrays to this type, so the length has to stay 4 to match its Nva. Like the
 * isentropic vector, the struct holds only a reference: casts, copies and the implicit double[]
 * conversion all share one array. A default-constructed value has no array and throws
 * NullReferenceException, so instances come from Create or the explicit cast.
 */
using Nature.Numerics;
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace Nature.Toolkit.GMix
{
    struct ShockCompressionVector: IVector 
    {
        /// <summary>
        /// Slot order is fixed: ShockWaveSoneSolver builds its convergence radii with Create in
        /// this order, and the formulations read x by these positions.
        /// </summary>
        public const int TemperatureIndex = 0;
        public const int PressureIndex = 1;
        public const int CompressionRatioIndex = 2;
        public const int MachNumberIndex = 3;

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

        public double MachNumber
        {
            get
            {
                return m_array[MachNumberIndex];
            }
            set
            {
                m_array[MachNumberIndex] = value;
            }
        }

        public static ShockCompressionVector Create()
        {
            // The new array starts with all four slots at zero.
            return new ShockCompressionVector(){m_array = new double[4]};
        }

        public static ShockCompressionVector Create(double temperature, double pressure, double compressionRatio, double machNumber)
        {
            
            return new ShockCompressionVector(){m_array = new double[4]{temperature, pressure, compressionRatio, machNumber}};
        }


        private ShockCompressionVector(double[] array)
        {
            // Only the explicit cast reaches this check; a null array throws
            // NullReferenceException on Length first.
            if (array.Length != 4)
                throw new ArgumentOutOfRangeException();
            m_array = array;
        }


        public static explicit operator ShockCompressionVector(double[] array)
        {
            return new ShockCompressionVector(array);
        }

        public static implicit operator double[](ShockCompressionVector vector)
        {
            // Returns the stored array itself, not a copy.
            return vector.m_array;
        }

        /// <summary>
        /// Valid indexes are 0 to 3; any other throws IndexOutOfRangeException.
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
            // Non-generic enumeration yields boxed doubles through the array's enumerator.
            return m_array.GetEnumerator();
        }

    
    }
}
