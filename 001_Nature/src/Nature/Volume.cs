namespace Nature
{
	using System;
	using System.Diagnostics;
	using Nature.Toolkit;

	/// <remarks>
	/// All members will return values that are consistent with this object's current units.
	/// </remarks>
	[Serializable]
	[DebuggerDisplay("{Value} {Units}")]
	public struct Volume : IEquatable<Volume>, IComparable<Volume>
		, IRoughlyEquatable<Volume>
		, IRoughlyEquatable<Volume, double>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private LengthUnits m_lengthUnits;

		/// <summary>
		/// Initializes an instance of <see cref="Volume"/> based
		/// on the specified value using the default units.
		/// </summary>
		/// <param name="value">The value to be used in initializing this <see cref="Volume"/>.</param>
		[DebuggerHidden]
		public Volume(double value)
			: this()
		{
			// The default unit is the metre, so values are cubic metres.
			Initialize(value);
		}

		/// <summary>
		/// Initializes an instance of <see cref="Volume"/> based
		/// on the specified value using the specified units.
		/// </summary>
		/// <param name="value">The value to be used in initializing this <see cref="Volume"/>.</param>
		/// <param name="lengthUnits">
		/// The <see cref="LengthUnits"/> users will use when interecting with current value.
		/// </param>
		[DebuggerHidden]
		public Volume(double value, LengthUnits lengthUnits)
			: this()
		{
			// The value is taken as already cubic lengthUnits; no conversion is done.
			Value = value;
			m_lengthUnits = lengthUnits;
		}

		private void Initialize(double value)
		{
			Value = value;
			m_lengthUnits = LengthUnits.Meter;
		}

		private void Apply(LengthUnits units)
		{
			// Volume is length cubed, so the length factor enters with power 3. For example, if
			// the factor from metre to centimetre is 100, then 1 cubic metre becomes 1e6 cubic
			// centimetres.
			Value *= Math.Pow(Nature.Units.GetConversionFactor(LengthUnits, units), 3);
			m_lengthUnits = units;
		}

		public double Value { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="LengthUnits"/> that users will
		/// use when interacting with <see cref="Value"/>.
		/// </summary>
		[DebuggerHidden]
		public LengthUnits LengthUnits
		{
			get { return m_lengthUnits; }
			set
			{
				// Setting units converts Value to them; it does not relabel the number.
				Apply(value);
			}
		}

		public string Units
		{
			get
			{
				return string.Format(
					"{0}",
					m_lengthUnits
				);
			}
		}

		#region convenience functions

		public Volume Convert(LengthUnits lengthUnits)
		{
			// Works on a copy of the struct, so this instance keeps its units and value.
			var the_copy = this;
			the_copy.Apply(lengthUnits);
			return the_copy;
		}
		#endregion convenience functions

		[DebuggerHidden]
		public static implicit operator double(Volume physValue)
		{
			// Always yields cubic metres; physValue is a by-value copy.
			physValue.Apply(LengthUnits.Meter);
			return physValue.Value;
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			return ((double)this).GetHashCode();
		}

		[DebuggerHidden]
		public override string ToString()
		{
			return string.Format(
				"{0} {1}",
				Value,
				Units
			);
		}

		[DebuggerHidden]
		public override bool Equals(object obj)
		{
			// Any other object type compares unequal through ValueType.Equals.
			if (obj is Volume)
				return Equals((Volume)obj);
			return base.Equals(obj);
		}

		/// <remarks>
		/// Accounts for <see cref="LengthUnits"/> when compareing.
		/// </remarks>
		public bool Equals(Volume other)
		{
			// other is a by-value copy, converted to this instance's units before an exact
			// comparison.
			other.Apply(LengthUnits);

			var result = (Value == other.Value);
			return result;
		}

		public int CompareTo(Volume other)
		{
			other.Apply(LengthUnits);

			return Value.CompareTo(other.Value);
		}

		/// <remarks>
		/// Accounts for units when comparing.
		/// </remarks>
		public bool IsSame<TTolerance>(Volume other, TTolerance tolerance)
			where TTolerance : ITolerance<double>
		{
			other.Apply(LengthUnits);
			return tolerance.AreSame(this.Value, other.Value);
		}

		[DebuggerHidden]
		public static bool operator ==(Volume a, Volume b)
		{
			return a.Equals(b);
		}

		[DebuggerHidden]
		public static bool operator !=(Volume a, Volume b)
		{
			return !a.Equals(b);
		}

		[DebuggerHidden]
		public static bool operator >(Volume a, Volume b)
		{
			return a.CompareTo(b) > 0;
		}

		[DebuggerHidden]
		public static bool operator <(Volume a, Volume b)
		{
			return a.CompareTo(b) < 0;
		}
	}
}
