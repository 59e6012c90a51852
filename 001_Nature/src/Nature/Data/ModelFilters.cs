/*
 * Narrows a mixed collection of model entities (atom-per-molecule links, elements, species and
 * reactions) to those passing optional element and species predicates, then rewires the kept
 * objects' cross-reference arrays in place. The link records drive the result: an element or
 * species stays only if some surviving link names it, and a reaction stays only if all its species
 * stay. Each kept species' Thermo7 and GasKinParameters are appended at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Nature.Data
{
    public class ModelFilters
    {
        public Func<IChemicalElement, bool> ChemicalElementFilter { get; set; }
        public Func<ChemicalSpecies, bool> ChemicalSpeciesFilter { get; set; }
        
        public bool TabulateIdealGasThermodynamicPotentials { get; set; }
        public bool TabulateIdealGasChemicalKineticsProperties { get; set; }
        
        /// <summary>
        /// Returns the input unchanged when both predicates are null; otherwise builds a new list
        /// and mutates the element, species and reaction objects it keeps.
        /// </summary>
        internal IEnumerable ReduceEntitiesSet(IEnumerable entitiesHeap)
        {
            Func<IChemicalElement, bool> includeElement = ChemicalElementFilter;
            Func<ChemicalSpecies, bool> includeSpecies = ChemicalSpeciesFilter;
            
            //do not filter anything if not asked to do so
            if (includeElement == null && includeSpecies == null)
                return entitiesHeap;

            var filteredSet = new List<Object>();
            filteredSet.AddRange(entitiesHeap.Cast<Object>());
            
            var apmsCollection = filteredSet.OfType<AtomsPerMoleculeAmount>();

            if (includeElement != null)
            {
                // Example with only H and O allowed: in CH4 the C link fails this test and the H
                // link fails the next one because its species also holds C, so CH4 loses every
                // link and drops out.
                apmsCollection = apmsCollection.Where(apm => includeElement(apm.Element));
                apmsCollection = apmsCollection.Where(apm => apm.Species.AtomsPerMoleculeAmounts.All(i=>includeElement(i.Element)));
            }
            
            //filter by species
            if (includeSpecies != null)
            {
                //first filter atoms per molecule by filtered species
                apmsCollection = apmsCollection.Where(apm => includeSpecies(apm.Species)).ToList();

                //second filter atoms per molecule by filtered species
                apmsCollection = apmsCollection.Where(apm => apm.Element.AtomsPerMoleculeAmounts.Any(i => includeSpecies(i.Species))).ToList();
            }
            // Fixes the surviving links once, since the list is read repeatedly below and re-added
            // after filteredSet is cleared, which a lazy query over filteredSet would not survive.
            apmsCollection = apmsCollection.ToList();
            
            var filteredElements = apmsCollection.Select(i => i.Element).Distinct().ToList();

            if (includeElement != null)
                filteredElements = filteredElements.Where(i => includeElement(i)).ToList();

            var filteredSpecies = apmsCollection.Select(i => i.Species).Distinct().ToList();

            if (includeSpecies != null)
                filteredSpecies = filteredSpecies.Where(i => includeSpecies(i)).ToList();

            // A reaction is kept only if every species it references was kept.
            var filteredReactions = filteredSet.OfType<ChemicalReaction>().Where(i => i.Species.All(sp => filteredSpecies.Contains(sp))).ToList();

            foreach (ChemicalElement el in filteredElements)
                el.AtomsPerMoleculeAmounts = apmsCollection.Where(apm => apm.Element == el).ToArray();

            foreach(ChemicalSpecies sp in filteredSpecies)
                sp.AtomsPerMoleculeAmounts = apmsCollection.Where(apm => apm.Species == sp).ToArray();

            foreach (ChemicalReaction rxn in filteredReactions.Where(i => i.Enhanced != null))
            {
                rxn.Enhanced = rxn.Enhanced.Where(enh => filteredSpecies.Contains(enh.Species)).ToArray();
                // Built from the species link arrays reset in the loop above, so this must run
                // after it.
                rxn.Elements = rxn.Species.SelectMany(sp => sp.AtomsPerMoleculeAmounts).Select(i => i.Element).Distinct().ToArray();
            }

            foreach (ChemicalSpecies sp in filteredSpecies)
                sp.Reactions = filteredReactions.Where(r => r.Species.Contains(sp)).ToArray();

            // Reads each species' Reactions, so the loop above must run first; Distinct drops
            // reactions reached through several species containing this element.
            foreach (var el in filteredElements)
                el.Reactions = el.AtomsPerMoleculeAmounts.SelectMany(i => i.Species.Reactions).Distinct().ToArray();
            
            filteredSet.Clear();
            filteredSet.AddRange(apmsCollection);
            filteredSet.AddRange(filteredElements);
            filteredSet.AddRange(filteredSpecies);
            filteredSet.AddRange(filteredReactions);

            // Taken from the kept species, so one entry of each kind is added per species.
            var filteredThermo7 = filteredSpecies.Select(sp => sp.Thermo7);
            var filteredGasKinParameters = filteredSpecies.Select(sp => sp.GasKinParameters);

            filteredSet.AddRange(filteredThermo7);
            filteredSet.AddRange(filteredGasKinParameters);

            return filteredSet;
        }
    }
}
