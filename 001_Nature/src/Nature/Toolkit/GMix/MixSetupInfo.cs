/*
 * Optional default temperature and pressure for mixture setup; either may stay null. Both are
 * nullable value types, so the memberwise Clone yields a fully independent copy.
 */
using System;

namespace Nature.Toolkit.GMix
{
    [Serializable]
    public class MixSetupInfo: ICloneable
    {
        public MixSetupInfo()
        {

        }

        public Temperature? DefaultTemperature { get; set; }
        public Pressure? DefaultPressure { get; set; }

        public MixSetupInfo Clone()
        {
            return (MixSetupInfo)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
