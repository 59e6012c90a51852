/*
 * Value bag of unit choices: mass- or mole-based composition, an optional composition scale, and
 * temperature and pressure units.
 */
using System;

namespace Nature.Toolkit.GMix
{
    [Serializable]
    public struct UnitsSet
    {
        public bool  IsMassBased { get; set; }
        public double? CompositionScale { get; set; }

        public TemperatureUnits TemperatureUnits { get; set; }
        public PressureUnits PressureUnits { get; set; }


    }
}
