/*
 * Wraps a double array in a value type that shares its storage. Copying a Vector, converting it to
 * or from double[], or building it from an array all refer to the same elements unless the clone
 * constructor is used. Text conversions go through NumericalTypeConverter. The static Assign and
 * Product helpers accept any IVector or INxN, and formatting joins the formatted elements with
 * spaces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Nature.Numerics
{
    /// <summary> Базовый тип векторной величины. Структура типа полностью определяется одним указателем, 
    /// позволяющим работать с данными в массиве наиболее эффективно(по скорости) и представляет собой необходимый и достаточный минимум требований. 
    /// Тип не имеет разного рода отладочного кода, используемого для контроля за корректным использованием последовательности вычислений и т.п. вещей. </summary>
    [DebuggerDisplay("Vector[{Length}]")]
    public struct Vector : IVector, IEnumerable<double>, IFormattable, IEquatable<Vector>
    {
        /// <summary>
        /// Null for a default Vector or for one built from a null IVector, which IsNull reports.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        double[] m_array;

        /// <summary> Объявлен как статический метод, чтобы обеспечить присвоение любого IVector типа векторной величины. </summary>
        public static void Assign<TVector>(TVector lhs, double[] rhs) where TVector : IVector
        {
            // Copies lhs.Length elements, so rhs must be at least that long; extra rhs elements
            // are ignored.
            for (int i = 0; i < lhs.Length; i++)
                lhs[i] = rhs[i];
        }

        /// <summary> Объявлен как статический метод, чтобы обеспечить присвоение любого IVector типа векторной величины. </summary>
        public static void Assign<TVector1, TVector2>(TVector1 lhs, TVector2 rhs)
            where TVector1 : IVector
            where TVector2 : IVector
        {
            for (int i = 0; i < lhs.Length; i++)
                lhs[i] = rhs[i];
        }

        /// <summary> Вычисляет произведение матрицы на вектор. </summary>
        public static Vector Product<TMatrix, TVector>(TMatrix m, TVector v)
            where TMatrix : INxN
            where TVector : IVector
        {
            // The dimension comes from v.Length, so only the leading v.Length by v.Length block of
            // the matrix is read and the matrix must be at least that large.
            var res = new Vector(v.Length);
            for (int i1 = 0; i1 < res.Length; i1++)
            {
                double f = 0;
                res[i1] = 0;
                for (int j = 0; j < res.Length; j++)
                    f += m[i1, j] * v[j];
                res[i1] = f;
            }
            return res;
        }

        public static Vector Product<TMatrix>(TMatrix m, string v)
            where TMatrix : INxN
        {
            // The string is parsed through the implicit conversion, so "1 2" becomes a two-element
            // vector.
            Vector va = v;
            return Product<TMatrix, Vector>(m, va);
        }

        public int Length { get { return m_array.Length; } }

        public Vector(int nva, Func<int, double> func)
            : this(nva)
        {
            for (int i = 0; i < nva; i++)
                m_array[i] = func(i);
        }

        public Vector(string text)
            : this()
        {
            m_array = NumericalTypeConverter.ConvertToArray(text);
        }

        public Vector(double[] array)
            : this()
        {
            this.m_array = array;
        }

        /// <summary>
        /// With clone false, the caller's array is used directly. With clone true, it is first
        /// referenced and then replaced by a copy.
        /// </summary>
        public Vector(double[] array, bool clone)
            : this(array)
        {
            if (clone)
            {
                m_array = new double[array.Length];
                array.CopyTo(m_array, 0);
            }
        }

        public static implicit operator Vector(string vector)
        {
            return new Vector(vector);
        }

        public Vector(IVector array)
            : this()
        {
            // Elements are copied one by one, and a null argument leaves the vector null without
            // throwing.
            if (array != null)
            {
                m_array = new double[array.Length];
                for (int i = 0; i < m_array.Length; i++)
                    m_array[i] = array[i];
            }
        }

        public Vector(int length)
            : this(new double[length])
        { }

        public Vector(int length, double value)
            : this(length)
        {
            for (int i = 0; i < length; i++)
                m_array[i] = value;
        }

        public static implicit operator Vector(double[] array)
        {
            return new Vector(array);
        }

        public static implicit operator double[](Vector vector)
        {
            // Returns the backing array itself, so writes through the result change the vector.
            return vector.m_array;
        }

        public bool IsNull { get { return m_array == null; } }

        public double this[int i]
        {
            get { return m_array[i]; }
            set { m_array[i] = value; }
        }

        public IEnumerator<double> GetEnumerator()
        {
            // Going through IEnumerable<double> gives a typed enumerator, which the array's own
            // non-generic GetEnumerator does not.
            IEnumerable<double> v0 = m_array;
            return v0.GetEnumerator();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return m_array.GetEnumerator();
        }

        public string ToString(System.String format)
        {
            return ToString(format, CultureInfo.CurrentCulture);
        }

        /// <summary>Форматирует каждый элемент вектора по заданному формату</summary>
        public string ToString(string format, System.IFormatProvider formatProvider)
        {
            var sb = new StringBuilder();
            foreach (var d in m_array)
            {
                var a = (double)d;
                // Elements are separated by single spaces, so format "F2" on {1, 2.5} gives "1.00
                // 2.50" in the invariant culture.
                if (sb.Length > 0)
                    sb.Append(' ');
                sb.Append(a.ToString(format, formatProvider));
            }
            return sb.ToString();
        }

        public bool Equals(Vector other)
        {
            // The same backing array, including both null, counts as equal before any element is
            // compared. Otherwise the lengths and then each element must match exactly.
            if (m_array == other.m_array)
                return true;
            if (Length != other.Length)
                return false;
            for (int i = 0; i < Length; i++)
            {
                if (this[i] != other[i])
                    return false;
            }
            return true;
        }
    }
}
