/*
 * Small numeric helpers: a content hash of strings packed into a Guid, jagged-array allocation,
 * relative differences and a floating-point factorial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Text;

namespace Nature.Numerics
{
    public static class Utilities
    {
        public static Guid CalcMD5Hash(IEnumerable<string> stringsCollection)
        {
            var crypto = new MD5CryptoServiceProvider();
            // All strings are encoded as UTF-16 and joined without separators before hashing, so
            // the same joined text gives the same Guid however it is split. The 16-byte digest
            // fills the Guid exactly.
            var bytes = from s in stringsCollection from b in Encoding.Unicode.GetBytes(s) select b;
            return new Guid(crypto.ComputeHash(bytes.ToArray()));
        }

        public static T[][] CreateMatrix<T>(int iLength) where T : new()
        {
            return CreateMatrix<T>(iLength, i => iLength);
        }

        public static T[][] CreateMatrix<T>(int iLength, int jLength) where T : new()
        {
            return CreateMatrix<T>(iLength, i => jLength);
        }

        public static T[][] CreateMatrix<T>(int iLength, Func<int, int> getJLength) where T : new()
        {
            var matrix = new T[iLength][];
            for (var i = 0; i < iLength; i++)
                matrix[i] = new T[getJLength(i)];
            return matrix;
        }

        public static double RelativeDifference(double val1, double val2)
        {
            var avg = 0.5 * (val1 + val2);
            // Moving the average away from zero by the smallest positive double prevents a
            // division by exactly zero when val1 = -val2. For example, 1 and 3 give (3 - 1) / 2 =
            // 1.
            avg += avg < 0 ? -double.Epsilon : double.Epsilon;
            return (val2 - val1) / avg;
        }

        public static System.Double AbsRelativeDifference(System.Double val1, System.Double val2)
        {
            return System.Math.Abs(RelativeDifference(val1, val2));
        }

        public static double Factorial(int p)
        {
            // Returns 1 for p <= 1, and for 4 it computes 4 * 3 * 2 = 24. The result is a double,
            // so it reaches far beyond the range of long.
            double d = p > 1 ? p : 1;
            while ((p = p - 1) > 1)
                d *= p;
            return d;
        }
    }
}
