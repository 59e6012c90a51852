using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;

#pragma warning disable 1591

namespace Nature
{
	/// <summary>
	/// Pressure object that represents a physical quantity of an pressure.
	/// </summary>
	[DebuggerDisplay("{Value} {Units}")]
	[TypeConverter(typeof(PhysicalQuantityTypeConverter))]
	[Serializable]
	public struct Pressure : IEquatable<Pressure>, IRoughlyEquatable<Pressure>, IRoughlyEquatable<Pressure, Double>, IComparable<Pressure>
	{
        /// <summary>
        /// The preferred default units.
        /// </summary>
        public const PressureUnits DefaultUnits = PressureUnits.Pascal;

        /// <summary>
        /// Gets the default instance of the Pressure equal to 101325 Pascals.
        /// </summary>
        public static Pressure Default
        {
            get
            {
                return new Pressure(101325d, PressureUnits.Pascal);
            }
        }

		/// <summary>
		/// Converts a string representation to the object;
		/// (e.g. "25 Psi").
		/// </summary>
		public static Pressure Parse(String s)
		{
            // A null string throws ArgumentNullException here instead of reaching TryParse, which
            // would report it as a FormatException.
            if (s == null) throw new ArgumentNullException("s");

            Pressure? result;
            if (TryParse(s, out result)) return result.Value;

			throw new FormatException("Invalid string representation of the Pressure physical quantity");
		}

		/// <summary>
		/// Converts a string representation to the object;
		/// (e.g. "25 Psi").
		/// </summary>
		public static bool TryParse(String s, out Pressure? value)
		{
            // value stays null on every path that returns false.
            value = null;

			if (s == null) return false;

			// The shared regex must expose named groups "value" and "units"; both are read below.
			var match = PhysicalQuantityTypeConverter.QuantityPlaceHoldersRegex.Match(s);
			
            if (!match.Success) return false;

			var valueCapture = match.Groups["value"];
			var unitsCapture = match.Groups["units"];

            double result = 0.0;
			PressureUnits units;
			// Invariant culture keeps "1.5" readable whatever the current culture.
			// NumberStyles.Float allows a sign, a decimal point and an exponent, but no thousands
			// separators.
			if (Double.TryParse(valueCapture.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture,
								out result) &&
                Nature.Units.TryParse(unitsCapture.Value,
								   out units))
			{
				// The parsed units are kept as given, so "25 Psi" stays 25 in Psi rather than
				// being converted to Pascal.
				value = new Pressure(result, units);
				return true;
			}

			return false;
		}

        /// <summary>
        /// Creates an array of the object that represents a physical quantity of an pressure.
        /// </summary>
        public static Pressure[] CreateArray(PressureUnits units, params Double[] values)
        {
            if (values == null) throw new ArgumentNullException("values");

            var quantities = new Pressure[values.Length];
            for (int index = 0; index < values.Length; index++)
            {
                quantities[index] = new Pressure(values[index], units);
            }
            return quantities;
        }

		/// <summary>
		/// Creates a collection of the object that represents a physical quantity of an pressure.
		/// </summary>
		public static IEnumerable<Pressure> CreateCollection(PressureUnits units, IEnumerable<Double> values)
		{
            if (values == null) throw new ArgumentNullException("values");

            // Select is deferred, but this method is not an iterator, so the null check still
            // throws at call time. The values are re-read each time the result is enumerated.
            return values.Select((v) => new Pressure(v, units));
        }

		/// <summary>
		/// Gets a collection of all supported Units.
		/// </summary>
		public static IEnumerable<PressureUnits> AllUnits
		{
			// Enum.GetValues returns the units in order of their underlying values.
			get { return Enum.GetValues(typeof(PressureUnits)).Cast<PressureUnits>(); }
		}

        /// <summary>
        /// The value of the quantity.
        /// </summary>
		public double Value
		{
			get
			{
				return m_value;
			}

			set
			{
				m_value = value;
			}
		}

        /// <summary>
        /// Gets this quantity expressed in specific units.
        /// </summary>
        public double this[PressureUnits units]
        {
            get
            {
                // Convert works on a copy, so reading the indexer never changes this instance's
                // units.
                return Convert(units).Value;
            }
        }

        /// <summary>
        /// Gets or sets units of the physical quantity.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        PressureUnits m_units;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double m_value;

        [DebuggerHidden]
		public PressureUnits Units
		{
			get
			{
				return m_units;
			}

			set
			{
				// Setting Units converts Value into the new units, just as the Apply call does.
				Apply(value);				
			}
		}

        void Apply(PressureUnits newUnits)
        {
            // When the units are unchanged this is a no-op, and no conversion factor is looked up.
            if (m_units != newUnits)
            {
                // The factor turns a value in the old units into one in the new units.
                Value *= Nature.Units.GetConversionFactor(m_units, newUnits);
                m_units = newUnits;
            }            
        }

        /// <summary>
        /// Construct this object in the default units.
        /// </summary>
        [DebuggerHidden]
		public Pressure(double value) : this(value, PressureUnits.Pascal)
		{
        }

        /// <summary>
        /// Construct this object that represents a physical quantity of an pressure.
        /// </summary>
        [DebuggerHidden]
        public Pressure(double value, PressureUnits units) : this()
		{
			Value = value;
			// The field is set directly so the value is labelled with these units. Going through
			// the Units setter would convert it from whatever units the zeroed struct holds.
			m_units = units;
		}

        /// <summary>
        /// Converts this physical quantity to different one.
        /// </summary>
        [DebuggerHidden]
        public Pressure Convert(PressureUnits units)
		{
            Pressure result = this;
            result.Apply(units);
            return result;
		}

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
		[DebuggerHidden]
        public override int GetHashCode()
		{
            PressureUnits pressureUnits = PressureUnits.Pascal;
            // Hashing in Pascal lets equal pressures in different units share a hash code.
            return Convert(pressureUnits).Value.GetHashCode();
		}

        /// <summary>
        /// Returns the string representation of this object.
        /// </summary>
        [DebuggerHidden]
		public override string ToString()
		{
			return string.Format("{0} {1}", Value, m_units);
		}

        /// <summary>
        /// Performs an implicit conversion from double to Pressure.
        /// </summary>
        [DebuggerHidden]
		public static implicit operator Pressure(double value)
		{
			// A bare double is taken as Pascals, so 5.0 becomes 5 Pa.
			return new Pressure(value);
        }        

        /// <summary>
        /// Performs an implicit conversion from Pressure to double.
        /// </summary>
        [DebuggerHidden]
		public static implicit operator double(Pressure physValue)
		{
			// The result is always in Pascals, whatever units the instance holds.
			return physValue.ToDouble();
        }

        /// <summary>
        /// Convert this Pressure to double in the default units.
        /// </summary>
		public double ToDouble()
		{
            PressureUnits toUnit = PressureUnits.Pascal;
            return Convert(toUnit).Value;
        }

        /// <summary>
        /// Indicates whether this object is Equal to another object; returns true if Equal, false otherwise.
        /// </summary>
        [DebuggerHidden]
        public bool Equals(Pressure other)
		{                        
            // other is converted into this instance's units and the doubles are compared exactly,
            // with no tolerance.
            return Value == other.Convert(Units).Value;
        }

        /// <summary>
        /// Indicates whether this object is roughly Equal to another object using a specified tolerance; 
        /// returns true if roughly Equal, false otherwise.
        /// </summary>
        public bool IsSame<TTolerance>(Pressure other, TTolerance tolerance) where
            TTolerance : ITolerance<double>
        {
            // Both sides are compared in Pascals, so the tolerance is in Pascals whatever units
            // either instance holds.
            var value1 = ToDouble();
            var value2 = other.ToDouble();
            return tolerance.AreSame(value1, value2);
        }

        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        [DebuggerHidden]
        public int CompareTo(Pressure other)
        {
            // The result is only ever -1, 0 or 1. If either value is NaN the difference is NaN,
            // which is neither zero nor positive, so -1 is returned.
            var result = Value - other.Convert(this.Units).Value;
            
            if (result == 0.0) return 0;
            
            return result > 0 ? 1 : -1;
        }

        /// <summary>
        /// determines whether the specified Object is equal to this instance.
        /// </summary>
        [DebuggerHidden]
        public override bool Equals(object obj)
        {
            if (obj is Pressure) return Equals((Pressure)obj);
            return base.Equals(obj);
        }

        /// <summary>
        /// The equal operator.
        /// </summary>
        [DebuggerHidden]
        public static bool operator ==(Pressure a, Pressure b)
        {
            return a.Equals(b);
        }

        /// <summary>
        /// The not equal operator.
        /// </summary>
        [DebuggerHidden]
        public static bool operator !=(Pressure a, Pressure b)
        {
            return !a.Equals(b);
        }

        /// <summary>
        /// The greater than operator.
        /// </summary>
        [DebuggerHidden]
        public static bool operator >(Pressure a, Pressure b)
        {
            return a.CompareTo(b) > 0;
        }

        /// <summary>
        /// The less than operator.
        /// </summary>
        [DebuggerHidden]
        public static bool operator <(Pressure a, Pressure b)
        {
            return a.CompareTo(b) < 0;
        }
    }
}
#pragma warning restore 1591
