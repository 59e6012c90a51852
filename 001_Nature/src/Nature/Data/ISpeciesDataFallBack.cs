/*
 * Pairs a CanConstruct check with a Construct method that builds a T for a species from read-only
 * entity objects.
 */
using System;
using System.Collections.ObjectModel;

namespace Nature.Data{
    public interface ISpeciesDataFallBack<T> {
        bool CanConstruct(string speciesID, ReadOnlyCollection<Object> entities);
        T Construct(string speciesID, ReadOnlyCollection<Object> entities);
    }
}
