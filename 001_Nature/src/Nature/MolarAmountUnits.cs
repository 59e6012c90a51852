/*
 * Lists amount-of-substance units for data-contract serialization. Each unit has a name pattern
 * and a factor relative to Mole, whose factor is 1.
 */
using System.Runtime.Serialization;

namespace Nature
{
    [DataContract]
    public enum MolarAmountUnits
    {
        [Units(1 / 100.0, @"(?:centi(?:mole?))")]
        [EnumMember]
        CentiMole,

        [Units(1 / 10.0, @"(?:deci(?:mole?))")]
        [EnumMember]
        DeciMole,

        [Units(1e9, @"(?:giga(?:mole?))")]
        [EnumMember]
        GigaMole,

        [Units(1e3, @"(?:kilo(?:mole?)|k(?:mole?))")]
        [EnumMember]
        KiloMole,

        [Units(1e6, @"(?:mega(?:mole?))")]
        [EnumMember]
        MegaMole,

        [Units(1e-6, @"(?:micro(?:mole?))")]
        [EnumMember]
        MicroMole,

        [Units(1e-3, @"(?:milli(?:mole?))")]
        [EnumMember]
        MilliMole,

        /// <summary>
        /// mole? accepts both mol and mole.
        /// </summary>
        [Units(1, @"(?:mole?)")]
        [EnumMember]
        Mole,

        /// <summary>
        /// The only member whose factor is not a power of ten. Its pattern matches molec and
        /// molecule.
        /// </summary>
        [Units(1.6605654723603e-24, @"(?:molec(?:ule)?)")]
        [EnumMember]
        Molecule,
		
		[Units(1e-9, @"(?:nano(?:mole?))")]
        [EnumMember]
        NanoMole
    }
}
