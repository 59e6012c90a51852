using System;
using System.Linq;
using System.Text;

namespace Nature.Toolkit
{
    /// <summary>
    /// Provides various usefull source code generation helper members in C# language.
    /// </summary>
    public class DynamicCodeHelper
    {
        /// <summary>
        /// gets the sign string that represents the sign of specified value.
        /// </summary>
        public static string Sign(double value)
        {
            // Zero, negative zero and NaN all yield "+".
            return value < 0 ? "-" : "+";
        }

        /// <summary>
        /// Generates the code string that computes the specified value powered by an exponent.
        /// </summary>
        public static string Pow(string value, double exponent)
        {
            // Parse the exponent
            int exp = (int)Math.Floor(exponent);
            // Non-integral exponents and those beyond ±8 fall back to Math.Pow. Invariant culture
            // keeps the decimal point a period, e.g. 2.5 gives "Math.Pow(x, 2.5)".
            if (exponent != exp || Math.Abs(exp) > 8)
            {
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Math.Pow({0}, {1})", value, exponent);
            }

            StringBuilder expression = new StringBuilder();
            if (exp > 0)
            {
                int counter = 0;
                while (exp-- > 0)
                {
                    // Pow("x", 3) gives "(x) * (x) * (x)"; the parentheses keep compound operands
                    // intact.
                    expression.AppendFormat("{0}({1})", counter++ == 0 ? string.Empty : " * ", value);
                }
            }
            else if (exp == 0)
            {
                // Exponent zero yields "1.0" without evaluating the operand.
                return "1.0";
            }
            else
            {
                // Pow("x", -2) gives "1.0 / (x) / (x)".
                expression.Append("1.0");
                while (exp++ < 0)
                {
                    expression.AppendFormat(" / ({0})", value);
                }
            }
            return expression.ToString();
        }
    }
}
