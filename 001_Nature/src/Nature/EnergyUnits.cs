/*
 * Lists energy units for data-contract serialization. Each unit is tagged with a scale factor and
 * a regular expression for its name. The factors are relative to Joule, whose factor is 1.
 */
using System.Runtime.Serialization;

namespace Nature
{
    [DataContract]
    public enum EnergyUnits
    {
        /// <summary>
        /// Calorie-based members scale 4.1868 by their prefix. KiloCalorie is 4.1868e3, so 2 kcal
        /// is 2 × 4.1868e3 = 8373.6 on the Joule scale.
        /// </summary>
        [Units(4.1868, @"(?:cal(?:orie)?)")]
        [EnumMember]
        Calorie,

        [Units(4.1868e-2, @"(?:centi(?:cal(?:orie)?))")]
        [EnumMember]
        CentiCalorie,

        [Units(1 / 100.0, @"(?:centi(?:joule?))")]
        [EnumMember]
        CentiJoule,

        [Units(4.1868e-1, @"(?:deci(?:cal(?:orie)?))")]
        [EnumMember]
        DeciCalorie,

        [Units(1 / 10.0, @"(?:deci(?:joule?))")]
        [EnumMember]
        DeciJoule,

        [Units(1e-7, @"(?:erg)")]
        [EnumMember]
        Erg,

        [Units(1.6021773e-19, @"(?:evolt)")]
        [EnumMember]
        Evolt,

        [Units(4.1868e9, @"(?:giga(?:cal(?:orie)?))")]
        [EnumMember]
        GigaCalorie,

        [Units(1e9, @"(?:giga(?:joule?))")]
        [EnumMember]
        GigaJoule,

        /// <summary>
        /// In the pattern, e? makes the last letter optional, so both joul and joule match.
        /// </summary>
        [Units(1, @"(?:joule?)")]
        [EnumMember]
        Joule,

        /// <summary>
        /// The alternation accepts the spelled prefix or the short k form, so kilocalorie, kcal and
        /// kcalorie all match.
        /// </summary>
        [Units(4.1868e3, @"(?:kilo(?:cal(?:orie)?)|k(?:cal(?:orie)?))")]
        [EnumMember]
        KiloCalorie,

        [Units(1e3, @"(?:kilo(?:joule?)|k(?:joule?))")]
        [EnumMember]
        KiloJoule,

        [Units(4.1868e6, @"(?:mega(?:cal(?:orie)?))")]
        [EnumMember]
        MegaCalorie,

        [Units(1e6, @"(?:mega(?:joule?))")]
        [EnumMember]
        MegaJoule,

        [Units(4.1868e-6, @"(?:micro(?:cal(?:orie)?))")]
        [EnumMember]
        MicroCalorie,

        [Units(1e-6, @"(?:micro(?:joule?))")]
        [EnumMember]
        MicroJoule,

        [Units(4.1868e-3, @"(?:milli(?:cal(?:orie)?))")]
        [EnumMember]
        MilliCalorie,

        [Units(1e-3, @"(?:milli(?:joule?))")]
        [EnumMember]
        MilliJoule,

        [Units(4.1868e-9, @"(?:nano(?:cal(?:orie)?))")]
        [EnumMember]
        NanoCalorie,

        [Units(1e-9, @"(?:nano(?:joule?))")]
        [EnumMember]
        NanoJoule,
    }
}
