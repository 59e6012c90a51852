/*
 * Turns text such as "300 K" or "-1.5e3 [kilojoule]" into a quantity object: the regex splits off
 * a number and a unit word, Units.TryParse maps the word to a unit enum, and that enum's type
 * picks which quantity to build.
 */
using System.Text.RegularExpressions;
using System.ComponentModel;
using System;

namespace Nature
{
	public class PhysicalQuantityTypeConverter : TypeConverter
	{
		#region Static readonly fields

		/// <summary>
		/// The number may have a sign, a decimal point and an exponent of one to three digits; the
		/// unit is one word, bare or in square brackets.
		/// </summary>
		public static readonly Regex QuantityPlaceHoldersRegex = new Regex(@"^\s*
					(?<value>(?:[+-]?(?:(?:(?:(?:\d+\.?\d*)|(?:\.\d+))(?:[e][+-]?\d{1,3})?))))
					\s*(?:(?<units>\w+)|(?:[[]\s*(?<units>\w+)[]]))\s*$",
			RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

		#endregion

		#region TypeConverter

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object obj)
		{
			if (obj is string)
			{
				string s = (string)obj;

				Match match = QuantityPlaceHoldersRegex.Match(s);
				if (!match.Success)
					return null;
				Capture valueCapture = match.Groups["value"];
				Capture unitsCapture = match.Groups["units"];

				double value = 0;
				object units = null;
				// InvariantCulture keeps '.' as the decimal separator whatever culture is passed
				// in.
				if (double.TryParse(valueCapture.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) &&
					Units.TryParse(unitsCapture.Value, out units))
				{
					if (units is EnergyUnits)
						return new Energy(value, (EnergyUnits)units);

					if (units is LengthUnits)
						return new Length(value, (LengthUnits)units);

					if (units is MassUnits)
						return new Mass(value, (MassUnits)units);

					if (units is MolarAmountUnits)
						return new MolarAmount(value, (MolarAmountUnits)units);

					if (units is PressureUnits)
						return new Pressure(value, (PressureUnits)units);

					if (units is TemperatureUnits)
						return new Temperature(value, (TemperatureUnits)units);

					if (units is TimeUnits)
						return new Time(value, (TimeUnits)units);
				}

				// A non-matching string, an unknown unit word or a unit outside these seven
				// families gives null, not an exception.
				return null;
			}
			return base.ConvertFrom(context, culture, obj);
		}

		#endregion
	}
}
