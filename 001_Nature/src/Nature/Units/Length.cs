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
	/// Length object that represents a physical quantity of an length.
	/// </summary>
	[DebuggerDisplay("{Value} {Units}")]
	[TypeConverter(typeof(PhysicalQuantityTypeConverter))]
	[Serializable]
	public struct Length : IEquatable<Length>, IRoughlyEquatable<Length>, IRoughlyEquatable<Length, Double>, IComparable<Length>
	{
        /// <summary>
        /// The preferred default units.
        /// </summary>
        public const LengthUnits DefaultUnits = LengthUnits.Meter;

        /// <summary>
        /// Gets the default instance of the Length equal to zero.
        /// </summary>
        public static Length Default
        {
            get
            {
                return new Length(0.0d, LengthUnits.Meter);
            }
        }

		/// <summary>
		/// Converts a string representation to the object;
		/// (e.g. "25 Meter").
		/// </summary>
		public static Length Parse(String s)
		{
            // A null string throws ArgumentNullException here, while TryParse just returns false
            // for it.
            if (s == null) throw new ArgumentNullException("s");

            Length? result;
            if (TryParse(s, out result)) return result.Value;

			throw new FormatException("Invalid string representation of the Length physical quantity");
		}

		/// <summary>
		/// Converts a string representation to the object;
		/// (e.g. "25 Meter").
		/// </summary>
		public static bool TryParse(String s, out Length? value)
		{
            // Cleared first so every false return leaves value null.
            value = null;

			if (s == null) return false;

			// The shared pattern must supply the named groups "value" and "units".
			var match = PhysicalQuantityTypeConverter.QuantityPlaceHoldersRegex.Match(s);
			
            if (!match.Success) return false;

			var valueCapture = match.Groups["value"];
			var unitsCapture = match.Groups["units"];

            double result = 0.0;
			LengthUnits units;
			// The number is read with the invariant culture, so the decimal separator is a period.
			// Both the number and the units name must parse.
			if (Double.TryParse(valueCapture.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture,
								out result) &&
                Nature.Units.TryParse(unitsCapture.Value,
								   out units))
			{
				value = new Length(result, units);
				return true;
			}

			return false;
		}

        /// <summary>
        /// Creates an array of the object that represents a physical quantity of an length.
        /// </summary>
        public static Length[] CreateArray(LengthUnits units, params Double[] values)
        {
            if (values == null) throw new ArgumentNullException("values");

            // An empty values array yields an empty result.
            var quantities = new Length[values.Length];
            for (int index = 0; index < values.Length; index++)
            {
                quantities[index] = new Length(values[index], units);
            }
            return quantities;
        }

		/// <summary>
		/// Creates a collection of the object that represents a physical quantity of an length.
		/// </summary>
		public static IEnumerable<Length> CreateCollection(LengthUnits units, IEnumerable<Double> values)
		{
            if (values == null) throw new ArgumentNullException("values");

            // The null check runs at call time, but the values are read lazily, each time the
            // result is enumerated.
            return values.Select((v) => new Length(v, units));
        }

		/// <summary>
		/// Gets a collection of all supported Units.
		/// </summary>
		public static IEnumerable<LengthUnits> AllUnits
		{
			get { return Enum.GetValues(typeof(LengthUnits)).Cast<LengthUnits>(); }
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
        public double this[LengthUnits units]
        {
            get
            {
                // Reads the converted value without changing this instance's units.
                return Convert(units).Value;
            }
        }

        /// <summary>
        /// Gets or sets units of the physical quantity.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        LengthUnits m_units;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double m_value;

        [DebuggerHidden]
		public LengthUnits Units
		{
			get
			{
				return m_units;
			}

			set
			{
				// Setting Units converts the value rather than relabelling it. To read a number as
				// if it were in other units, construct a new Length instead.
				Apply(value);				
			}
		}

        /// <summary>
        /// Rescales Value into newUnits and records them, so the physical quantity stays the same.
        /// With a conversion factor of 1000 from the stored units, 2.5 becomes 2500.
        /// </summary>
        void Apply(LengthUnits newUnits)
        {
            // When the units already match, Value is left untouched, with no multiply and no
            // rounding.
            if (m_units != newUnits)
            {
                Value *= Nature.Units.GetConversionFactor(m_units, newUnits);
                m_units = newUnits;
            }            
        }

        /// <summary>
        /// Construct this object in the default units.
        /// </summary>
        [DebuggerHidden]
		public Length(double value) : this(value, LengthUnits.Meter)
		{
        }

        /// <summary>
        /// Construct this object that represents a physical quantity of an length.
        /// </summary>
        [DebuggerHidden]
        public Length(double value, LengthUnits units) : this()
		{
			Value = value;
			// Assigned to the field, not through Units. this() leaves m_units at the enum's zero
			// value, and the setter would convert the given value out of those units.
			m_units = units;
		}

        /// <summary>
        /// Converts this physical quantity to different one.
        /// </summary>
        [DebuggerHidden]
        public Length Convert(LengthUnits units)
		{
            // The struct is copied, so Apply changes only the copy and this instance keeps its
            // units and value.
            Length result = this;
            result.Apply(units);
            return result;
		}

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
		[DebuggerHidden]
        public override int GetHashCode()
		{
            // Hashes the value in meters, so the result does not depend on which units the
            // instance stores.
            LengthUnits length0Units = LengthUnits.Meter;
            return Convert(length0Units).Value.GetHashCode();
		}

        /// <summary>
        /// Returns the string representation of this object.
        /// </summary>
        [DebuggerHidden]
		public override string ToString()
		{
			// Prints the value in the current culture, then the units name.
			return string.Format("{0} {1}", Value, m_units);
		}

        /// <summary>
        /// Performs an implicit conversion from double to Length.
        /// </summary>
        [DebuggerHidden]
		public static implicit operator Length(double value)
		{
			// A bare double is taken as meters.
			return new Length(value);
        }        

        /// <summary>
        /// Performs an implicit conversion from Length to double.
        /// </summary>
        [DebuggerHidden]
		public static implicit operator double(Length physValue)
		{
			// Yields meters, and the stored units are dropped.
			return physValue.ToDouble();
        }

        /// <summary>
        /// Convert this Length to double in the default units.
        /// </summary>
		public double ToDouble()
		{
            LengthUnits toUnit = LengthUnits.Meter;
            return Convert(toUnit).Value;
        }

        /// <summary>
        /// Indicates whether this object is Equal to another object; returns true if Equal, false otherwise.
        /// </summary>
        [DebuggerHidden]
        public bool Equals(Length other)
		{                        
            // Converts other into this instance's units and then compares exactly. Use IsSame when
            // rounding from the conversion matters.
            return Value == other.Convert(Units).Value;
        }

        /// <summary>
        /// Indicates whether this object is roughly Equal to another object using a specified tolerance; 
        /// returns true if roughly Equal, false otherwise.
        /// </summary>
        public bool IsSame<TTolerance>(Length other, TTolerance tolerance) where
            TTolerance : ITolerance<double>
        {
            // Both sides go to meters before the tolerance check, so the tolerance applies in
            // meters.
            var value1 = ToDouble();
            var value2 = other.ToDouble();
            return tolerance.AreSame(value1, value2);
        }

        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        [DebuggerHidden]
        public int CompareTo(Length other)
        {
            // Only the sign of the difference is used. With a NaN on either side neither test
            // holds and the result is -1.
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
            if (obj is Length) return Equals((Length)obj);
            // Any other type, or null, falls to the default value-type comparison.
            return base.Equals(obj);
        }

        /// <summary>
        /// The equal operator.
        /// </summary>
        [DebuggerHidden]
        public static bool operator ==(Length a, Length b)
        {
            return a.Equals(b);
        }

        /// <summary>
        /// The not equal operator.
        /// </summary>
        [DebuggerHidden]
        public static bool operator !=(Length a, Length b)
        {
            return !a.Equals(b);
        }

        /// <summary>
        /// The greater than operator.
        /// </summary>
        [DebuggerHidden]
        public static bool operator >(Length a, Length b)
        {
            return a.CompareTo(b) > 0;
        }

        /// <summary>
        /// The less than operator.
        /// </summary>
        [DebuggerHidden]
        public static bool operator <(Length a, Length b)
        {
            return a.CompareTo(b) < 0;
        }
    }
}
#pragma warning restore 1591
