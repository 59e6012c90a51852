using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Diagnostics;

namespace Nature
{
   //=============================================================================================================================
   /// <summary>
   /// Represents a time quantity
   /// </summary>
   /// <remarks>
   /// <para><see cref="Time"/> represents a time physical quantity. 
   /// It uses <see cref="TimeUnits"/> for its units and is expressed as a <c>double</c>.</para>
   /// <para>This type supports equality
   /// and inequality operations which are relative to the <see cref="TimeUnits"/> in which values are expressed.
   /// That is, <c>1 min</c> and <c>60 s</c> are equal, however <c>1</c> and <c>60</c> are not equal. This type also supports
   /// ordering comparison which is also relative to the <see cref="TimeUnits"/> in which values are expressed.</para>
   /// </remarks>
   [TypeConverter(typeof(PhysicalQuantityTypeConverter))]
   [Serializable]
   [DebuggerDisplay("{Value} {Units}")]
   public struct Time : IEquatable<Time>, IRoughlyEquatable<Time>, IRoughlyEquatable<Time, double>, IComparable<Time>
   {
      /// <summary>
      /// Units that are used by default by the <see cref="Time.Default"/> property.
      /// </summary>
      public const TimeUnits DefaultUnits = TimeUnits.Second;

      /// <summary>
      /// Gets a new instance of this type with a default value and, or units.
      /// </summary>
      public static Time Default { get { return new Time(0, TimeUnits.Second); } }

      // This method implementation parses the input and extracts both the value and its units. The implementation has been hand-crafted because the types
      // are known. Reflection could be used but is considered overkill.
      /// <summary>
      /// Converts a string to its <see cref="Time"/> physical quantity equivalent.
      /// </summary>
      /// <param name="s">The string to convert.</param>
      /// <returns>The <see cref="Time"/> physical quantity equivalent of <paramref name="s"/>.</returns>
      /// <exception cref="ArgumentNullException"><paramref name="s"/> is <c>null</c>.</exception>
      /// <exception cref="FormatException"><paramref name="s"/> is not a valid string representation of a <see cref="Time"/> physical quantity.</exception>
      /// <remarks>
      /// <para>Input string must conform to the format expected by the <see cref="PhysicalQuantityTypeConverter"/> type converter.</para>
      /// </remarks>
      public static Time Parse(string s)
      {
         // Null is rejected here with ArgumentNullException; TryParse alone would turn it into a
         // FormatException.
         if (s == null) throw new ArgumentNullException("s");
         Nullable<Time> result;
         if (TryParse(s, out result)) return result.Value;
         else throw new FormatException("Invalid string representation of the Time physical quantity");
      }

      /// <summary>
      /// Converts a string to its <see cref="Time"/> physical quantity equivalent.
      /// </summary>
      /// <param name="s">The string to convert.</param>
      /// <param name="value">When this method returns, contains the <see cref="Time"/> physical quantity equivalent of <paramref name="s"/>.</param>
      /// <returns><c>true</c> if source is converted successfully; otherwise, <c>false</c>.</returns>
      /// <remarks>
      /// <para>Input string must conform to the format expected by the <see cref="PhysicalQuantityTypeConverter"/> type converter.</para>
      /// </remarks>
      public static bool TryParse(string s, out Nullable<Time> value)
      {
         // value stays null on every failing path.
         value = null;
         if (s == null) return false;
         // The regex is shared with PhysicalQuantityTypeConverter, so accepted text follows that
         // converter's format. Only the "value" and "units" groups are used.
         Match regexMatch = PhysicalQuantityTypeConverter.QuantityPlaceHoldersRegex.Match(s);
         if (!regexMatch.Success) return false;
         Capture valueCapture = regexMatch.Groups["value"];
         Capture unitsCapture = regexMatch.Groups["units"];
         double valueDouble = 0.0;
         TimeUnits units;
         // The number is read with invariant culture, so '.' is the decimal separator regardless
         // of the current culture, and exponents are allowed. Units are parsed only if the number
         // parsed, and both must succeed.
         if (double.TryParse(valueCapture.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out valueDouble) && Nature.Units.TryParse(unitsCapture.Value, out units))
         {
            value = new Time(valueDouble, units);
            return true;
         }
         else return false;
      }

      /// <summary>
      /// Creates an array of <see cref="Time"/> from an array of values and the same units.
      /// </summary>
      /// <param name="units">Units of physical quantity.</param>
      /// <param name="values">Values.</param>
      /// <returns>Array of physical quantity (<see cref="Time"/>).</returns>
      /// <exception cref="System.ArgumentNullException"><paramref name="values"/> is null.</exception>
      public static Time[] CreateArray(TimeUnits units, params double[] values)
      {
         // An empty params call gives an empty array; the throw is reached only by passing null
         // explicitly.
         if (values == null) throw new ArgumentNullException("values");
         Time[] result = new Time[values.Length];
         for (int i = 0; i < values.Length; i++) result[i] = new Time(values[i], units);
         return result;
      }

      /// <summary>
      /// Creates a collection of <see cref="Time"/> from a collection of values and the same units.
      /// </summary>
      /// <param name="units">Units of physical quantity.</param>
      /// <param name="values">Values.</param>
      /// <returns>Collection of physical quantity (<see cref="Time"/>).</returns>
      /// <exception cref="System.ArgumentNullException"><paramref name="values"/> is null.</exception>
      public static IEnumerable<Time> CreateCollection(TimeUnits units, IEnumerable<double> values)
      {
         // The argument is validated eagerly, but the projection is deferred. Each enumeration
         // re-reads values and creates fresh Time instances.
         if (values == null) throw new ArgumentNullException("values");
         return values.Select<double, Time>((v) => new Time(v, units));
      }

      /// <summary>
      /// Gets all defined <see cref="TimeUnits"/>.
      /// </summary>
      public static IEnumerable<TimeUnits> AllUnits { get { return Enum.GetValues(typeof(TimeUnits)).Cast<TimeUnits>(); } }

      /// <summary>
      /// Value is always interpreted in these units. Changing them through Units rescales the
      /// value, while the two-argument constructor stores both exactly as given.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private TimeUnits m_units;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private double m_value;

      /// <summary>
      /// Gets or sets the value of the physical quantity in the current units.
      /// </summary>
      public double Value { get { return m_value; } set { m_value = value; } }

      /// <summary>
      /// Gets the value of the physical quantity using the specified units.
      /// </summary>
      /// <param name="units">Units to convert to.</param>
      public double this[TimeUnits units] { get { return this.Convert(units).Value; } }

      /// <summary>
      /// Gets or sets units of the physical quantity.
      /// </summary>
      [DebuggerHidden]
      public TimeUnits Units
      {
         // Assigning Units converts the number to the new unit instead of relabeling it.
         set { Apply(value); }
         get { return m_units; }
      }

      /// <summary>
      /// Applies the specified units changing the value to match.
      /// </summary>
      /// <param name="newUnits">Units to which the value needs to be converted.</param>
      private void Apply(TimeUnits newUnits)
      {
         // Skipping equal units avoids multiplying by the factor at all, so a same-unit conversion
         // is exact.
         if (m_units != newUnits)
         {
            // Time uses one multiplicative factor with no offset, looked up from the current units
            // to the new ones. For a factor of 60, 2 becomes 120.
            this.Value *= Nature.Units.GetConversionFactor(m_units, newUnits);
            // The units change only after the multiplication, so value and units always describe
            // the same quantity.
            m_units = newUnits;
         }
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Time"/> value type.
      /// </summary>
      /// <param name="value">Value of the physical quantity.</param>
      [DebuggerHidden]
      public Time(double value)
         : this(value, TimeUnits.Second)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Time"/> value type.
      /// </summary>
      /// <param name="value">Value of the physical quantity.</param>
      /// <param name="units">Value units.</param>
      [DebuggerHidden]
      public Time(double value, TimeUnits units)
         : this()
      {
         // this() zero-initializes the struct first so the Value setter can run inside the
         // constructor.
         this.Value = value;
         m_units = units;
      }

      /// <summary>
      /// Converts the physical quantity to the specified units.
      /// </summary>
      /// <param name="units">Units to convert to.</param>
      /// <returns>Physical quantity in the new unit.</returns>
      [DebuggerHidden]
      public Time Convert(TimeUnits units)
      {
         // The copy absorbs the conversion, leaving the receiver in its own units; the indexer
         // depends on this.
         Time copy = this;
         copy.Apply(units);
         return copy;
      }

      /// <summary>
      /// Gets the hash code of the current physical quantity value using the base <see cref="TimeUnits"/> in which it is expressed.
      /// </summary>
      [DebuggerHidden]
      public override int GetHashCode()
      {
         // Hashing in seconds makes the hash independent of the units carried, provided equal
         // quantities convert to the same double.
         return this.Convert(TimeUnits.Second).Value.GetHashCode();
      }

      /// <summary>
      /// Returns a string that represents the current physical quantity.
      /// </summary>
      [DebuggerHidden]
      public override string ToString()
      {
         return string.Format("{0} {1}", this.Value, m_units);
      }

      /// <summary>
      /// Converts a plain number to the physical quantity.
      /// </summary>
      /// <param name="value">A plain number that should be converted to equivalent physical quantity value in <see cref="TimeUnits"/>.</param>
      /// <remarks>
      /// <para>The new instance of physical quantity will use base <see cref="TimeUnits"/> in which the value is expressed.</para>
      /// </remarks>
      [DebuggerHidden]
      public static implicit operator Time(double value)
      {
         return new Time(value);
      }

      /// <summary>
      /// Extracts the plain number from an instance of this type.
      /// </summary>
      /// <param name="physValue">An instance of physical quantity.</param>
      /// <remarks>
      /// <para>Resolved value is expressed in base <see cref="TimeUnits"/>.</para>
      /// </remarks>
      [DebuggerHidden]
      public static implicit operator double(Time physValue)
      {
         return physValue.ToDouble();
      }

      /// <summary>
      /// Gets the physical value expressed in base <see cref="TimeUnits"/>.
      /// </summary>
      public double ToDouble()
      {
         // Seconds is the single base for the conversion to double, hashing and IsSame.
         return this.Convert(TimeUnits.Second).Value;
      }

      #region IEquatable implementation

      // Equality is quantity-specific and in this case converts the other value to the units of the current value
      /// <summary>
      /// Indicates whether current object is equal to another object of the same type.
      /// </summary>
      /// <param name="other">An object to compare with this object.</param>
      /// <returns><c>true</c> if the current object is equal to the other parameter; otherwise, <c>false</c>.</returns>
      [DebuggerHidden]
      public bool Equals(Time other)
      {
         // Exact comparison in this instance's units. NaN is never equal to itself, and a
         // converted value must produce exactly the same double to match.
         return this.Value == other.Convert(this.Units).Value;
      }

      /// <summary>Determines whether this instance is the same as another instance and both values are within certain tolerance.</summary>
      /// <returns><c>true</c> if the value of the <paramref name="obj1" /> parameter is the same as the value of
      /// the <paramref name="other" /> parameter, within the specified <paramref name="tolerance"/>; otherwise, <c>false</c>.</returns>
      /// <param name="other">The object to compare to this instance.</param>
      /// <param name="tolerance">Specifies the maximum absolute difference allowable between the tested value and the method value for the two values
      /// to be considered equal. This difference is expressed in the same physical quantity and may be specified in any physical unit legal for this unit or class (if applicable).</param>
      public bool IsSame<TTolerance>(Time other, TTolerance tolerance)
         where TTolerance : ITolerance<double>
      {
         // Both sides are reduced to seconds, so the tolerance is read in seconds regardless of
         // either instance's units.
         return tolerance.AreSame(this.ToDouble(), other.ToDouble());
      }

      #endregion

      #region IComparable imlementation

      /// <summary>
      /// Compares the current physical quantity value with another physical quantity object of the same type.
      /// </summary>
      /// <param name="other">An physical quantity object to compare value with this instance.</param>
      /// <returns>Zero if values are equal; less-than zero if this values is less than the <paramref name="other"/> value; and greater than zero
      /// if this value is greater than the <paramref name="other"/> value.</returns>
      [DebuggerHidden]
      public int CompareTo(Time other)
      {
         // When either value is NaN, or both are equal infinities, diff is NaN and the result is
         // -1. Such values therefore compare as less, even against themselves.
         double diff = this.Value - other.Convert(this.Units).Value;
         return diff != 0 ? diff > 0 ? 1 : -1 : 0;
      }

      #endregion

      #region object overrides

      /// <summary>
      /// Overrides the <see cref="M:System.Object.Equals"/> method.
      /// </summary>
      [DebuggerHidden]
      public override bool Equals(object obj)
      {
         // Any non-Time argument, and null, goes to ValueType.Equals and yields false.
         if (obj is Time) return this.Equals((Time)obj);
         else return base.Equals(obj);
      }

      #endregion

      #region Comparison operators

      /// <summary>
      /// Overrides the equality comparison operator.
      /// </summary>
      [DebuggerHidden]
      public static bool operator ==(Time a, Time b)
      {
         return a.Equals(b);
      }

      /// <summary>
      /// Overrides the inequality comparison operator.
      /// </summary>
      [DebuggerHidden]
      public static bool operator !=(Time a, Time b)
      {
         return !a.Equals(b);
      }

      /// <summary>
      /// Overrides the greater-than comparison operator.
      /// </summary>
      [DebuggerHidden]
      public static bool operator >(Time a, Time b)
      {
         return a.CompareTo(b) > 0;
      }

      /// <summary>
      /// Overrides the less-than comparison operator.
      /// </summary>
      [DebuggerHidden]
      public static bool operator <(Time a, Time b)
      {
         return a.CompareTo(b) < 0;
      }

      #endregion
   }
}
