/*
 * Exposes the species identifiers that make up a list, as strings.
 */
using System;
using System.Collections.Generic;

namespace Nature.Data {
    public interface ISpeciesListDefinition {
        IEnumerable<String> SpeciesIDs { get; }
    }
}
