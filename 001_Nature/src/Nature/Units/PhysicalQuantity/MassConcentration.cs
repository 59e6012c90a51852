using System;
using System.Linq;
using System.Diagnostics;

namespace Nature
{
   //=============================================================================================================================
   /// <summary>
   /// Represents a mass concentration quantity
   /// </summary>
   /// <remarks>
   /// <para><see cref="MassConcentration"/> represents a mass concentration physical quantity.
   /// It uses <see cref="LengthUnits"/> for its length units and <see cref="MassUnits"/> for its mass units.</para>
   /// <para>This type supports equality and inequality operations which are relative to the physical units in which values are expressed.
   /// That is, <c>1 kg/m3</c> and <c>1,000 g/m3</c> are equal, however <c>1</c> and <c>60</c> are not equal. This type also supports
   /// ordering comparison which is also relative to the length and mass units in which values are expressed.</para>
   /// <para>Other mathemathical operations, such as addition and subtraction, are not supported because an addition of a mass concentration to anoother
   /// mass concentration does not make much mathematical sense.</para>
   /// </remarks>
   [Serializable]
   [DebuggerDisplay("{Value} {Units}")]
   public struct MassConcentration : IEquatable<MassConcentration>, IComparable<MassConcentration>, IRoughlyEquatable<MassConcentration>, IRoughlyEquatable<MassConcentration, double>   {
      // Units of the composit unit.
      // When performing equality comparison and comparison ordering, the two unit sets are expected to be the same. Once the same, the comparison proceeds with comparing the values. For example:
      // this->Length = m, this->Mass = g
      // other->Length = mm, other->Mass = kg
      // Before comparison, other will be converted to
      // other->Length = m, other->Mass = g
      // Which wil make the comparison valid. 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private LengthUnits m_lengthUnits;
      /// <summary>
      /// Value is held in these two units. Changing either unit through its property rescales
      /// Value, while the three-argument constructor stores value and units exactly as given.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private MassUnits m_massUnits;
      
      /// <summary>
      /// Initializes a new instance of the <see cref="MassConcentration"/> value type.
      /// </summary>
      /// <param name="value">Value of the physical quantity.</param>
      [DebuggerHidden]
      public MassConcentration(double value)
         : this()
      {
         // this() zero-initializes the struct first, so Initialize may assign the auto-property
         // before the other fields are set.
         Initialize(value);
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="MassConcentration"/> value type.
      /// </summary>
      /// <param name="value">Value of the physical quantity.</param>
      /// <param name="lengthUnits">Length units of the value.</param>
      /// <param name="massUnits">Mass units of the value.</param>
      [DebuggerHidden]
      public MassConcentration(double value, LengthUnits lengthUnits, MassUnits massUnits)
         : this()
      {
         this.Value = value;
         m_lengthUnits = lengthUnits;
         m_massUnits = massUnits;
      }

      /// <summary>
      /// A bare number is taken as kilograms per cubic meter, the same base the conversion to
      /// double resolves to.
      /// </summary>
      private void Initialize(double value)
      {
         this.Value = value;
         m_lengthUnits = LengthUnits.Meter;
         m_massUnits = MassUnits.KiloGram;
      }

      /// <summary>
      /// Gets or sets the composit value of the physical quantity in the current units.
      /// </summary>
      public double Value { get; set; }

      // u2 = u1 * (c2 / c1) ^ -3
      private void Apply(LengthUnits units)
      {
         // Length enters with exponent -3. A length factor of 10 multiplies the value by 0.001,
         // and a factor of 1000 multiplies it by 1e-9.
         this.Value *= Math.Pow(Nature.Units.GetConversionFactor(this.LengthUnits, units), -3.0);
         m_lengthUnits = units;
      }

      // u2 = u1 * (c2 / c1) ^ 1
      private void Apply(MassUnits units)
      {
         // Mass enters linearly, so a mass factor of 1000 multiplies the value by 1000.
         this.Value *= Math.Pow(Nature.Units.GetConversionFactor(this.MassUnits, units), 1.0);
         m_massUnits = units;
      }

      /// <summary>
      /// Gets or sets units of the composit physical quantity.
      /// </summary>
      [DebuggerHidden]
      public LengthUnits LengthUnits
      {
         // The setter converts the value to the new length unit; it never merely relabels the
         // number.
         set { Apply(value); }
         get { return m_lengthUnits; }
      }

      /// <summary>
      /// Gets or sets units of the composit physical quantity.
      /// </summary>
      [DebuggerHidden]
      public MassUnits MassUnits
      {
         set { Apply(value); }
         get { return m_massUnits; }
      }

      /// <summary>
      /// Gets a formatted string representation of the composit physical units.
      /// </summary>
      public string Units { get { return string.Format("{0}, {1}", m_lengthUnits, m_massUnits); } }

      /// <summary>
      /// Converts the physical quantity to the specified units.
      /// </summary>
      /// <param name="units">Units to convert to.</param>
      /// <returns>Physical quantity in the new unit.</returns>
      public MassConcentration Convert(LengthUnits units)
      {
         // Working on a copy keeps the receiver unchanged; only the returned instance carries the
         // new units.
         MassConcentration copy = this;
         copy.Apply(units);
         return copy;
      }

      /// <summary>
      /// Converts the physical quantity to the specified units.
      /// </summary>
      /// <param name="units">Units to convert to.</param>
      /// <returns>Physical quantity in the new unit.</returns>
      public MassConcentration Convert(MassUnits units)
      {
         MassConcentration copy = this;
         copy.Apply(units);
         return copy;
      }

      /// <summary>
      /// Converts the physical quantity to the specified units.
      /// </summary>
      /// <param name="lengthUnits">Units to convert the length component to.</param>
      /// <param name="massUnits">Units to convert the mass component to.</param>
      /// <returns>Physical quantity in the new unit.</returns>
      public MassConcentration Convert(LengthUnits lengthUnits, MassUnits massUnits)
      {
         MassConcentration copy = this;
         // Length and mass scale independently, so swapping these two calls changes the result by
         // rounding at most.
         copy.Apply(lengthUnits);
         copy.Apply(massUnits);
         return copy;
      }

      /// <summary>
      /// Extracts the plain number from an instance of this type.
      /// </summary>
      /// <param name="physValue">An instance of physical quantity.</param>
      /// <remarks>
      /// <para>Resolved value is expressed in base <see cref="LengthUnits.Meter"/> and <see cref="MassUnits.KiloGram"/>.</para>
      /// </remarks>
      [DebuggerHidden]
      public static implicit operator double(MassConcentration physValue)
      {
         // physValue arrives by value, so reducing it to meters and kilograms does not alter the
         // caller's instance.
         physValue.Apply(LengthUnits.Meter);
         physValue.Apply(MassUnits.KiloGram);
         return physValue.Value;
      }

      /// <summary>
      /// Gets the hash code of the current physical quantity value using the base <see cref="LengthUnits"/> and <see cref="MassUnits"/> in which it is expressed.
      /// </summary>
      [DebuggerHidden]
      public override int GetHashCode()
      {
         // The hash is taken in base units, so instances in different units that convert to the
         // same double hash alike.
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

      /// <summary>
      /// Overrides the <see cref="M:System.Object.Equals"/> method.
      /// </summary>
      [DebuggerHidden]
      public override bool Equals(object obj)
      {
         // Non-MassConcentration arguments, and null, reach ValueType.Equals and yield false.
         if (obj is MassConcentration) return this.Equals((MassConcentration)obj);
         else return base.Equals(obj);
      }

      #region IEquatable imlementation

      // Equality is quantity-specific and in this case converts the other value to the length and mass units of the current value
      /// <summary>
      /// Indicates whether current object is equal to another object of the same type.
      /// </summary>
      /// <param name="other">An object to compare with this object.</param>
      /// <returns><c>true</c> if the current object is equal to the other parameter; otherwise, <c>false</c>.</returns>
      public bool Equals(MassConcentration other)
      {
         // Only the local copy of other is converted. Equality is exact on doubles, so NaN is
         // never equal to itself.
         other.Apply(this.LengthUnits);
         other.Apply(this.MassUnits);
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
      public int CompareTo(MassConcentration other)
      {
         // double.CompareTo orders NaN below all numbers and treats two NaNs as equal, which
         // differs from Equals.
         other.Apply(this.LengthUnits);
         other.Apply(this.MassUnits);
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
      public bool IsSame<TTolerance>(MassConcentration other, TTolerance tolerance)
         where TTolerance : ITolerance<double>
      {
         // The tolerance is read in this instance's length and mass units. Swapping the operands
         // can change the outcome when their units differ.
         other.Apply(this.LengthUnits);
         other.Apply(this.MassUnits);
         return tolerance.AreSame(this.Value, other.Value);
      }

      #endregion

      #region Comparison operators

      /// <summary>
      /// Overrides the equality comparison operator.
      /// </summary>
      [DebuggerHidden]
      public static bool operator ==(MassConcentration a, MassConcentration b)
      {
         return a.Equals(b);
      }

      /// <summary>
      /// Overrides the inequality comparison operator.
      /// </summary>
      [DebuggerHidden]
      public static bool operator !=(MassConcentration a, MassConcentration b)
      {
         return !a.Equals(b);
      }

      /// <summary>
      /// Overrides the greater-than comparison operator.
      /// </summary>
      [DebuggerHidden]
      public static bool operator >(MassConcentration a, MassConcentration b)
      {
         return a.CompareTo(b) > 0;
      }

      /// <summary>
      /// Overrides the less-than comparison operator.
      /// </summary>
      [DebuggerHidden]
      public static bool operator <(MassConcentration a, MassConcentration b)
      {
         return a.CompareTo(b) < 0;
      }

      #endregion
   }
}
