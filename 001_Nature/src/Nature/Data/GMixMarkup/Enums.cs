/*
 * Choice lists for gas-mixture markup: how fractions are given, pressure and temperature units,
 * and which known quantity an item sets.
 */
namespace Nature.Data.GMixMarkup {
    public enum FractionType {
        X100,
        Y100,
        X,
        Y,
    }

    /// <summary>
    /// Same names in the same order as Nature.PressureUnits, so the implicit values match one for
    /// one; keep both lists in step.
    /// </summary>
    public enum GMixPUnits {
        Atmosphere,
        Bar,
        CentiBar,
        CentiPascal,
        CentiPsi,
        CentiTorr,
        DeciBar,
        DeciPascal,
        DeciPsi,
        DeciTorr,
        GigaBar,
        GigaPascal,
        GigaPsi,
        GigaTorr,
        KiloBar,
        KiloPascal,
        KiloPsi,
        KiloTorr,
        MegaBar,
        MegaPascal,
        MegaPsi,
        MegaTorr,
        MicroBar,
        MicroPascal,
        MicroPsi,
        MicroTorr,
        MilliBar,
        MilliPascal,
        MilliPsi,
        MilliTorr,
        NanoBar,
        NanoPascal,
        NanoPsi,
        NanoTorr,
        Pascal,
        Psi,
        Torr,
    }

    /// <summary>
    /// Implicit values 0 to 3 here equal the explicit values given in Nature.TemperatureUnits.
    /// </summary>
    public enum GMixTUnits {
        Celsius,
        Fahrenheit,
        Kelvin,
        Rankine,
    }

    public enum KnownItemType {
        Temperature,
        Pressure,
        BaseTemperature,
        BasePressure,
        CompressionRatio,
        MachNumber,
        EquivalenceRatio,
        MixtureFraction,
    }
}
