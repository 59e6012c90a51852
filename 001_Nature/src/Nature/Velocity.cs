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
	public struct Velocity : IEquatable<Velocity>, IComparable<Velocity>
		, IRoughlyEquatable<Velocity>
		, IRoughlyEquatable<Velocity, double>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private LengthUnits m_lengthUnits;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TimeUnits m_timeUnits;

		/// <summary>
		/// Initializes an instance of <see cref="Velocity"/> based
		/// on the specified value using the default units.
		/// </summary>
		/// <param name="value">The value to be used in initializing this <see cref="Velocity"/>.</param>
		[DebuggerHidden]
		public Velocity(double value)
			: this()
		{
			// Default units are metres and seconds.
			Initialize(value);
		}

		/// <summary>
		/// Initializes an instance of <see cref="Velocity"/> based
		/// on the specified value using the supplied units.
		/// </summary>
		/// <param name="value">The value to be used in initializing this <see cref="Velocity"/>.</param>
		/// <param name="lengthUnits">
		/// The <see cref="LengthUnits"/> users will use when interecting with current value.
		/// </param>
		/// <param name="timeUnits">
		/// The <see cref="TimeUnits"/> users will use when interacting with current value.
		/// </param>
		[DebuggerHidden]
		public Velocity(double value, LengthUnits lengthUnits, TimeUnits timeUnits)
			: this()
		{
			// The value is taken as already expressed in the given units; no conversion is done.
			Value = value;
			m_lengthUnits = lengthUnits;
			m_timeUnits = timeUnits;
		}

		private void Initialize(double value)
		{
			Value = value;
			m_lengthUnits = LengthUnits.Meter;
			m_timeUnits = TimeUnits.Second;
		}

		private void Apply(LengthUnits units)
		{
			// Velocity is length over time, so the length factor enters with power 1 and the time
			// factor with power -1. For example, if the factor from second to minute is 1/60, then
			// 1 m/s becomes 60 m/min.
			Value *= Math.Pow(Nature.Units.GetConversionFactor(LengthUnits, units), 1);
			m_lengthUnits = units;
		}

		private void Apply(TimeUnits units)
		{
			Value *= Math.Pow(Nature.Units.GetConversionFactor(TimeUnits, units), -1);
			m_timeUnits = units;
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
			// Setting units converts Value to them; it does not relabel the number. To relabel,
			// use the constructor.
			set
			{
				Apply(value);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="TimeUnits"/> that users will
		/// use when interacting with <see cref="Value"/>.
		/// </summary>
		[DebuggerHidden]
		public TimeUnits TimeUnits
		{
			get { return m_timeUnits; }
			set
			{
				Apply(value);
			}
		}

		public string Units
		{
			get
			{
				return string.Format(
					"{0}, {1}",
					m_lengthUnits, m_timeUnits
				);
			}
		}

		#region convenience functions

		public Velocity Convert(LengthUnits units)
		{
			// Works on a copy of the struct, so this instance keeps its units and value.
			var the_copy = this;
			the_copy.Apply(units);
			return the_copy;
		}

		public Velocity Convert(TimeUnits units)
		{
			var the_copy = this;
			the_copy.Apply(units);
			return the_copy;
		}

		public Velocity Convert(LengthUnits lengthUnits, TimeUnits timeUnits)
		{
			var the_copy = this;
			the_copy.Apply(lengthUnits);
			the_copy.Apply(timeUnits);
			return the_copy;
		}
		#endregion convenience functions

		[DebuggerHidden]
		public static implicit operator double(Velocity physValue)
		{
			// Always yields metres per second, whatever the current units; physValue is a by-value
			// copy.
			physValue.Apply(LengthUnits.Meter);
			physValue.Apply(TimeUnits.Second);
			return physValue.Value;
		}

		[DebuggerHidden]
		public override int GetHashCode()
		{
			// Hashes the metres-per-second value, so the hash does not depend on the current
			// units.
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
			if (obj is Velocity)
				return Equals((Velocity)obj);
			// Any other object type compares unequal through ValueType.Equals.
			return base.Equals(obj);
		}

		/// <remarks>
		/// Accounts for <see cref="LengthUnits"/> and <see cref="TimeUnits"/> when compareing.
		/// </remarks>
		public bool Equals(Velocity other)
		{
			// other is a by-value copy, so converting it to this instance's units leaves the
			// caller's value untouched. The comparison is exact on the converted doubles.
			other.Apply(LengthUnits);
			other.Apply(TimeUnits);

			var result = (Value == other.Value);
			return result;
		}

		public int CompareTo(Velocity other)
		{
			// Compares in this instance's units, converting a copy of other.
			other.Apply(LengthUnits);
			other.Apply(TimeUnits);

			return Value.CompareTo(other.Value);
		}

		/// <remarks>
		/// Accounts for units when comparing.
		/// </remarks>
		public bool IsSame<TTolerance>(Velocity other, TTolerance tolerance)
			where TTolerance : ITolerance<double>
		{
			other.Apply(LengthUnits);
			other.Apply(TimeUnits);
			return tolerance.AreSame(this.Value, other.Value);
		}

		[DebuggerHidden]
		public static bool operator ==(Velocity a, Velocity b)
		{
			return a.Equals(b);
		}

		[DebuggerHidden]
		public static bool operator !=(Velocity a, Velocity b)
		{
			return !a.Equals(b);
		}

		[DebuggerHidden]
		public static bool operator >(Velocity a, Velocity b)
		{
			return a.CompareTo(b) > 0;
		}

		[DebuggerHidden]
		public static bool operator <(Velocity a, Velocity b)
		{
			return a.CompareTo(b) < 0;
		}
	}
}
