using System;

namespace Nature
{
    /// <summary>
    /// Provides helpful extension methods for classes of the primary assembly.
    /// </summary>
    public static partial class Extensions
    {
        /// <summary>
        /// Returns the numeric value of the respective physical units.
        /// </summary>
        /// <remarks>
        /// Units of the other assemblies (e.g., orbital mechanics) are not supported.
        /// </remarks>
        public static double GetValue(this EnergyUnits units)
        {
            // Factor to joules: a value in these units times the factor gives joules. Example: 2
            // kcal × 4186.8 = 8373.6 J. Calories use 4.1868 J.
            switch (units)
            {
                case EnergyUnits.Calorie: return 4.1868;
                case EnergyUnits.CentiCalorie: return 4.1868 / 100.0;
                case EnergyUnits.CentiJoule: return 1 / 100.0;
                case EnergyUnits.DeciCalorie: return 4.1868 / 10.0;
                case EnergyUnits.DeciJoule: return 1 / 10.0;
                case EnergyUnits.Erg: return 1E-7;
                case EnergyUnits.Evolt: return 1.6021773E-19;
                case EnergyUnits.GigaCalorie: return 4.1868E+9;
                case EnergyUnits.GigaJoule: return 1E+9;
                case EnergyUnits.Joule: return 1;
                case EnergyUnits.KiloCalorie: return 4.1868E+3;
                case EnergyUnits.KiloJoule: return 1E+3;
                case EnergyUnits.MegaCalorie: return 4.1868E+6;
                case EnergyUnits.MegaJoule: return 1E+6;
                case EnergyUnits.MicroCalorie: return 4.1868E-6;
                case EnergyUnits.MicroJoule: return 1E-6;
                case EnergyUnits.MilliCalorie: return 4.1868E-3;
                case EnergyUnits.MilliJoule: return 1E-3;
                case EnergyUnits.NanoCalorie: return 4.1868E-9;
                case EnergyUnits.NanoJoule: return 1E-9;

                // Any unlisted value throws, including integers cast to the enum. A new member
                // needs a case here and in GetPattern.
                default:
                    throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Returns the regular expression pattern of the respective physical units.
        /// </summary>
        /// <remarks>
        /// Units of the other assemblies (e.g., orbital mechanics) are not supported.
        /// </remarks>
        public static string GetPattern(this EnergyUnits units)
        {
            // Patterns use only non-capturing groups, so they can be embedded without shifting
            // group numbers. They hold only lower-case letters, so other casing matches only if
            // the caller sets IgnoreCase.
            switch (units)
            {
                case EnergyUnits.Calorie: return "(?:cal(?:orie)?)";
                case EnergyUnits.CentiCalorie: return "(?:centi(?:cal(?:orie)?))";
                // "joule?" makes the final e optional, accepting "joul" and "joule". Being
                // unanchored, "joules" matches only up to its e.
                case EnergyUnits.CentiJoule: return "(?:centi(?:joule?))";
                case EnergyUnits.DeciCalorie: return "(?:deci(?:cal(?:orie)?))";
                case EnergyUnits.DeciJoule: return "(?:deci(?:joule?))";
                case EnergyUnits.Erg: return "(?:erg)";
                case EnergyUnits.Evolt: return "(?:evolt)";
                case EnergyUnits.GigaCalorie: return "(?:giga(?:cal(?:orie)?))";
                case EnergyUnits.GigaJoule: return "(?:giga(?:joule?))";
                case EnergyUnits.Joule: return "(?:joule?)";
                // Kilo units also accept the bare "k" prefix, as in "kcal"; other prefixes need
                // the full word.
                case EnergyUnits.KiloCalorie: return "(?:kilo(?:cal(?:orie)?)|k(?:cal(?:orie)?))";
                case EnergyUnits.KiloJoule: return "(?:kilo(?:joule?)|k(?:joule?))";
                case EnergyUnits.MegaCalorie: return "(?:mega(?:cal(?:orie)?))";
                case EnergyUnits.MegaJoule: return "(?:mega(?:joule?))";
                case EnergyUnits.MicroCalorie: return "(?:micro(?:cal(?:orie)?))";
                case EnergyUnits.MicroJoule: return "(?:micro(?:joule?))";
                case EnergyUnits.MilliCalorie: return "(?:milli(?:cal(?:orie)?))";
                case EnergyUnits.MilliJoule: return "(?:milli(?:joule?))";
                case EnergyUnits.NanoCalorie: return "(?:nano(?:cal(?:orie)?))";
                case EnergyUnits.NanoJoule: return "(?:nano(?:joule?))";

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the numeric value of the respective physical units.
        /// </summary>
        /// <remarks>
        /// Units of the other assemblies (e.g., orbital mechanics) are not supported.
        /// </remarks>
        public static double GetValue(this LengthUnits units)
        {
            // Factor to metres. Example: 5 km × 1E+3 = 5000 m.
            switch (units)
            {
                case LengthUnits.Angstrom: return 1E-10;
                case LengthUnits.CentiMeter: return 1 / 100.0;
                case LengthUnits.DeciMeter: return 1 / 10.0;
                case LengthUnits.GigaMeter: return 1E+9;
                case LengthUnits.KiloMeter: return 1E+3;
                case LengthUnits.MegaMeter: return 1E+6;
                case LengthUnits.Meter: return 1;
                case LengthUnits.MicroMeter: return 1E-6;
                case LengthUnits.MilliMeter: return 1E-3;
                case LengthUnits.NanoMeter: return 1E-9;

                default:
                    throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Returns the regular expression pattern of the respective physical units.
        /// </summary>
        /// <remarks>
        /// Units of the other assemblies (e.g., orbital mechanics) are not supported.
        /// </remarks>
        public static string GetPattern(this LengthUnits units)
        {
            switch (units)
            {
                case LengthUnits.Angstrom: return "(?:angstrom)";
                case LengthUnits.CentiMeter: return "(?:centi(?:meter|m))";
                case LengthUnits.DeciMeter: return "(?:deci(?:meter|m))";
                case LengthUnits.GigaMeter: return "(?:giga(?:meter|m))";
                case LengthUnits.KiloMeter: return "(?:kilo(?:meter|m)|k(?:meter|m))";
                case LengthUnits.MegaMeter: return "(?:mega(?:meter|m))";
                // Unanchored, "(?:meter|m)" also matches a lone m inside longer text, so callers
                // must anchor or delimit it.
                case LengthUnits.Meter: return "(?:meter|m)";
                case LengthUnits.MicroMeter: return "(?:micro(?:meter|m))";
                case LengthUnits.MilliMeter: return "(?:milli(?:meter|m))";
                case LengthUnits.NanoMeter: return "(?:nano(?:meter|m))";

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the numeric value of the respective physical units.
        /// </summary>
        public static double GetValue(this MassUnits units)
        {
            // Factor to kilograms, not grams: Gram is 1E-3 and MilliTonne equals one kilogram.
            // Example: 250 g × 1E-3 = 0.25 kg.
            switch (units)
            {
                case MassUnits.CentiGram: return 1E-5;
                case MassUnits.CentiTonne: return 1E+1;
                case MassUnits.DeciGram: return 1E-4;
                case MassUnits.DeciTonne: return 1E+2;
                case MassUnits.GigaGram: return 1E+6;
                case MassUnits.GigaTonne: return 1E+12;
                case MassUnits.Gram: return 1E-3;
                case MassUnits.KiloGram: return 1;
                case MassUnits.KiloTonne: return 1E+6;
                case MassUnits.MegaGram: return 1E+3;
                case MassUnits.MegaTonne: return 1E+9;
                case MassUnits.MicroGram: return 1E-9;
                case MassUnits.MicroTonne: return 1E-3;
                case MassUnits.MilliGram: return 1E-6;
                case MassUnits.MilliTonne: return 1;
                case MassUnits.NanoGram: return 1E-12;
                case MassUnits.NanoTonne: return 1E-6;
                case MassUnits.Tonne: return 1E+3;

                default:
                    throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Returns the regular expression pattern of the respective physical units.
        /// </summary>
        public static string GetPattern(this MassUnits units)
        {
            switch (units)
            {
                case MassUnits.CentiGram: return "(?:centi(?:gram))";
                // "ton(?:ne?)?" accepts ton, tonn and tonne.
                case MassUnits.CentiTonne: return "(?:centi(?:ton(?:ne?)?))";
                case MassUnits.DeciGram: return "(?:deci(?:gram))";
                case MassUnits.DeciTonne: return "(?:deci(?:ton(?:ne?)?))";
                case MassUnits.GigaGram: return "(?:giga(?:gram))";
                case MassUnits.GigaTonne: return "(?:giga(?:ton(?:ne?)?))";
                case MassUnits.Gram: return "(?:gram)";
                // "kgram" is accepted as well as "kilogram".
                case MassUnits.KiloGram: return "(?:kilo(?:gram)|k(?:gram))";
                case MassUnits.KiloTonne: return "(?:kilo(?:ton(?:ne?)?)|k(?:ton(?:ne?)?))";
                case MassUnits.MegaGram: return "(?:mega(?:gram))";
                case MassUnits.MegaTonne: return "(?:mega(?:ton(?:ne?)?))";
                case MassUnits.MicroGram: return "(?:micro(?:gram))";
                case MassUnits.MicroTonne: return "(?:micro(?:ton(?:ne?)?))";
                case MassUnits.MilliGram: return "(?:milli(?:gram))";
                case MassUnits.MilliTonne: return "(?:milli(?:ton(?:ne?)?))";
                case MassUnits.NanoGram: return "(?:nano(?:gram))";
                case MassUnits.NanoTonne: return "(?:nano(?:ton(?:ne?)?))";
                case MassUnits.Tonne: return "(?:ton(?:ne?)?)";

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the numeric value of the respective physical units.
        /// </summary>
        public static double GetValue(this MolarAmountUnits units)
        {
            // Factor to moles. Molecule is one molecule expressed in moles, so 1E+24 molecules
            // give about 1.66 mol.
            switch (units)
            {
                case MolarAmountUnits.CentiMole: return 1 / 100.0;
                case MolarAmountUnits.DeciMole: return 1 / 10.0;
                case MolarAmountUnits.GigaMole: return 1E+9;
                case MolarAmountUnits.KiloMole: return 1E+3;
                case MolarAmountUnits.MegaMole: return 1E+6;
                case MolarAmountUnits.MicroMole: return 1E-6;
                case MolarAmountUnits.MilliMole: return 1E-3;
                case MolarAmountUnits.Mole: return 1;
                case MolarAmountUnits.Molecule: return 1.6605654723603E-24;
                case MolarAmountUnits.NanoMole: return 1E-9;

                default:
                    throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Returns the regular expression pattern of the respective physical units.
        /// </summary>
        public static string GetPattern(this MolarAmountUnits units)
        {
            switch (units)
            {
                case MolarAmountUnits.CentiMole: return "(?:centi(?:mole?))";
                case MolarAmountUnits.DeciMole: return "(?:deci(?:mole?))";
                case MolarAmountUnits.GigaMole: return "(?:giga(?:mole?))";
                case MolarAmountUnits.KiloMole: return "(?:kilo(?:mole?)|k(?:mole?))";
                case MolarAmountUnits.MegaMole: return "(?:mega(?:mole?))";
                case MolarAmountUnits.MicroMole: return "(?:micro(?:mole?))";
                case MolarAmountUnits.MilliMole: return "(?:milli(?:mole?))";
                case MolarAmountUnits.Mole: return "(?:mole?)";
                case MolarAmountUnits.Molecule: return "(?:molec(?:ule)?)";
                case MolarAmountUnits.NanoMole: return "(?:nano(?:mole?))";

                default:
                    throw new NotSupportedException();
            }
        }
        
        /// <summary>
        /// Returns the numeric value of the respective physical units.
        /// </summary>
        /// <remarks>
        /// Units of the other assemblies (e.g., orbital mechanics) are not supported.
        /// </remarks>
        public static double GetValue(this PressureUnits units)
        {
            // Factor to pascals. Prefixed units are the base factor times the prefix, e.g. KiloPsi
            // = 6.895E+3 × 1E+3 = 6.895E+6 Pa.
            switch (units)
            {
                case PressureUnits.Atmosphere: return 1.013250E+5;
                case PressureUnits.Bar: return 1E5;
                case PressureUnits.CentiBar: return 1E3;
                case PressureUnits.CentiPascal: return 1E-2;
                case PressureUnits.CentiPsi: return 6.89500E+1;
                case PressureUnits.CentiTorr: return 1.33322;
                case PressureUnits.DeciBar: return 1E4;
                case PressureUnits.DeciPascal: return 0.1;
                case PressureUnits.DeciPsi: return 689.5;
                case PressureUnits.DeciTorr: return 13.3322;
                case PressureUnits.GigaBar: return 1E14;
                case PressureUnits.GigaPascal: return 1E9;
                case PressureUnits.GigaPsi: return 6.89500E+12;
                case PressureUnits.GigaTorr: return 1.33322E+11;
                case PressureUnits.KiloBar: return 1E8;
                case PressureUnits.KiloPascal: return 1.000000E+3;
                case PressureUnits.KiloPsi: return 6.89500E+6;
                case PressureUnits.KiloTorr: return 1.33322E+5;
                case PressureUnits.MegaBar: return 1E11;
                case PressureUnits.MegaPascal: return 1E6;
                case PressureUnits.MegaPsi: return 6.89500E+9;
                case PressureUnits.MegaTorr: return 1.33322E+8;
                case PressureUnits.MicroBar: return 1E-1;
                case PressureUnits.MicroPascal: return 1E-6;
                case PressureUnits.MicroPsi: return 6.89500E-3;
                case PressureUnits.MicroTorr: return 1.33322E-4;
                case PressureUnits.MilliBar: return 1E2;
                case PressureUnits.MilliPascal: return 1E-3;
                case PressureUnits.MilliPsi: return 6.895;
                case PressureUnits.MilliTorr: return 1.33322E-1;
                case PressureUnits.NanoBar: return 1E-4;
                case PressureUnits.NanoPascal: return 1E-9;
                case PressureUnits.NanoPsi: return 6.895E-6;
                case PressureUnits.NanoTorr: return 1.33322E-7;
                case PressureUnits.Pascal: return 1;
                case PressureUnits.Psi: return 6.89500E+3;
                case PressureUnits.Torr: return 1.33322E+2;

                default:
                    throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Returns the regular expression pattern of the respective physical units.
        /// </summary>
        /// <remarks>
        /// Units of the other assemblies (e.g., orbital mechanics) are not supported.
        /// </remarks>
        public static string GetPattern(this PressureUnits units)
        {
            switch (units)
            {
                case PressureUnits.Atmosphere: return "(?:atm(?:osphere)?)";
                case PressureUnits.Bar: return "(?:bar)";
                case PressureUnits.CentiBar: return "(?:centi(?:bar))";
                case PressureUnits.CentiPascal: return "(?:centi(?:pasc(?:al)?))";
                case PressureUnits.CentiPsi: return "(?:centi(?:psi))";
                case PressureUnits.CentiTorr: return "(?:centi(?:torr))";
                case PressureUnits.DeciBar: return "(?:deci(?:bar))";
                case PressureUnits.DeciPascal: return "(?:deci(?:pasc(?:al)?))";
                case PressureUnits.DeciPsi: return "(?:deci(?:psi))";
                case PressureUnits.DeciTorr: return "(?:deci(?:torr))";
                case PressureUnits.GigaBar: return "(?:giga(?:bar))";
                case PressureUnits.GigaPascal: return "(?:giga(?:pasc(?:al)?))";
                case PressureUnits.GigaPsi: return "(?:giga(?:psi))";
                case PressureUnits.GigaTorr: return "(?:giga(?:torr))";
                case PressureUnits.KiloBar: return "(?:kilo(?:bar)|k(?:bar))";
                case PressureUnits.KiloPascal: return "(?:kilo(?:pasc(?:al)?)|k(?:pasc(?:al)?))";
                case PressureUnits.KiloPsi: return "(?:kilo(?:psi)|k(?:psi))";
                case PressureUnits.KiloTorr: return "(?:kilo(?:torr)|k(?:torr))";
                case PressureUnits.MegaBar: return "(?:mega(?:bar))";
                case PressureUnits.MegaPascal: return "(?:mega(?:pasc(?:al)?))";
                case PressureUnits.MegaPsi: return "(?:mega(?:psi))";
                case PressureUnits.MegaTorr: return "(?:mega(?:torr))";
                case PressureUnits.MicroBar: return "(?:micro(?:bar))";
                case PressureUnits.MicroPascal: return "(?:micro(?:pasc(?:al)?))";
                case PressureUnits.MicroPsi: return "(?:micro(?:psi))";
                case PressureUnits.MicroTorr: return "(?:micro(?:torr))";
                case PressureUnits.MilliBar: return "(?:milli(?:bar))";
                case PressureUnits.MilliPascal: return "(?:milli(?:pasc(?:al)?))";
                case PressureUnits.MilliPsi: return "(?:milli(?:psi))";
                case PressureUnits.MilliTorr: return "(?:milli(?:torr))";
                case PressureUnits.NanoBar: return "(?:nano(?:bar))";
                case PressureUnits.NanoPascal: return "(?:nano(?:pasc(?:al)?))";
                case PressureUnits.NanoPsi: return "(?:nano(?:psi))";
                case PressureUnits.NanoTorr: return "(?:nano(?:torr))";
                case PressureUnits.Pascal: return "(?:pasc(?:al)?)";
                case PressureUnits.Psi: return "(?:psi)";
                case PressureUnits.Torr: return "(?:torr)";

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the differential value of the specified physical units.
        /// </summary>
        public static double GetDifferentialValue(this TemperatureUnits units)
        {
            // Degrees per kelvin of temperature difference: a 10 K change is 18 °F or 18 °R. No
            // offset is applied, so this converts differences only, not absolute readings.
            switch (units)
            {
                case TemperatureUnits.Celsius: return 1;
                case TemperatureUnits.Fahrenheit: return 1.8;
                case TemperatureUnits.Kelvin: return 1;
                case TemperatureUnits.Rankine: return 1.8;

                default:
                    throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Returns the regular expression pattern of the respective physical units.
        /// </summary>
        public static string GetPattern(this TemperatureUnits units)
        {
            switch (units)
            {
                case TemperatureUnits.Celsius: return "(?:cel(?:sius)?)";
                case TemperatureUnits.Fahrenheit: return "(?:fahrenheit)";
                // A bare "k" matches Kelvin here and is also the kilo short form in other unit
                // patterns, so combined patterns need context to tell them apart.
                case TemperatureUnits.Kelvin: return "(?:k(?:elv(?:in)?)?)";
                case TemperatureUnits.Rankine: return "(?:rankine)";

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the numeric value of the respective physical units.
        /// </summary>
        public static double GetValue(this TimeUnits units)
        {
            // Factor to seconds. Example: 1.5 h × 3600 = 5400 s.
            switch (units)
            {
                case TimeUnits.CentiSecond: return 1 / 100d;
                case TimeUnits.DeciSecond: return 1 / 10d;
                case TimeUnits.GigaSecond: return 1E+9;
                case TimeUnits.Hour: return 60 * 60;
                case TimeUnits.KiloSecond: return 1E+3;
                case TimeUnits.MegaSecond: return 1E+6;
                case TimeUnits.MicroSecond: return 1E-6;
                case TimeUnits.MilliSecond: return 1E-3;
                case TimeUnits.Minute: return 60;
                case TimeUnits.NanoSecond: return 1E-9;
                case TimeUnits.Second: return 1;

                default:
                    throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Returns the regular expression pattern of the respective physical units.
        /// </summary>
        public static string GetPattern(this TimeUnits units)
        {
            switch (units)
            {
                case TimeUnits.CentiSecond: return "(?:centi(?:sec(?:ond)?))";
                case TimeUnits.DeciSecond: return "(?:deci(?:sec(?:ond)?))";
                case TimeUnits.GigaSecond: return "(?:giga(?:sec(?:ond)?))";
                case TimeUnits.Hour: return "(?:hour)";
                case TimeUnits.KiloSecond: return "(?:kilo(?:sec(?:ond)?)|k(?:sec(?:ond)?))";
                case TimeUnits.MegaSecond: return "(?:mega(?:sec(?:ond)?))";
                case TimeUnits.MicroSecond: return "(?:micro(?:sec(?:ond)?))";
                case TimeUnits.MilliSecond: return "(?:milli(?:sec(?:ond)?))";
                // "min(?:ute?)?" accepts min, minut and minute.
                case TimeUnits.Minute: return "(?:min(?:ute?)?)";
                case TimeUnits.NanoSecond: return "(?:nano(?:sec(?:ond)?))";
                case TimeUnits.Second: return "(?:sec(?:ond)?)";

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Calculates the chemical reaction rates for the IChemicalKinetics-type object.
        /// </summary>
        /// <remarks>
        /// Extension method.
        /// </remarks>
        public static void CalcChemicalReactionRates(this IChemicalKinetics ck, IdealGasMixture mixture, double[] rate)
        {
        }
        /// <summary>
        /// Calculates the species net production rates for the IChemicalKinetics-type object.
        /// </summary>
        /// <remarks>
        /// Extension method.
        /// </remarks>
        public static void CalcSpeciesNetProductionRate(this IChemicalKinetics ck, IdealGasMixture mixture, double[] rate)
        {
            // Reads the rates already held by the mixture. rate needs at least Nsp entries, and
            // any beyond Nsp are left as they were.
            ReadOnlyArray<double> creationRate = mixture.SpeciesChemicalCreationRates;
            ReadOnlyArray<double> destructionRate = mixture.SpeciesChemicalDestructionRates;

            for (int i = 0; i < mixture.Nsp; ++i)
            {
                // Net rate is creation minus destruction, e.g. 3.0 − 1.2 = 1.8.
                rate[i] = creationRate[i] - destructionRate[i];
            }
        }

        /// <summary>
        /// Returns the tabulated instance of the IIdealGasSpeciesThermoPotentials-type object.
        /// </summary>
        /// <remarks>
        /// Extension method.
        /// </remarks>
        public static IIdealGasSpeciesThermoPotentials Tabulate(this IIdealGasSpeciesThermoPotentials potentials, double tmin,double tmax, double delta)
        {
            // Reuses the given instance only when bounds and step match exactly as doubles.
            // Otherwise a new table is built, wrapping the tabulated one if that is what was
            // passed.
            var tabulated = potentials as IdealGasSpeciesThermoPotentialsTabulated;
            if (tabulated != null && tabulated.Tmin == tmin && tabulated.Tmax == tmax && tabulated.Delta == delta)
            {
                return tabulated;
            }
            return new IdealGasSpeciesThermoPotentialsTabulated(potentials, tmin, tmax, delta);
        }

        /// <summary>
        /// Copies the values of the ReadOnlyArray to the target array.
        /// </summary>
        /// <remarks>
        /// Extension method.
        /// </remarks>
        public static void CopyTo<T>(this ReadOnlyArray<T> source, T[] target)
        {
            // target must be at least source.Length long; entries past that are untouched.
            for (int i = 0; i < source.Length; ++i)
            {
                target[i] = source[i];
            }
        }
        /// <summary>
        /// Copies the values of the ReadOnlyArray of double to the target array of decimal.
        /// </summary>
        /// <remarks>
        /// Extension method.
        /// </remarks>
        public static void CopyTo(this ReadOnlyArray<double> source, decimal[] target)
        {
            for (int i = 0; i < source.Length; ++i)
            {
                // The cast throws OverflowException for NaN, infinities and magnitudes beyond the
                // decimal range. Magnitudes below about 1E-28 become zero.
                target[i] = (decimal)source[i];
            }
        }

        /// <summary>
        /// Indicates whether the first object is the same as the second one with the specified absolute equivalence.
        /// </summary>
        /// <remarks>
        /// Extension method.
        /// </remarks>
        public static bool AreSame<TType>(this DoubleAbsoluteTolerance tolerance, TType a, TType b)
            where TType : IRoughlyEquatable<TType, double>
        {
            // a must not be null. The tolerance type selects the double form of IRoughlyEquatable.
            return a.IsSame(b, tolerance);
        }
        /// <summary>
        /// Indicates whether the first object is the same as the second one with the specified relative equivalence.
        /// </summary>
        /// <remarks>
        /// Extension method.
        /// </remarks>
        public static bool AreSame<TType>(this DoubleRelativeTolerance tolerance, TType a, TType b)
            where TType : IRoughlyEquatable<TType, double>
        {
            return a.IsSame(b, tolerance);
        }
        /// <summary>
        /// Indicates whether the first object is the same as the second one with the specified equivalence.
        /// </summary>
        /// <remarks>
        /// Extension method.
        /// </remarks>
        public static bool AreSame<TType>(this DoubleTolerance tolerance, TType a, TType b)
            where TType : IRoughlyEquatable<TType, double>
        {
            return a.IsSame(b, tolerance);
        }
        /// <summary>
        /// Indicates whether the first object is the same as the second one with the specified absolute equivalence.
        /// </summary>
        /// <remarks>
        /// Extension method.
        /// </remarks>
        public static bool AreSame<TType>(this SingleAbsoluteTolerance tolerance, TType a, TType b)
            where TType : IRoughlyEquatable<TType, float>
        {
            // For float tolerances, TType must implement the float form of IRoughlyEquatable.
            return a.IsSame(b, tolerance);
        }
        /// <summary>
        /// Indicates whether the first object is the same as the second one with the specified relative equivalence.
        /// </summary>
        /// <remarks>
        /// Extension method.
        /// </remarks>
        public static bool AreSame<TType>(this SingleRelativeTolerance tolerance, TType a, TType b)
            where TType : IRoughlyEquatable<TType, float>
        {
            return a.IsSame(b, tolerance);
        }
        /// <summary>
        /// Indicates whether the first object is the same as the second one with the specified equivalence.
        /// </summary>
        /// <remarks>
        /// Extension method.
        /// </remarks>
        public static bool AreSame<TType>(this SingleTolerance tolerance, TType a, TType b)
            where TType : IRoughlyEquatable<TType, float>
        {
            return a.IsSame(b, tolerance);
        }
    }
}
