/*
 * Maps unit names given as text to enum values of seven unit families and supplies ratios between
 * two units of one family. The untyped TryParse holds all the matching: it tests the string
 * against a fixed, ordered list of case-insensitive, anchored patterns and returns the first hit
 * boxed as object. Parse, Parse<T> and TryParse<T> wrap it, adding an exception or a type check.
 * The conversion methods divide values read from the enums through GetValue, or
 * GetDifferentialValue for temperature.
 */
using System;
using System.Text.RegularExpressions;

namespace Nature
{
	public static class Units
	{
		#region Generic get methods.
		/// <summary>
		/// The result is one of the unit enums boxed as object; an unrecognised string throws a
		/// FormatException that carries no message.
		/// </summary>
		public static object Parse(string s)
		{
			object units = null;
			if (TryParse(s, out units))
				return units;
			else
				throw new FormatException();
		}

		/// <summary>
		/// The cast unboxes the parsed enum, so text naming a unit of another family, e.g.
		/// Parse&lt;LengthUnits&gt;("kelvin"), throws InvalidCastException rather than
		/// FormatException.
		/// </summary>
		public static T Parse<T>(string s) where T : struct
		{
			return (T)Parse(s);
		}

		/// <summary>
		/// Returns false both when the text is unrecognised and when it names a unit of a different
		/// family; in either case units stays default(T).
		/// </summary>
		public static bool TryParse<T>(string s, out T units) where T : struct
		{
			units = default(T);
			object obj = null;
			if (!TryParse(s, out obj))
				return false;

			// The type check matters because some words belong to one family only: "k" parses to
			// TemperatureUnits.Kelvin, so TryParse<LengthUnits>("k", out u) returns false.
			if (!(obj is T))
				return false;

			units = (T)obj;
			return true;
		}

		/// <summary>
		/// Tries the patterns in turn and stops at the first match, so their order decides the
		/// result when more than one could accept a string. Each pattern is anchored with ^ and $,
		/// allows whitespace around the word, and (?i) makes it case-insensitive, so " KiloJoule "
		/// and "kilojoule" both give EnergyUnits.KiloJoule. A null s makes Regex.IsMatch throw
		/// ArgumentNullException instead of returning false.
		/// </summary>
		public static bool TryParse(string s, out object units)
		{
			units = null;

            // The optional group makes the suffix all or nothing: "cal" and "calorie" match,
            // "calor" does not.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:cal(?:orie)?)\s*$"))
            { units = EnergyUnits.Calorie; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:centi(?:cal(?:orie)?))\s*$"))
            { units = EnergyUnits.CentiCalorie; return true; }
            // In "joule?" only the final e is optional, so "centijoul" and "centijoule" match but
            // "centij" does not; every joule pattern below works the same way.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:centi(?:joule?))\s*$"))
            { units = EnergyUnits.CentiJoule; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:deci(?:cal(?:orie)?))\s*$"))
            { units = EnergyUnits.DeciCalorie; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:deci(?:joule?))\s*$"))
            { units = EnergyUnits.DeciJoule; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:erg)\s*$"))
            { units = EnergyUnits.Erg; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:evolt)\s*$"))
            { units = EnergyUnits.Evolt; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:giga(?:cal(?:orie)?))\s*$"))
            { units = EnergyUnits.GigaCalorie; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:giga(?:joule?))\s*$"))
            { units = EnergyUnits.GigaJoule; return true; }
            // Plain "joule" is tested after the prefixed forms, but anchoring keeps "kilojoule"
            // from ever matching here, so this order is not needed for correctness.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:joule?)\s*$"))
            { units = EnergyUnits.Joule; return true; }
            // The kilo patterns also take a bare k before the base word, giving "kcal" and
            // "kcalorie" as well as "kilocalorie"; no other prefix has a one-letter form.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:kilo(?:cal(?:orie)?)|k(?:cal(?:orie)?))\s*$"))
            { units = EnergyUnits.KiloCalorie; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:kilo(?:joule?)|k(?:joule?))\s*$"))
            { units = EnergyUnits.KiloJoule; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:mega(?:cal(?:orie)?))\s*$"))
            { units = EnergyUnits.MegaCalorie; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:mega(?:joule?))\s*$"))
            { units = EnergyUnits.MegaJoule; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:micro(?:cal(?:orie)?))\s*$"))
            { units = EnergyUnits.MicroCalorie; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:micro(?:joule?))\s*$"))
            { units = EnergyUnits.MicroJoule; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:milli(?:cal(?:orie)?))\s*$"))
            { units = EnergyUnits.MilliCalorie; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:milli(?:joule?))\s*$"))
            { units = EnergyUnits.MilliJoule; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:nano(?:cal(?:orie)?))\s*$"))
            { units = EnergyUnits.NanoCalorie; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:nano(?:joule?))\s*$"))
            { units = EnergyUnits.NanoJoule; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:angstrom)\s*$"))
            { units = LengthUnits.Angstrom; return true; }
            // Length prefixes combine with "meter" or with "m", giving "centimeter" and "centim";
            // the prefix itself must be written out, so "cm" does not match.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:centi(?:meter|m))\s*$"))
            { units = LengthUnits.CentiMeter; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:deci(?:meter|m))\s*$"))
            { units = LengthUnits.DeciMeter; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:giga(?:meter|m))\s*$"))
            { units = LengthUnits.GigaMeter; return true; }
            // Because only kilo has the one-letter prefix, "km" resolves to KiloMeter while "cm"
            // and "mm" reach no length pattern at all.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:kilo(?:meter|m)|k(?:meter|m))\s*$"))
            { units = LengthUnits.KiloMeter; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:mega(?:meter|m))\s*$"))
            { units = LengthUnits.MegaMeter; return true; }
            // A lone "m" lands here; longer words starting with m, such as "min" or "mol", fail
            // this anchored pattern and reach their own entries further down.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:meter|m)\s*$"))
            { units = LengthUnits.Meter; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:micro(?:meter|m))\s*$"))
            { units = LengthUnits.MicroMeter; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:milli(?:meter|m))\s*$"))
            { units = LengthUnits.MilliMeter; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:nano(?:meter|m))\s*$"))
            { units = LengthUnits.NanoMeter; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:centi(?:gram))\s*$"))
            { units = MassUnits.CentiGram; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:centi(?:ton(?:ne?)?))\s*$"))
            { units = MassUnits.CentiTonne; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:deci(?:gram))\s*$"))
            { units = MassUnits.DeciGram; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:deci(?:ton(?:ne?)?))\s*$"))
            { units = MassUnits.DeciTonne; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:giga(?:gram))\s*$"))
            { units = MassUnits.GigaGram; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:giga(?:ton(?:ne?)?))\s*$"))
            { units = MassUnits.GigaTonne; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:gram)\s*$"))
            { units = MassUnits.Gram; return true; }
            // Only the full base word "gram" is accepted for mass, so "kgram" and "kilogram" match
            // here but "kg" matches nothing.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:kilo(?:gram)|k(?:gram))\s*$"))
            { units = MassUnits.KiloGram; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:kilo(?:ton(?:ne?)?)|k(?:ton(?:ne?)?))\s*$"))
            { units = MassUnits.KiloTonne; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:mega(?:gram))\s*$"))
            { units = MassUnits.MegaGram; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:mega(?:ton(?:ne?)?))\s*$"))
            { units = MassUnits.MegaTonne; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:micro(?:gram))\s*$"))
            { units = MassUnits.MicroGram; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:micro(?:ton(?:ne?)?))\s*$"))
            { units = MassUnits.MicroTonne; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:milli(?:gram))\s*$"))
            { units = MassUnits.MilliGram; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:milli(?:ton(?:ne?)?))\s*$"))
            { units = MassUnits.MilliTonne; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:nano(?:gram))\s*$"))
            { units = MassUnits.NanoGram; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:nano(?:ton(?:ne?)?))\s*$"))
            { units = MassUnits.NanoTonne; return true; }
            // "ton", "tonn" and "tonne" all match, since the e is optional inside the optional
            // "ne" group.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:ton(?:ne?)?)\s*$"))
            { units = MassUnits.Tonne; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:centi(?:mole?))\s*$"))
            { units = MolarAmountUnits.CentiMole; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:deci(?:mole?))\s*$"))
            { units = MolarAmountUnits.DeciMole; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:giga(?:mole?))\s*$"))
            { units = MolarAmountUnits.GigaMole; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:kilo(?:mole?)|k(?:mole?))\s*$"))
            { units = MolarAmountUnits.KiloMole; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:mega(?:mole?))\s*$"))
            { units = MolarAmountUnits.MegaMole; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:micro(?:mole?))\s*$"))
            { units = MolarAmountUnits.MicroMole; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:milli(?:mole?))\s*$"))
            { units = MolarAmountUnits.MilliMole; return true; }
            // "mol" and "mole" match here; "molec" and "molecule" fail this anchored pattern and
            // fall to the next entry.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:mole?)\s*$"))
            { units = MolarAmountUnits.Mole; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:molec(?:ule)?)\s*$"))
            { units = MolarAmountUnits.Molecule; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:nano(?:mole?))\s*$"))
            { units = MolarAmountUnits.NanoMole; return true; }
            // "atm" and "atmosphere" both give Atmosphere; the pascal patterns below likewise
            // accept "pasc" as well as "pascal".
            if (Regex.IsMatch(s, @"(?i)^\s*(?:atm(?:osphere)?)\s*$"))
            { units = PressureUnits.Atmosphere; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:bar)\s*$"))
            { units = PressureUnits.Bar; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:centi(?:bar))\s*$"))
            { units = PressureUnits.CentiBar; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:centi(?:pasc(?:al)?))\s*$"))
            { units = PressureUnits.CentiPascal; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:centi(?:psi))\s*$"))
            { units = PressureUnits.CentiPsi; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:centi(?:torr))\s*$"))
            { units = PressureUnits.CentiTorr; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:deci(?:bar))\s*$"))
            { units = PressureUnits.DeciBar; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:deci(?:pasc(?:al)?))\s*$"))
            { units = PressureUnits.DeciPascal; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:deci(?:psi))\s*$"))
            { units = PressureUnits.DeciPsi; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:deci(?:torr))\s*$"))
            { units = PressureUnits.DeciTorr; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:giga(?:bar))\s*$"))
            { units = PressureUnits.GigaBar; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:giga(?:pasc(?:al)?))\s*$"))
            { units = PressureUnits.GigaPascal; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:giga(?:psi))\s*$"))
            { units = PressureUnits.GigaPsi; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:giga(?:torr))\s*$"))
            { units = PressureUnits.GigaTorr; return true; }
            // Pressure kilo forms follow the same scheme as the other families, so "kbar",
            // "kpasc", "kpsi" and "ktorr" are accepted.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:kilo(?:bar)|k(?:bar))\s*$"))
            { units = PressureUnits.KiloBar; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:kilo(?:pasc(?:al)?)|k(?:pasc(?:al)?))\s*$"))
            { units = PressureUnits.KiloPascal; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:kilo(?:psi)|k(?:psi))\s*$"))
            { units = PressureUnits.KiloPsi; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:kilo(?:torr)|k(?:torr))\s*$"))
            { units = PressureUnits.KiloTorr; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:mega(?:bar))\s*$"))
            { units = PressureUnits.MegaBar; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:mega(?:pasc(?:al)?))\s*$"))
            { units = PressureUnits.MegaPascal; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:mega(?:psi))\s*$"))
            { units = PressureUnits.MegaPsi; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:mega(?:torr))\s*$"))
            { units = PressureUnits.MegaTorr; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:micro(?:bar))\s*$"))
            { units = PressureUnits.MicroBar; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:micro(?:pasc(?:al)?))\s*$"))
            { units = PressureUnits.MicroPascal; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:micro(?:psi))\s*$"))
            { units = PressureUnits.MicroPsi; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:micro(?:torr))\s*$"))
            { units = PressureUnits.MicroTorr; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:milli(?:bar))\s*$"))
            { units = PressureUnits.MilliBar; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:milli(?:pasc(?:al)?))\s*$"))
            { units = PressureUnits.MilliPascal; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:milli(?:psi))\s*$"))
            { units = PressureUnits.MilliPsi; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:milli(?:torr))\s*$"))
            { units = PressureUnits.MilliTorr; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:nano(?:bar))\s*$"))
            { units = PressureUnits.NanoBar; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:nano(?:pasc(?:al)?))\s*$"))
            { units = PressureUnits.NanoPascal; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:nano(?:psi))\s*$"))
            { units = PressureUnits.NanoPsi; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:nano(?:torr))\s*$"))
            { units = PressureUnits.NanoTorr; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:pasc(?:al)?)\s*$"))
            { units = PressureUnits.Pascal; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:psi)\s*$"))
            { units = PressureUnits.Psi; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:torr)\s*$"))
            { units = PressureUnits.Torr; return true; }
            // Celsius accepts "cel" or "celsius", while Fahrenheit and Rankine must be spelled in
            // full.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:cel(?:sius)?)\s*$"))
            { units = TemperatureUnits.Celsius; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:fahrenheit)\s*$"))
            { units = TemperatureUnits.Fahrenheit; return true; }
            // A lone "k" gets past every kilo pattern above, because each needs a base word after
            // the k, so it reaches this entry and parses as Kelvin; "kelv" and "kelvin" match too.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:k(?:elv(?:in)?)?)\s*$"))
            { units = TemperatureUnits.Kelvin; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:rankine)\s*$"))
            { units = TemperatureUnits.Rankine; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:centi(?:sec(?:ond)?))\s*$"))
            { units = TimeUnits.CentiSecond; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:deci(?:sec(?:ond)?))\s*$"))
            { units = TimeUnits.DeciSecond; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:giga(?:sec(?:ond)?))\s*$"))
            { units = TimeUnits.GigaSecond; return true; }
            // Hour accepts only the full word "hour".
            if (Regex.IsMatch(s, @"(?i)^\s*(?:hour)\s*$"))
            { units = TimeUnits.Hour; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:kilo(?:sec(?:ond)?)|k(?:sec(?:ond)?))\s*$"))
            { units = TimeUnits.KiloSecond; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:mega(?:sec(?:ond)?))\s*$"))
            { units = TimeUnits.MegaSecond; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:micro(?:sec(?:ond)?))\s*$"))
            { units = TimeUnits.MicroSecond; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:milli(?:sec(?:ond)?))\s*$"))
            { units = TimeUnits.MilliSecond; return true; }
            // "min", "minut" and "minute" match; the optional parts do not cover a plural, so
            // "minutes" does not.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:min(?:ute?)?)\s*$"))
            { units = TimeUnits.Minute; return true; }
            if (Regex.IsMatch(s, @"(?i)^\s*(?:nano(?:sec(?:ond)?))\s*$"))
            { units = TimeUnits.NanoSecond; return true; }
            // Only "sec" and "second" are accepted for seconds; a lone "s" matches no pattern.
            if (Regex.IsMatch(s, @"(?i)^\s*(?:sec(?:ond)?)\s*$"))
            { units = TimeUnits.Second; return true; }
            // Reached when no pattern matched; units is still null at this point.
            return false;
        }

        #endregion

        #region Energy conversions

        /// <summary>
        /// Divides from's GetValue by to's, so swapping the arguments gives the reciprocal and
        /// equal arguments give 1 as long as the value is finite and non-zero. If GetValue returned
        /// 1000 for from and 1 for to, the factor would be 1000.
        /// </summary>
        public static double GetConversionFactor(EnergyUnits from, EnergyUnits to)
        {
            return from.GetValue() / to.GetValue();
        }

        #endregion

        #region Length conversions

        /// <summary>
        /// Same from-over-to ratio as the energy overload, applied to LengthUnits.
        /// </summary>
        public static double GetConversionFactor(LengthUnits from, LengthUnits to)
        {
            return from.GetValue() / to.GetValue();
        }

        #endregion

        #region Mass conversions

        /// <summary>
        /// Same from-over-to ratio, applied to MassUnits.
        /// </summary>
        public static double GetConversionFactor(MassUnits from, MassUnits to)
        {
            return from.GetValue() / to.GetValue();
        }

        #endregion

        #region MolarAmount conversions

        /// <summary>
        /// Same from-over-to ratio, applied to MolarAmountUnits.
        /// </summary>
        public static double GetConversionFactor(MolarAmountUnits from, MolarAmountUnits to)
        {
            return from.GetValue() / to.GetValue();
        }

        #endregion

        #region Pressure conversions

        /// <summary>
        /// Same from-over-to ratio, applied to PressureUnits.
        /// </summary>
        public static double GetConversionFactor(PressureUnits from, PressureUnits to)
        {
            return from.GetValue() / to.GetValue();
        }

        #endregion

        #region Temperature derivative conversions

        /// <summary>
        /// Unlike the other overloads, this divides to's differential value by from's, the reverse
        /// orientation. It returns a bare ratio with no offset, so on its own it does not turn a
        /// reading on one scale, such as Celsius, into a reading on another, such as Kelvin.
        /// </summary>
        public static double GetDerivativesRatio(TemperatureUnits from, TemperatureUnits to)
        {
            return to.GetDifferentialValue() / from.GetDifferentialValue();
        }

        #endregion

        #region Time conversions

        /// <summary>
        /// Same from-over-to ratio, applied to TimeUnits.
        /// </summary>
        public static double GetConversionFactor(TimeUnits from, TimeUnits to)
        {
            return from.GetValue() / to.GetValue();
        }

        #endregion
    }
}
