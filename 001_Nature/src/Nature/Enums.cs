/*
 * Unit enums for temperature, time and pressure, each member tagged with a Units attribute holding
 * a numeric factor and a regular-expression pattern for its spelled name, plus a plain list of
 * temperature-change kinds. A pressure value times its factor gives pascals and a time value times
 * its factor gives seconds, for example 2 kbar is 2 × 1E8 = 2E8 Pa. DataContract and EnumMember
 * let the three unit enums pass through data-contract serialization by member name.
 */
using System.Runtime.Serialization;

namespace Nature {
    [DataContract]
    public enum TemperatureUnits {
        /// <summary>
        /// Explicit values keep Celsius 0, Fahrenheit 1, Kelvin 2 and Rankine 3 whatever the line
        /// order. The factor gives degree size only, 1.8 for Fahrenheit and Rankine, with no zero
        /// offset. The Kelvin pattern accepts k, kelv or kelvin.
        /// </summary>
        [Units(1.0, "(?:cel(?:sius)?)")][EnumMember] Celsius = 0,
        [Units(1.0, "(?:k(?:elv(?:in)?)?)")][EnumMember] Kelvin = 2,
        [Units(1.8, "(?:fahrenheit)")][EnumMember] Fahrenheit = 1,
        [Units(1.8, "(?:rankine)")][EnumMember] Rankine = 3,
    }

    [DataContract]
    public enum TimeUnits {
        /// <summary>
        /// Only CentiSecond has an explicit value; the rest count up in line order, so inserting a
        /// member renumbers every later one. The Minute pattern accepts min, minut or minute.
        /// </summary>
        [Units(0.01, "(?:centi(?:sec(?:ond)?))")][EnumMember] CentiSecond = 0,
        [Units(0.1, "(?:deci(?:sec(?:ond)?))")][EnumMember] DeciSecond,
        [Units(1000000000.0, "(?:giga(?:sec(?:ond)?))")][EnumMember] GigaSecond,
        [Units(3600.0, "(?:hour)")][EnumMember] Hour,
        [Units(1000.0, "(?:kilo(?:sec(?:ond)?)|k(?:sec(?:ond)?))")][EnumMember] KiloSecond,
        [Units(1E6, "(?:mega(?:sec(?:ond)?))")][EnumMember] MegaSecond,
        [Units(1E-6, "(?:micro(?:sec(?:ond)?))")][EnumMember] MicroSecond,
        [Units(0.001, "(?:milli(?:sec(?:ond)?))")][EnumMember] MilliSecond,
        [Units(60.0, "(?:min(?:ute?)?)")][EnumMember] Minute,
        [Units(1E-9, "(?:nano(?:sec(?:ond)?))")][EnumMember] NanoSecond,
        [Units(1.0, "(?:sec(?:ond)?)")][EnumMember] Second,
    }

    [DataContract]
    public enum PressureUnits {
        /// <summary>
        /// Values count up from 0 in line order, matching GMixPUnits. Kilo forms also accept a bare
        /// k prefix, as in kbar or kpasc. The patterns carry no anchors, so bar alone also matches
        /// inside millibar.
        /// </summary>
        [Units(101325.0, "(?:atm(?:osphere)?)")][EnumMember] Atmosphere = 0,
        [Units(1E5, "(?:bar)")][EnumMember] Bar,
        [Units(1E3, "(?:centi(?:bar))")][EnumMember] CentiBar,
        [Units(1E-2, "(?:centi(?:pasc(?:al)?))")][EnumMember] CentiPascal,
        [Units(68.95, "(?:centi(?:psi))")][EnumMember] CentiPsi,
        [Units(1.33322, "(?:centi(?:torr))")][EnumMember] CentiTorr,
        [Units(1E4, "(?:deci(?:bar))")][EnumMember] DeciBar,
        [Units(1E-1, "(?:deci(?:pasc(?:al)?))")][EnumMember] DeciPascal,
        [Units(689.5, "(?:deci(?:psi))")][EnumMember] DeciPsi,
        [Units(13.3322, "(?:deci(?:torr))")][EnumMember] DeciTorr,
        [Units(1E14, "(?:giga(?:bar))")][EnumMember] GigaBar,
        [Units(1E9, "(?:giga(?:pasc(?:al)?))")][EnumMember] GigaPascal,
        [Units(6.895E12, "(?:giga(?:psi))")][EnumMember] GigaPsi,
        [Units(1.33322E11, "(?:giga(?:torr))")][EnumMember] GigaTorr,
        [Units(1E8, "(?:kilo(?:bar)|k(?:bar))")][EnumMember] KiloBar,
        [Units(1E3, "(?:kilo(?:pasc(?:al)?)|k(?:pasc(?:al)?))")][EnumMember] KiloPascal,
        [Units(6.895E6, "(?:kilo(?:psi)|k(?:psi))")][EnumMember] KiloPsi,
        /// <summary>
        /// 133322 is 1000 × 133.322, the Torr factor; each prefixed row scales its base unit the
        /// same way.
        /// </summary>
        [Units(133322, "(?:kilo(?:torr)|k(?:torr))")][EnumMember] KiloTorr,
        [Units(1E11, "(?:mega(?:bar))")][EnumMember] MegaBar,
        [Units(1E6, "(?:mega(?:pasc(?:al)?))")][EnumMember] MegaPascal,
        [Units(6.895E9, "(?:mega(?:psi))")][EnumMember] MegaPsi,
        [Units(1.33322E8, "(?:mega(?:torr))")][EnumMember] MegaTorr,
        [Units(0.1, "(?:micro(?:bar))")][EnumMember] MicroBar,
        [Units(1E-6, "(?:micro(?:pasc(?:al)?))")][EnumMember] MicroPascal,
        [Units(0.006895, "(?:micro(?:psi))")][EnumMember] MicroPsi,
        [Units(0.000133322, "(?:micro(?:torr))")][EnumMember] MicroTorr,
        [Units(100.0, "(?:milli(?:bar))")][EnumMember] MilliBar,
        [Units(0.001, "(?:milli(?:pasc(?:al)?))")][EnumMember] MilliPascal,
        [Units(6.895, "(?:milli(?:psi))")][EnumMember] MilliPsi,
        [Units(0.133322, "(?:milli(?:torr))")][EnumMember] MilliTorr,
        [Units(0.0001, "(?:nano(?:bar))")][EnumMember] NanoBar,
        [Units(1E-9, "(?:nano(?:pasc(?:al)?))")][EnumMember] NanoPascal,
        [Units(6.895E-6, "(?:nano(?:psi))")][EnumMember] NanoPsi,
        [Units(1.33322E-7, "(?:nano(?:torr))")][EnumMember] NanoTorr,
        [Units(1.0, "(?:pasc(?:al)?)")][EnumMember] Pascal,
        [Units(6895.0, "(?:psi)")][EnumMember] Psi,
        [Units(133.322, "(?:torr)")][EnumMember] Torr,
    }

    public enum TemperatureChangeType {
        AtConstantPressure,
        AtConstantVolume,
        IsentropicCompression,
        ShockCompression,
    }
}
