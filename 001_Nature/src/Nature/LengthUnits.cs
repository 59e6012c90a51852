/*
 * Lists length units for data-contract serialization. Each unit has a name pattern and a factor
 * relative to Meter, whose factor is 1.
 */
using System.Runtime.Serialization;

namespace Nature
{
    [DataContract]
    public enum LengthUnits 
    {
        [Units(1e-10, @"(?:angstrom)")]
        [EnumMember]
        Angstrom, 

        [Units(1 / 100.0, @"(?:centi(?:meter|m))")]
        [EnumMember]
        CentiMeter, 

        [Units(1 / 10.0, @"(?:deci(?:meter|m))")]
        [EnumMember]
        DeciMeter, 

        [Units(1e9, @"(?:giga(?:meter|m))")]
        [EnumMember]
        GigaMeter, 

        /// <summary>
        /// The alternation takes a spelled or short prefix, so kilometer, km and kmeter all match.
        /// With factor 1e3, 2 km equals 2000 on the Meter scale.
        /// </summary>
        [Units(1e3, @"(?:kilo(?:meter|m)|k(?:meter|m))")]
        [EnumMember]
        KiloMeter, 

        [Units(1e6, @"(?:mega(?:meter|m))")]
        [EnumMember]
        MegaMeter, 

        [Units(1, @"(?:meter|m)")]
        [EnumMember]
        Meter, 

        [Units(1e-6, @"(?:micro(?:meter|m))")]
        [EnumMember]
        MicroMeter, 

        [Units(1e-3, @"(?:milli(?:meter|m))")]
        [EnumMember]
        MilliMeter, 

        [Units(1e-9, @"(?:nano(?:meter|m))")]
        [EnumMember]
        NanoMeter
    }
}
