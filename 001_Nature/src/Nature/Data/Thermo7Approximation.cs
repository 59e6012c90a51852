/*
 * Holds a thermodynamic approximation as an array of seven-coefficient ranges, sorted by ascending
 * Tmin. Both constructors sort the ranges and call OnCreated, which rejects bad bounds and any
 * break in continuity between neighbouring ranges. The FromCpValues, FromHValues and FromSValues
 * factories turn dimensional lookups into reduced ones and fit ranges with a builder. They reject
 * fits whose deviation is over an optional limit, then anchor the ranges to a reference state
 * through the second constructor. ToThermoRef evaluates the covering range and scales the reduced
 * values back, and ToString writes the coefficients in a general layout or in two fixed-width
 * layouts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Nature.Data {
    /// <summary>
    /// Tabulation of seven coefficient polynomial.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Count: {Count}, Tmin: {Tmin}, Tmax: {Tmax}")]
    public struct Thermo7Approximation : IEnumerable<Thermo7Range>, IEnumerable, IEquatable<Thermo7Approximation>, ICloneable, IFormattable {

        /// <summary>
        /// Ranges ordered by ascending Tmin; the constructors and Clone are the only code here that
        /// assigns it, and First, Last and every derived property index into it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        private Thermo7Range[] m_union;

        /// <summary>
        /// The input is enumerated once, and each range keeps the Ref it already carries, so
        /// adjacent ranges must already agree at their boundaries or OnCreated throws.
        /// </summary>
        public Thermo7Approximation(IEnumerable<Thermo7Range> union) {
            this.m_union = union.OrderBy(i => i.Tmin).ToArray();
            OnCreated();
        }

        public Thermo7Approximation(IEnumerable<Thermo7Range> union, ThermoRef @ref) {
            // Construct the sorted list of ranges.
            this.m_union = union.OrderBy(i => i.Tmin).ToArray();
            // Attach '@ref' and propagate from the center out.
            var approximation = this.m_union.First(i => i.Tmin <= @ref.T && @ref.T <= i.Tmax);
            // Array.IndexOf returns the first index whose element equals the range First found.
            var index = Array.IndexOf(this.m_union, approximation);
            this.m_union[index].Ref = @ref;
            // Walks downward: each lower neighbour takes the RefLow of the range above, which is
            // read only after that range's own Ref was set in the previous step; with ranges 0..2
            // and the reference in range 1, range 0 gets range 1's RefLow.
            for (var i = index; i > 0; i--) {
                this.m_union[i - 1].Ref = this.m_union[i].RefLow;
            }
            // Walks upward in the same way, so with the reference in range 1, range 2 gets range
            // 1's RefHigh; the loops must run after the anchor is set.
            for (var i = index; i < this.m_union.Length - 1; i++) {
                this.m_union[i + 1].Ref = this.m_union[i].RefHigh;
            }

            // Runs after the references are propagated, so the continuity check sees the chained
            // values.
            OnCreated();
        }

        /// <summary>
        /// Validates each range, then the boundaries between neighbours; an empty array passes both
        /// loops, but First and Last then fail on access.
        /// </summary>
        private void OnCreated() {
            foreach (var item in this.m_union) {
                if (item.Tmin > item.Tmax) {
                    throw new ArgumentException($"item.Tmin > item.Tmax");
                }
                // Temperatures must be non-negative; Tmin equal to 0 is allowed.
                if (item.Tmin < 0.0) {
                    throw new ArgumentException($"item.Tmin < 0");
                }
            }

            // Both tolerance arguments are 1E-8, so boundary values only need to agree to that
            // tolerance, not exactly.
            var tol = new DoubleTolerance(1E-8, 1E-8);
            // Starts at 1 so every pair (i - 1, i) is compared; with a single range no check runs.
            for (var i = 1; i < this.m_union.Length; i++) {
                if (!this.m_union[i - 1].RefHigh.IsSame(this.m_union[i].RefLow, tol)) {
                    throw new ArgumentException($"m_union[i - 1].RefHigh != m_union[i].RefLow");
                }
            }
        }

        /// <summary>
        /// The lookup must return reduced cp (cp divided by the gas constant); a null limit skips
        /// its check, and a fit over a given limit throws a plain Exception before any ranges are
        /// anchored.
        /// </summary>
        public static Thermo7Approximation FromCpValues(ThermoRef @ref, IEnumerable<double> temperatureValues, Func<double, double> cpValuesLookup, double? maxAbsDev = null, double? maxRelDev = null) {
            var builder = new CpThermo7Builder();
            builder.Build(temperatureValues, cpValuesLookup);
            if ((maxAbsDev is double && builder.AbsoluteDeviation > maxAbsDev) == true) {
                throw new Exception();
            }
            if ((maxRelDev is double && builder.RelativeDeviation > maxRelDev) == true) {
                throw new Exception();
            }
            return new Thermo7Approximation(builder.Ranges, @ref);
        }

        public static Thermo7Approximation FromCpValues(ThermoRef @ref, IEnumerable<double> temperatureValues, Func<double, MolarHeatCapacity> molarCpValuesLookup, double? maxAbsDev = null, double? maxRelDev = null) {
            // Converts molar cp to reduced cp by dividing by the universal gas constant, for
            // example a molar value equal to 3.5 times the constant becomes 3.5.
            Func<double, double> lookup = t => (double)molarCpValuesLookup(t) / Numerics.ThermodynamicsConstants.UniversalGasConstant;
            return FromCpValues(@ref, temperatureValues, lookup, maxAbsDev, maxRelDev);
        }

        public static Thermo7Approximation FromCpValues(ThermoRef @ref, IEnumerable<double> temperatureValues, Func<double, SpecificHeatCapacity> specificCpValuesLookup, MolarMass componentMolarMass, double? maxAbsDev = null, double? maxRelDev = null) {
            // Multiplying specific cp by the molar mass gives molar cp, which is then reduced by
            // the gas constant.
            Func<double, double> lookup = t => (double)specificCpValuesLookup(t) * (double)componentMolarMass / Numerics.ThermodynamicsConstants.UniversalGasConstant;
            return FromCpValues(@ref, temperatureValues, lookup, maxAbsDev, maxRelDev);
        }

        public static Thermo7Approximation FromHValues(ThermoRef @ref, IEnumerable<double> temperatureValues, Func<double, double> reducedHValuesLookup, double? maxAbsDev = null, double? maxRelDev = null) {
            var builder = new HThermo7Builder();
            builder.Build(temperatureValues, reducedHValuesLookup);
            if ((maxAbsDev is double && builder.AbsoluteDeviation > maxAbsDev) == true) {
                throw new Exception();
            }
            if ((maxRelDev is double && builder.RelativeDeviation > maxRelDev) == true) {
                throw new Exception();
            }
            return new Thermo7Approximation(builder.Ranges, @ref);
        }

        public static Thermo7Approximation FromHValues(ThermoRef @ref, IEnumerable<double> temperatureValues, Func<double, MolarEnthalpy> molarHValuesLookup, double? maxAbsDev = null, double? maxRelDev = null) {
            // Reduced enthalpy is H / (R·T); at t = 0 this double division gives infinity or NaN
            // rather than throwing.
            Func<double, double> lookup = t => (double)molarHValuesLookup(t) / Numerics.ThermodynamicsConstants.UniversalGasConstant / t;
            return FromHValues(@ref, temperatureValues, lookup, maxAbsDev, maxRelDev);
        }

        public static Thermo7Approximation FromHValues(ThermoRef @ref, IEnumerable<double> temperatureValues, Func<double, SpecificEnthalpy> specificHValuesLookup, MolarMass componentMolarMass, double? maxAbsDev = null, double? maxRelDev = null) {
            // Specific enthalpy times molar mass gives molar enthalpy, then it is divided by R and
            // by t as in the molar overload.
            Func<double, double> lookup = t => (double)specificHValuesLookup(t) / Numerics.ThermodynamicsConstants.UniversalGasConstant / t * (double)componentMolarMass;
            return FromHValues(@ref, temperatureValues, lookup, maxAbsDev, maxRelDev);
        }

        public static Thermo7Approximation FromSValues(ThermoRef @ref, IEnumerable<double> temperatureValues, Func<double, double> reducedSValuesLookup, double? maxAbsDev = null, double? maxRelDev = null) {
            var builder = new SThermo7Builder();
            builder.Build(temperatureValues, reducedSValuesLookup);
            if ((maxAbsDev is double && builder.AbsoluteDeviation > maxAbsDev) == true) {
                throw new Exception();
            }
            if ((maxRelDev is double && builder.RelativeDeviation > maxRelDev) == true) {
                throw new Exception();
            }
            return new Thermo7Approximation(builder.Ranges, @ref);
        }

        public static Thermo7Approximation FromSValues(ThermoRef @ref, IEnumerable<double> temperatureValues, Func<double, MolarEntropy> molarSValuesLookup, double? maxAbsDev = null, double? maxRelDev = null) {
            // Reduced entropy is S / R, with no division by temperature, unlike enthalpy.
            Func<double, double> lookup = t => (double)molarSValuesLookup(t) / Numerics.ThermodynamicsConstants.UniversalGasConstant;
            return FromSValues(@ref, temperatureValues, lookup, maxAbsDev, maxRelDev);
        }

        public static Thermo7Approximation FromSValues(ThermoRef @ref, IEnumerable<double> temperatureValues, Func<double, SpecificEntropy> specificSValuesLookup, MolarMass componentMolarMass, double? maxAbsDev = null, double? maxRelDev = null) {
            // Specific entropy times molar mass gives molar entropy before dividing by R.
            Func<double, double> lookup = t => (double)specificSValuesLookup(t) / Numerics.ThermodynamicsConstants.UniversalGasConstant * (double)componentMolarMass;
            return FromSValues(@ref, temperatureValues, lookup, maxAbsDev, maxRelDev);
        }

        /// <summary>
        /// A boxed Thermo7Approximation is compared range by range; any other object, including
        /// null, falls back to ValueType.Equals.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is Thermo7Approximation o) {
                return Equals(o);
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Each range hash is integer-divided by the count before summing, which keeps LINQ's
        /// checked int Sum from overflowing; for hashes 7 and -5 with count 2 the result is 3 +
        /// (-2) = 1, and with no ranges the lambda never runs and the result is 0.
        /// </summary>
        public override int GetHashCode() {
            var count = this.m_union.Length;
            return this.m_union.Select(i => i.GetHashCode() / count).Sum();
        }

        /// <summary>
        /// Gets the count of segments in this <see cref="Thermo7Approximation"/>.
        /// </summary>
        public int Count => this.m_union.Length;

        /// <summary>
        /// Lowest-Tmin range, because the constructors sort m_union.
        /// </summary>
        private Thermo7Range First => this.m_union[0];

        /// <summary>
        /// Highest-Tmin range, which supplies Tmax, Cpmax, Hmax, Smax and RefHigh.
        /// </summary>
        private Thermo7Range Last => this.m_union[this.m_union.Length - 1];

        /// <summary>
        /// Gets the start of temperature range.
        /// </summary>
        public double Tmin => First.Tmin;

        /// <summary>
        /// Gets the end of temperature range.
        /// </summary>
        public double Tmax => Last.Tmax;

        /// <summary>
        /// Gets the start of c<sub>p</sub> range.
        /// </summary>
        public double Cpmin => First.Cpmin;

        /// <summary>
        /// Gets the end of c<sub>p</sub> range.
        /// </summary>
        public double Cpmax => Last.Cpmax;

        /// <summary>
        /// Gets the start of H range.
        /// </summary>
        public double Hmin => First.Hmin;

        /// <summary>
        /// Gets the end of H range.
        /// </summary>
        public double Hmax => Last.Hmax;

        /// <summary>
        /// Gets the start of S range.
        /// </summary>
        public double Smin => First.Smin;

        /// <summary>
        /// Gets the end of S range.
        /// </summary>
        public double Smax => Last.Smax;

        /// <summary>
        /// Gets the start of c<sub>v</sub> range.
        /// </summary>
        public double Cvmin => Cpmin - 1.0;

        /// <summary>
        /// Gets the end of c<sub>v</sub> range.
        /// </summary>
        public double Cvmax => Cpmax - 1.0;

        /// <summary>
        /// Gets the start of U range.
        /// </summary>
        public double Umin => Hmin - 1.0;

        /// <summary>
        /// Gets the end of U range.
        /// </summary>
        public double Umax => Hmax - 1.0;

        /// <summary>
        /// Gets the start of F (the Helmholz free energy) range.
        /// </summary>
        public double Fmin => Umin - Smin;

        /// <summary>
        /// Gets the end of F (the Helmholz free energy) range.
        /// </summary>
        public double Fmax => Umax - Smax;

        /// <summary>
        /// Gets the start of G (the Gibbs free energy) range.
        /// </summary>
        public double Gmin => Hmin - Smin;

        /// <summary>
        /// Gets the end of G (the Gibbs free energy) range.
        /// </summary>
        public double Gmax => Hmax - Smax;

        /// <summary>
        /// The tabulated thermodynamic functions in this reference.
        /// </summary>
        public ThermoRef RefLow => First.RefLow;

        /// <summary>
        /// The tabulated thermodynamic functions in this reference.
        /// </summary>
        public ThermoRef RefHigh => Last.RefHigh;

        /// <summary>
        /// Returns a deep copy of this <see cref="Thermo7Approximation"/>.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        public Thermo7Approximation Clone() {
            // A new array, so replacing elements in the copy leaves this instance's array
            // untouched; the initializer skips OnCreated, which the source instance has already
            // passed.
            var union = m_union.ToArray();
            return new Thermo7Approximation { m_union = union };
        }

        /// <summary>
        /// Scans in Tmin order and uses the first range that covers t, then multiplies reduced cp
        /// and S by R and reduced H by R·t to give dimensional values.
        /// </summary>
        public ThermoRef ToThermoRef(double t) {
            foreach (var item in m_union) {
                if (item.CoversTemperature(t)) {
                    return new ThermoRef(t,
                        item.Cp(t) * Numerics.ThermodynamicsConstants.UniversalGasConstant,
                        item.H(t) * Numerics.ThermodynamicsConstants.UniversalGasConstant * t,
                        item.S(t) * Numerics.ThermodynamicsConstants.UniversalGasConstant
                    );
                }
            }
            // Reached only when no range covers t, for example below Tmin or above Tmax.
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Equal approximations must have the same number of ranges, and the ranges must match
        /// pairwise in sorted order.
        /// </summary>
        public bool Equals(Thermo7Approximation other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (this.Count != other.Count) {
                return false;
            }
            for (var i = 0; i < this.m_union.Length; i++) {
                if (!this.m_union[i].Equals(other.m_union[i])) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The iterator is lazy, so the array is read on the first MoveNext, in ascending Tmin
        /// order.
        /// </summary>
        IEnumerator<Thermo7Range> IEnumerable<Thermo7Range>.GetEnumerator() {
            foreach (var item in this.m_union) {
                var result = item;
                yield return result;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() {
            foreach (var item in this.m_union) {
                var result = item;
                yield return result;
            }
        }

        object ICloneable.Clone() {
            return Clone();
        }

        /// <summary>
        /// An empty or null format means "G" and a null provider means the invariant culture; the
        /// format is matched case-insensitively.
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider = null) {
            if (string.IsNullOrEmpty(format)) {
                format = "G";
            }
            if (formatProvider == null) {
                formatProvider = CultureInfo.InvariantCulture;
            }
            switch (format.ToUpperInvariant()) {
                // Writes one line per range in ascending Tmin order, separated by CRLF, with no
                // trailing newline.
                case "G": {
                        var sb = new StringBuilder();
                        for (var i = 0; i < this.m_union.Length; i++) {
                            var item = this.m_union[i];
                            sb.Append(i == 0 ? "" : "\r\n");
                            sb.AppendFormat(formatProvider, "Tmin: {0} Tmax: {1}", item.Tmin, item.Tmax);
                            sb.AppendFormat(formatProvider, " A1: {0} A2: {1} A3: {2} A4: {3} A5: {4} A6: {5} A7: {6}", item.A1, item.A2, item.A3, item.A4, item.A5, item.A6, item.A7);
                        }
                        return sb.ToString();
                    }
                // Writes the coefficients of the highest-Tmax range first, five 15-wide scientific
                // values per line, each line closed by four spaces and a number that starts at 2.
                case "CK": {
                        var sb = new StringBuilder();
                        var row = 1;
                        var col = 0;
                        foreach (var item in this.m_union.OrderByDescending(i => i.Tmax)) {
                            foreach (var a in item.ToArray()) {
                                sb.AppendFormat(formatProvider, "{0,15:0.00000000E+00}", a);
                                if (++col >= 5) {
                                    // The number is incremented before it is written, so the first
                                    // line is numbered 2, the next 3, and so on.
                                    sb.AppendFormat($"{string.Empty,4}{++row}\r\n");
                                    col = 0;
                                }
                            }
                        }
                        // Pads the last line to five columns; with 14 values col ends at 4 and one
                        // blank is added, while a count that is a multiple of five leaves col at 0
                        // and adds a whole blank numbered line.
                        while (col++ < 5) {
                            sb.AppendFormat($"{string.Empty,15}");
                        }
                        sb.AppendFormat($"{string.Empty,4}{++row}\r\n");
                        return sb.ToString();
                    }
                // Uses the same value order and width as "CK", but without line numbers; the
                // counter runs across ranges, ending a line after its fifth and seventh value and
                // then restarting.
                case "CK1": {
                        var sb = new StringBuilder();
                        var index = 0;
                        foreach (var item in this.m_union.OrderByDescending(i => i.Tmax)) {
                            foreach (var a in item.ToArray()) {
                                sb.AppendFormat(formatProvider, "{0,15:0.00000000E+00}", a);
                                index++;
                                // After the fifth value the line breaks, but the counter keeps
                                // running, so the sixth and seventh values go on the next line.
                                if (index == 5) {
                                    sb.AppendLine();
                                }
                                else if (index == 7) {
                                    sb.AppendLine();
                                    // Resetting at seven makes the 5-then-2 pattern repeat for
                                    // each following group of seven values.
                                    index = 0;
                                }
                            }
                        }
                        return sb.ToString();
                    }
            }
            // Any format other than G, CK or CK1 in any letter case ends up here.
            throw new FormatException($"The {format} format string is not supported.");
        }

    }
}
