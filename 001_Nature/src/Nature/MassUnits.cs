/*
 * Lists mass units for data-contract serialization. The factors are relative to KiloGram, whose
 * factor is 1. Gram-based members are therefore one thousandth of their prefix, and tonne-based
 * members are one thousand times it.
 */
using System.Runtime.Serialization;

namespace Nature
{
    [DataContract]
    public enum MassUnits
    {
        /// <summary>
        /// CentiGram is 1e-2 of a gram, and a gram is 1e-3, giving 1e-5.
        /// </summary>
        [Units(1e-5, @"(?:centi(?:gram))")]
        [EnumMember]
        CentiGram,

        [Units(10, @"(?:centi(?:ton(?:ne?)?))")]
        [EnumMember]
        CentiTonne,

        [Units(1e-4, @"(?:deci(?:gram))")]
        [EnumMember]
        DeciGram,
        
        [Units(100, @"(?:deci(?:ton(?:ne?)?))")]
        [EnumMember]
        DeciTonne,
        
        [Units(1e6, @"(?:giga(?:gram))")]
        [EnumMember]
        GigaGram,
        
        [Units(1e12, @"(?:giga(?:ton(?:ne?)?))")]
        [EnumMember]
        GigaTonne,

        [Units(1e-3, @"(?:gram)")]
        [EnumMember]
        Gram,

        [Units(1, @"(?:kilo(?:gram)|k(?:gram))")]
        [EnumMember]
        KiloGram,

        /// <summary>
        /// ton(?:ne?)? matches ton, tonn and tonne. With the k prefix, kton, ktonne and kilotonne
        /// all map to 1e6.
        /// </summary>
        [Units(1e6, @"(?:kilo(?:ton(?:ne?)?)|k(?:ton(?:ne?)?))")]
        [EnumMember]
        KiloTonne,

        [Units(1e3, @"(?:mega(?:gram))")]
        [EnumMember]
        MegaGram,

        [Units(1e9, @"(?:mega(?:ton(?:ne?)?))")]
        [EnumMember]
        MegaTonne,

        [Units(1e-9, @"(?:micro(?:gram))")]
        [EnumMember]
        MicroGram,
        
        [Units(1e-3, @"(?:micro(?:ton(?:ne?)?))")]
        [EnumMember]
        MicroTonne,

        [Units(1e-6, @"(?:milli(?:gram))")]
        [EnumMember]
        MilliGram,
        
        /// <summary>
        /// MilliTonne works out to 1000 × 1e-3 = 1, the same factor as KiloGram.
        /// </summary>
        [Units(1, @"(?:milli(?:ton(?:ne?)?))")]
        [EnumMember]
        MilliTonne,

        [Units(1e-12, @"(?:nano(?:gram))")]
        [EnumMember]
        NanoGram,

        [Units(1e-6, @"(?:nano(?:ton(?:ne?)?))")]
        [EnumMember]
        NanoTonne,

        [EnumMember]
        [Units(1000, @"(?:ton(?:ne?)?)")]       // The synonym of Metric ton(ne).
        Tonne
    }
}
