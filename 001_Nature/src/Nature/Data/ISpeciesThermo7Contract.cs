using System;
using System.Collections.Generic;
using SpeciesID = System.String;
namespace Nature.Data
{
    /// <summary>
    /// This interface is used to dump <c>SPECIES</c> section in thermo
    /// file (NASA polynomial the seventh edition).
    /// </summary>
    public interface ISpeciesThermo7Contract
    {
        /// <summary>
        /// Gets the Species identifiers (ID).
        /// </summary>
        SpeciesID SpeciesID { get; }
        /// <summary>
        /// Gets the temperature range which is seperated into high and low part.
        /// </summary>
        IEnumerable<Thermo7Range> RangeCollections { get; }
    }
}
