/*
 * Packs a gas state into one flat double array for numeric code. The leading entries hold
 * per-species values, and the last two hold temperature and then pressure. TPYVector, TPXVector,
 * TPDXVector and TPDYVector share this layout and differ only in the name given to the species
 * entries. TPVector holds just T and P as two properties. The array-backed structs wrap their
 * array without copying, so struct copies, conversions to double[] and the species property all
 * alias one storage. A write through any of them is seen by all.
 */
using System;

namespace Nature.Toolkit
{
    /// <summary>
    /// For nsp = 3 the array has length 5: indexes 0 to 2 are mass fractions, 3 is T and 4 is P. A
    /// default value has a null array, and among its members only CopyFrom allocates one; the
    /// others throw.
    /// </summary>
    public struct TPYVector : Numerics.IVector
    {
        /// <summary>
        /// Fills only the species slots and leaves T and P untouched. The bound is Nsp, which is
        /// the array length minus two.
        /// </summary>
        public void SetY(double value)
        {
            for (int i = 0; i < Nsp; i++)
            {
                m_vector[i] = value;				
            }
        }

        /// <summary>
        /// Because this is a struct, the allocation lands in the copy the call runs on. Call it on
        /// a variable or field that is kept, or the new array is lost.
        /// </summary>
        public void CopyFrom(IdealGasMixture mixture)
        {
            int nsp = mixture.Nsp;                      // initialize constants 

            // An existing array is reused even if its length differs from mixture.Nsp + 2. T and P
            // then go to the last two slots of that array.
            if (m_vector == null)
            {
                m_vector = new double[mixture.Nsp + 2];
            }

            // Copies the mass fractions element by element into the species slots.
            Double[] y = mixture.SpeciesMassFractions.Data;
            for (int k = 0; k < nsp; k++)
            {
                m_vector[k] = y[k];
            }

            this.T = mixture.Temperature;
            this.P = mixture.Pressure;
        }

        /// <summary>
        /// Passes T, P and Y to UpdateTPY. Y is the whole backing array, so its last two entries
        /// are T and P rather than species values.
        /// </summary>
        public void CopyTo(IdealGasMixture mixture)
        {
            mixture.UpdateTPY(T, P, Y);
        }

        /// <summary>
        /// Allocates nsp species slots plus two for T and P, all zero.
        /// </summary>
        public TPYVector(int nsp)
        {
            m_vector = new double[nsp + 2];
        }

        /// <summary>
        /// Wraps the given array without copying, and its last two entries are read as T and P. An
        /// array shorter than 2 leaves T and P unaddressable.
        /// </summary>
        public TPYVector(double[] vector)
        {
            m_vector = vector;
        }

        /// <summary>
        /// Returns the backing array itself, so edits to the result change this vector.
        /// </summary>
        public static implicit operator double[](TPYVector v)
        {
            return v.m_vector;
        }

        /// <summary>
        /// Copies only T and P into a new TPVector, which shares no storage with this vector.
        /// </summary>
        public static implicit operator TPVector(TPYVector v)
        {
            return new TPVector() { T = v.T, P = v.P }; ;
        }

        public static implicit operator TPYVector(double[] array)
        {
            return new TPYVector(array);
        }

        private double[] m_vector;

        /// <summary>
        /// Derived from the array length, so an array of length n holds n − 2 species values.
        /// </summary>
        public int Nsp
        {
            get { return m_vector.Length - 2; }
        }

        /// <summary>
        /// Returns the entire array of length Nsp + 2, not just the species part.
        /// </summary>
        public double[] Y
        {
            get { return m_vector; }
        }

        /// <summary>
        /// Stored at index Length − 2, the second-to-last slot.
        /// </summary>
        public double T
        {
            get { return m_vector[m_vector.Length - 2]; }
            set { m_vector[m_vector.Length - 2] = value; }
        }

        public double P
        {
            get { return m_vector[m_vector.Length - 1]; }
            set { m_vector[m_vector.Length - 1] = value; }
        }

        /// <summary>
        /// Indexes the raw array: 0 to Nsp − 1 are species, Nsp is T and Nsp + 1 is P.
        /// </summary>
        public double this[int i]
        {
            get { return m_vector[i]; }
            set { m_vector[i] = value; }
        }

        public int Length
        {
            get { return m_vector.Length; }
        }

        /// <summary>
        /// Enumerates every slot, species first, then T and P.
        /// </summary>
        public System.Collections.Generic.IEnumerator<double> GetEnumerator()
        {
            foreach (var item in m_vector)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Same order as the generic enumerator, taken straight from the array.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_vector.GetEnumerator();
        }
    }

    /// <summary>
    /// Holds T and P as separate auto-properties rather than an array, so each copy of this struct
    /// is independent.
    /// </summary>
    public struct TPVector : Numerics.IVector
    {
        public double T
        {
            get;
            set;
        }

        public double P
        {
            get;
            set;
        }

        /// <summary>
        /// Index 0 maps to T. Every other index, including negative or large ones, maps to P, so
        /// the indexer never throws.
        /// </summary>
        public double this[int i]
        {
            get
            {
                switch (i)
                {
                    case 0: return T;
                    default: return P;
                }
            }
            set
            {
                switch (i)
                {
                    case 0: T = value; break;
                    default: P = value; break;
                }
            }
        }

        /// <summary>
        /// Fixed at 2, matching the two values the indexer and the enumerator expose.
        /// </summary>
        public int Length
        {
            get { return 2; }
        }

        /// <summary>
        /// Yields T and then P, the same order as indexes 0 and 1.
        /// </summary>
        public System.Collections.Generic.IEnumerator<double> GetEnumerator()
        {
            yield return T;
            yield return P;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Same layout and aliasing as TPYVector, with the species slots exposed as X. It has no
    /// CopyFrom, so a default value keeps a null array and its members throw.
    /// </summary>
    public struct TPXVector : Numerics.IVector
    {
        private double[] m_vector;

        public TPXVector(int nsp)
        {
            m_vector = new double[nsp + 2];
        }

        public TPXVector(double[] vector)
        {
            m_vector = vector;
        }

        public static implicit operator double[](TPXVector v)
        {
            return v.m_vector;
        }

        public static implicit operator TPVector(TPXVector v)
        {
            return new TPVector() { T = v.T, P = v.P }; ;
        }

        public static implicit operator TPXVector(double[] array)
        {
            return new TPXVector(array);
        }

        public int Nsp
        {
            get { return m_vector.Length - 2; }
        }

        /// <summary>
        /// X is the whole array, including the trailing T and P slots.
        /// </summary>
        public double[] X
        {
            get { return m_vector; }
        }

        public double T
        {
            get { return m_vector[m_vector.Length - 2]; }
            set { m_vector[m_vector.Length - 2] = value; }
        }

        public double P
        {
            get { return m_vector[m_vector.Length - 1]; }
            set { m_vector[m_vector.Length - 1] = value; }
        }

        public double this[int i]
        {
            get { return m_vector[i]; }
            set { m_vector[i] = value; }
        }

        public int Length
        {
            get { return m_vector.Length; }
        }

        public System.Collections.Generic.IEnumerator<double> GetEnumerator()
        {
            foreach (var item in m_vector)
            {
                yield return item;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_vector.GetEnumerator();
        }
    }

    /// <summary>
    /// Same layout and aliasing as TPXVector, with the species slots exposed as DX. Storage comes
    /// only from the constructors.
    /// </summary>
    public struct TPDXVector : Numerics.IVector
    {
        private double[] m_vector;

        public TPDXVector(int nsp)
        {
            m_vector = new double[nsp + 2];
        }

        public TPDXVector(double[] vector)
        {
            m_vector = vector;
        }

        public static implicit operator double[](TPDXVector v)
        {
            return v.m_vector;
        }

        public static implicit operator TPVector(TPDXVector v)
        {
            return new TPVector() { T = v.T, P = v.P }; ;
        }

        public static implicit operator TPDXVector(double[] array)
        {
            return new TPDXVector(array);
        }

        public int Nsp
        {
            get { return m_vector.Length - 2; }
        }

        /// <summary>
        /// DX includes the T and P slots at its end.
        /// </summary>
        public double[] DX
        {
            get { return m_vector; }
        }

        public double T
        {
            get { return m_vector[m_vector.Length - 2]; }
            set { m_vector[m_vector.Length - 2] = value; }
        }

        public double P
        {
            get { return m_vector[m_vector.Length - 1]; }
            set { m_vector[m_vector.Length - 1] = value; }
        }

        public double this[int i]
        {
            get { return m_vector[i]; }
            set { m_vector[i] = value; }
        }

        public int Length
        {
            get { return m_vector.Length; }
        }

        public System.Collections.Generic.IEnumerator<double> GetEnumerator()
        {
            foreach (var item in m_vector)
            {
                yield return item;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_vector.GetEnumerator();
        }
    }

    /// <summary>
    /// Same layout as the other array-backed vectors, with the species slots exposed as DY.
    /// </summary>
    public struct TPDYVector : Numerics.IVector
    {
        private double[] m_vector;

        public TPDYVector(int nsp)
        {
            m_vector = new double[nsp + 2];
        }

        public TPDYVector(double[] vector)
        {
            m_vector = vector;
        }


        /// <summary>
        /// Conversions to and from double[] share the array in both directions, so neither
        /// direction copies.
        /// </summary>
        public static implicit operator double[](TPDYVector v)
        {
            return v.m_vector;
        }

        public static implicit operator TPVector(TPDYVector v)
        {
            return new TPVector() { T = v.T, P = v.P }; ;
        }

        public static implicit operator TPDYVector(double[] array)
        {
            return new TPDYVector(array);
        }
        

        public int Nsp
        {
            get { return m_vector.Length - 2; }
        }

        /// <summary>
        /// DY includes the T and P slots at its end.
        /// </summary>
        public double[] DY
        {
            get { return m_vector; }
        }

        public double T
        {
            get { return m_vector[m_vector.Length - 2]; }
            set { m_vector[m_vector.Length - 2] = value; }
        }

        public double P
        {
            get { return m_vector[m_vector.Length - 1]; }
            set { m_vector[m_vector.Length - 1] = value; }
        }

        public double this[int i]
        {
            get { return m_vector[i]; }
            set { m_vector[i] = value; }
        }

        public int Length
        {
            get { return m_vector.Length; }
        }

        public System.Collections.Generic.IEnumerator<double> GetEnumerator()
        {
            foreach (var item in m_vector)
            {
                yield return item;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_vector.GetEnumerator();
        }


    }
}
