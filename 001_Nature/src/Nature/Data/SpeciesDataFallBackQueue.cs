/*
 * Chooses how species data of type T is built: a queue of fallback strategies is searched in
 * order, and the first strategy that accepts a species constructs its object. One strategy here
 * accepts every species and returns fixed gas kinetic parameters.
 */
namespace Nature.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Provides mechanism by which a sequence of Fallback mechanisms can be invoked for
    /// the construction of an object for a specified species.</summary>
    /// <typeparam name="T">Defines the type of species data object.</typeparam>
    public
    class SpeciesDataFallBackQueue<T> : Queue<ISpeciesDataFallBack<T>>
    {        
        /// <summary>
        /// Queue enumeration starts at the first enqueued item, so earlier fallbacks take
        /// precedence. Nothing is dequeued, so one queue serves any number of species. An empty
        /// queue, or one where no fallback accepts, throws an Exception naming T and the species.
        /// </summary>
        public
        T
        Construct(string                                speciesID   , 
                  ReadOnlyCollection<Object>            entities    )
        {
            ISpeciesDataFallBack<T>     fallback     = this.FirstOrDefault(i => i.CanConstruct(speciesID, entities));

            if (fallback == null)
            {
                throw new Exception(String.Format("Could not find an appropriate fallback mechanism to construct the {0} object for the '{1}' chemical species", typeof(T).FullName, speciesID));
            }

            T                           cObj         = fallback.Construct(speciesID, entities);

            return cObj;
        }
    }

    public
    class AssignNitrogenGasKinParametersDataFallBack : ISpeciesDataFallBack<GasKinParameters>
    {
        /// <summary>
        /// Accepts every species regardless of entities, so no fallback queued after it is ever
        /// consulted.
        /// </summary>
        public
        Boolean
        CanConstruct(string                                 speciesID   , 
                     ReadOnlyCollection<Object>             entities    )
        {
            return true;
        }

        public
        GasKinParameters
        Construct(string                                speciesID   , 
                  ReadOnlyCollection<Object>            entities    )
        {
            // The same constant values are returned for every species; only SpeciesID varies, and
            // entities are never read.
            GasKinParameters      gkparm      = new GasKinParameters()
                                        {
                                            SpeciesID        = speciesID,
                                            GeometryIndex    = 1,
                                            Epsilon          = 97.53,
                                            Sigma            = 3.621,
                                            Mu               = 0.0,
                                            Alpha            = 1.76,
                                            Zrot             = 4.00
                                        };
            return gkparm;
        }
    }
}
