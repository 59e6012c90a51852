using System;
using System.Linq;
using System.Diagnostics;

namespace Nature
{
   //=============================================================================================================================
   /// <summary>
   /// Represents a diffusivity  quantity
   /// </summary>
   /// <remarks>
   /// <para><see cref="Diffusivity"/> represents a diffusivity physical quantity.
   /// It uses <see cref="LengthUnits"/> for its length units and <see cref="TimeUnits"/> for its time units.</para>
   /// <para>This type supports equality and inequality operations which are relative to the physical units in which values are expressed.
   /// That is, <c>1 m2/second</c> and <c>1,000,000 mm2/second</c> are equal, however <c>1</c> and <c>60</c> are not equal. This type also supports
   /// ordering comparison which is also relative to the length and time units in which values are expressed.</para>
   /// <para>Other mathemathical operations, such as addition and subtraction, are not supported because an addition of a diffusivity to anoother
   /// diffusivity does not make much mathematical sense.</para>
   /// </remarks>
   [Serializable]
   [DebuggerDisplay("{Value} {Units}")]
   public struct Diffusivity : IEquatable<Diffusivity>, IComparable<Diffusivity>, IRoughlyEquatable<Diffusivity>, IRoughlyEquatable<Diffusivity, double>   {
      // Units of the composit unit.
      // When performing equality comparison and comparison ordering, the two unit sets are expected to be the same. Once the same, the comparison proceeds with comparing the values. For example:
      // this->Length = m, this->Time = s
      // other->Length = mm, other->Time = s
      // Before comparison, other will be converted to
      // other->Length = m, other->Time = s
      // Which wil make the comparison valid. 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private LengthUnits m_lengthUnits;
      /// <summary>
      /// The value means something only together with both unit fields. Every path that changes a
      /// unit field also rescales Value, except the constructors, which take the value as already
      /// expressed in the given units.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private TimeUnits m_timeUnits;
      
      /// <summary>
      /// Initializes a new instance of the <see cref="Diffusivity"/> value type.
      /// </summary>
      /// <param name="value">Value of the physical quantity.</param>
      [DebuggerHidden]
      public Diffusivity(double value)
         : this()
      {
         // Calling this() first zero-initializes every field. That is what lets a struct
         // constructor call Initialize and the Value setter before each field has otherwise been
         // assigned.
         Initialize(value);
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="Diffusivity"/> value type.
      /// </summary>
      /// <param name="value">Value of the physical quantity.</param>
      /// <param name="lengthUnits">Length units of the value.</param>
      /// <param name="timeUnits">Time units of the value.</param>
      [DebuggerHidden]
      public Diffusivity(double value, LengthUnits lengthUnits, TimeUnits timeUnits)
         : this()
      {
         this.Value = value;
         m_lengthUnits = lengthUnits;
         m_timeUnits = timeUnits;
      }

      /// <summary>
      /// Used by the single-argument constructor. A bare number is taken as meters and seconds, the
      /// same base the conversion to double resolves to.
      /// </summary>
      private void Initialize(double value)
      {
         this.Value = value;
         m_lengthUnits = LengthUnits.Meter;
         m_timeUnits = TimeUnits.Second;
      }

      /// <summary>
      /// Gets or sets the composit value of the physical quantity in the current units.
      /// </summary>
      public double Value { get; set; }

      // u2 = u1 * (c2 / c1) ^ 2
      private void Apply(LengthUnits units)
      {
         // Length enters squared, so a length factor of 1000 multiplies the value by 1,000,000.
         this.Value *= Math.Pow(Nature.Units.GetConversionFactor(this.LengthUnits, units), 2.0);
         m_lengthUnits = units;
      }

      // u2 = u1 * (c2 / c1) ^ -1
      private void Apply(TimeUnits units)
      {
         // Time enters with exponent -1, so a time factor of 60 divides the value by 60.
         this.Value *= Math.Pow(Nature.Units.GetConversionFactor(this.TimeUnits, units), -1.0);
         m_timeUnits = units;
      }

      /// <summary>
      /// Gets or sets units of the composit physical quantity.
      /// </summary>
      [DebuggerHidden]
      public LengthUnits LengthUnits
      {
         // Assigning a unit converts the value rather than relabeling it. To reinterpret a number
         // in other units, construct a new instance instead.
         set { Apply(value); }
         get { return m_lengthUnits; }
      }

      /// <summary>
      /// Gets or sets units of the composit physical quantity.
      /// </summary>
      [DebuggerHidden]
      public TimeUnits TimeUnits
      {
         set { Apply(value); }
         get { return m_timeUnits; }
      }

      /// <summary>
      /// Gets a formatted string representation of the composit physical units.
      /// </summary>
      public string Units { get { return string.Format("{0}, {1}", m_lengthUnits, m_timeUnits); } }

      /// <summary>
      /// Converts the physical quantity to the specified units.
      /// </summary>
      /// <param name="units">Units to convert to.</param>
      /// <returns>Physical quantity in the new unit.</returns>
      public Diffusivity Convert(LengthUnits units)
      {
         // The struct is copied first, so the conversion never changes the instance it is called
         // on.
         Diffusivity copy = this;
         copy.Apply(units);
         return copy;
      }

      /// <summary>
      /// Converts the physical quantity to the specified units.
      /// </summary>
      /// <param name="units">Units to convert to.</param>
      /// <returns>Physical quantity in the new unit.</returns>
      public Diffusivity Convert(TimeUnits units)
      {
         Diffusivity copy = this;
         copy.Apply(units);
         return copy;
      }

      /// <summary>
      /// Converts the physical quantity to the specified units.
      /// </summary>
      /// <param name="lengthUnits">Units to convert the length component to.</param>
      /// <param name="timeUnits">Units to convert the time component to.</param>
      /// <returns>Physical quantity in the new unit.</returns>
      public Diffusivity Convert(LengthUnits lengthUnits, TimeUnits timeUnits)
      {
         Diffusivity copy = this;
         // The length and time components scale independently, so the order of these two calls
         // affects at most floating-point rounding.
         copy.Apply(lengthUnits);
         copy.Apply(timeUnits);
         return copy;
      }

      /// <summary>
      /// Extracts the plain number from an instance of this type.
      /// </summary>
      /// <param name="physValue">An instance of physical quantity.</param>
      /// <remarks>
      /// <para>Resolved value is expressed in base <see cref="LengthUnits.Meter"/> and <see cref="TimeUnits.Second"/>.</para>
      /// </remarks>
      [DebuggerHidden]
      public static implicit operator double(Diffusivity physValue)
      {
         // physValue is a by-value copy, so converting it to base units here leaves the caller's
         // instance untouched.
         physValue.Apply(LengthUnits.Meter);
         physValue.Apply(TimeUnits.Second);
         return physValue.Value;
      }

      /// <summary>
      /// Gets the hash code of the current physical quantity value using the base <see cref="LengthUnits"/> and <see cref="TimeUnits"/> in which it is expressed.
      /// </summary>
      [DebuggerHidden]
      public override int GetHashCode()
      {
         // Hashing the base-unit value gives instances that are equal across different units the
         // same hash, provided both convert to exactly the same double.
         return ((double)this).GetHashCode();
      }

      /// <summary>
      /// Returns a string that represents the current physical quantity.
      /// </summary>
      [DebuggerHidden]
      public override string ToString()
      {
         return string.Format("{0} {1}", this.Value, this.Units);
      }

      #region object extended

      /// <summary>
      /// Overrides the <see cref="M:System.Object.Equals"/> method.
      /// </summary>
      [DebuggerHidden]
      public override bool Equals(object obj)
      {
         // Any other type, and null, falls through to ValueType.Equals, which returns false for
         // it.
         if (obj is Diffusivity) return this.Equals((Diffusivity)obj);
         else return base.Equals(obj);
      }

      #endregion

      #region IEquatable imlementation

      // Equality is quantity-specific and in this case converts the other value to the length and time units of the current value
      /// <summary>
      /// Indicates whether current object is equal to another object of the same type.
      /// </summary>
      /// <param name="other">An object to compare with this object.</param>
      /// <returns><c>true</c> if the current object is equal to the other parameter; otherwise, <c>false</c>.</returns>
      public bool Equals(Diffusivity other)
      {
         // other is a copy, so converting it to this instance's units does not affect the caller.
         // The test is exact on doubles: NaN never equals itself, and a converted value must land
         // on exactly the same double to match.
         other.Apply(this.LengthUnits);
         other.Apply(this.TimeUnits);
         return this.Value == other.Value;
      }

      #endregion
      
      #region IComparable imlementation

      /// <summary>
      /// Compares the current physical quantity value with another physical quantity object of the same type.
      /// </summary>
      /// <param name="other">An physical quantity object to compare value with this instance.</param>
      /// <returns>Zero if values are equal; less-than zero if this values is less than the <paramref name="other"/> value; and greater than zero
      /// if this value is greater than the <paramref name="other"/> value.</returns>
      public int CompareTo(Diffusivity other)
      {
         // Ordering uses double.CompareTo after conversion. NaN therefore sorts below every number
         // and compares equal to another NaN, unlike Equals.
         other.Apply(this.LengthUnits);
         other.Apply(this.TimeUnits);
         return this.Value.CompareTo(other.Value);
      }

      #endregion

      #region IRoughlyEquatable imlementation

      /// <summary>Determines whether this instance is the same as another instance and both values are within certain tolerance.</summary>
      /// <returns><c>true</c> if the value of the <paramref name="obj1" /> parameter is the same as the value of
      /// the <paramref name="other" /> parameter, within the specified <paramref name="tolerance"/>; otherwise, <c>false</c>.</returns>
      /// <param name="other">The object to compare to this instance.</param>
      /// <param name="tolerance">Specifies the maximum absolute difference allowable between the tested value and the method value for the two values
      /// to be considered equal. This difference is expressed in the units of this instance.</param>
      public bool IsSame<TTolerance>(Diffusivity other, TTolerance tolerance)
         where TTolerance : ITolerance<double>
      {
         // The tolerance applies in this instance's units because other is converted to them
         // first. a.IsSame(b, t) and b.IsSame(a, t) can therefore differ when the units differ.
         other.Apply(this.LengthUnits);
         other.Apply(this.TimeUnits);
         return tolerance.AreSame(this.Value, other.Value);
      }

      #endregion

      #region Comparison operators

      /// <summary>
      /// Overrides the equality comparison operator.
      /// </summary>
      [DebuggerHidden]
      public static bool operator ==(Diffusivity a, Diffusivity b)
      {
         return a.Equals(b);
      }

      /// <summary>
      /// Overrides the inequality comparison operator.
      /// </summary>
      [DebuggerHidden]
      public static bool operator !=(Diffusivity a, Diffusivity b)
      {
         return !a.Equals(b);
      }

      /// <summary>
      /// Overrides the greater-than comparison operator.
      /// </summary>
      [DebuggerHidden]
      public static bool operator >(Diffusivity a, Diffusivity b)
      {
         return a.CompareTo(b) > 0;
      }

      /// <summary>
      /// Overrides the less-than comparison operator.
      /// </summary>
      [DebuggerHidden]
      public static bool operator <(Diffusivity a, Diffusivity b)
      {
         return a.CompareTo(b) < 0;
      }

      #endregion
   }
}
