/*
 * Turns free-form text into numbers. Every substring that matches ValuePattern becomes a double,
 * and any text between matches is ignored, so commas, brackets or words all act as separators.
 * ConvertToArray returns the flat list. ConvertToMatrix reshapes that list row by row into a
 * square jagged array. ConvertMatrixVectorProductString feeds both into a matrix-vector product
 * and writes the result back as text.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;

namespace Nature.Numerics
{
    public class NumericalTypeConverter : TypeConverter
    {
        /// <summary>
        /// Matches an optional sign, optional spaces after it, digits with an optional point or a
        /// leading point, and an exponent marked by e, d or f in either case with one to three
        /// digits. A hyphen between numbers counts as a sign, so "1-2" gives 1 and -2.
        /// </summary>
        public const string ValuePattern = @"(?xi)[+-]?\s*(?:(?:(?:\d+\.?\d*)|(?:\.\d+))(?:[edf][+-]?\d{1,3})?)";
        public static readonly Regex ValueRegex = new Regex(ValuePattern);

        public static double[] ConvertToArray(string arrayString)
        {
            // Whitespace is removed and d or f becomes e before parsing with the invariant
            // culture, so "- 1.5D3" becomes -1500.
            return Regex.Matches(arrayString, ValuePattern).Cast<Match>().
                        Select(m => Regex.Replace(Regex.Replace(m.Value, @"\s", ""), "(?i)[df]", "e")).
                        Select(s => double.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>Converts string into square matrix of float numbers </summary>
        /// <exception cref="System.ArgumentException">Thrown when matrixString has not square size.</exception>
        public static double[][] ConvertToMatrix(string matrixString)
        {
            var matrix = Regex.Matches(matrixString, ValuePattern).Cast<Match>().
                        Select(m => Regex.Replace(Regex.Replace(m.Value, @"\s", ""), "(?i)[df]", "e")).
                        Select(s => double.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();

            // n is the truncated square root of the count: 9 numbers give 3, while 8 numbers give
            // 2 and 2 * 2 != 8 throws. Empty text gives an empty matrix.
            var n = (int)System.Math.Sqrt(matrix.Length);
            if (n * n != matrix.Length)
                throw new ArgumentException();

            var result = new double[n][];
            for (int i = 0; i < n; i++)
            {
                result[i] = new double[n];
                for (int j = 0; j < n; j++)
                    result[i][j] = matrix[i * n + j];
            }
            return result;
        }

        public static double[][] AllocateMatrix(int nva)
        {
            if (nva < 0)
                throw new ArgumentOutOfRangeException();

            var a = new double[nva][];
            for (int i = 0; i < nva; i++)
                a[i] = new double[nva];
            return a;
        }

        public static string ConvertMatrixVectorProductString(string matrixString, string vectorString)
        {
            var matrix = ConvertToMatrix(matrixString);
            var vector = ConvertToArray(vectorString);
            StringBuilder stb = new StringBuilder();
            // Only the first vector.Length rows and columns of the matrix are used. Results are
            // separated by three spaces and formatted with the current culture.
            for (int i = 0; i < vector.Length; i++)
            {
                var row = matrix[i];
                double v = 0;
                for (int j = 0; j < vector.Length; j++)
                    v += row[j] * vector[j];

                if (i > 0)
                    stb.AppendFormat("   ");
                stb.AppendFormat("{0}", v);
            }
            return stb.ToString();
        }
    }
}
