/*
 * Gathers, for an ordered list of species ids, the per-species data an IDataSet exposes from a
 * heap of entities. It looks up each ChemicalSpecies and records molar masses, distinct element
 * ids, a Spel matrix of atom counts with one row per species and one column per element, and each
 * species' Thermo7. The Calc methods fill caller-supplied arrays in SpeciesIds order at one
 * temperature.
 */
using Nature.Data;
using Nature.Toolkit.GMix;
using Nature.Toolkit.GMix.Generic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Nature.Toolkit.GMix
{
    public class ThermoDataSet : IDataSet
    {
        private Thermo7[] m_thermo7;

        public ThermoDataSet(IEnumerable entitiesHeap, IEnumerable<string> speciesIDs)
        {
            this.SpeciesIds = (ReadOnlyArray<string>)speciesIDs.ToArray();
            this.Nsp = SpeciesIds.Length;

            // The heap is scanned once per id. Single throws when an id is missing or matches more
            // than one species. Repeated ids in speciesIDs give repeated rows.
            var speciesList = this.SpeciesIds
                 .Select(id => new { id, sp = entitiesHeap.OfType<ChemicalSpecies>().Where(i => i.SpeciesID == id).Single() })
                 .Select(a => a.sp)
                 .ToList();

            this.SpeciesMasses = (ReadOnlyArray<double>)speciesList
                .Select(i => i.SpeciesMolarMass)
                .ToArray();

            // Element ids keep their order of first appearance, following the species order.
            this.ElementIds = (ReadOnlyArray<string>)speciesList
                .SelectMany(
                    sp => sp.AtomsPerMoleculeAmounts,
                    (sp, apm) => apm.ElementID)
                .Distinct()
                .ToArray();
            
            this.m_thermo7 = new Thermo7[Nsp];

            double[][] _Spel = new double[Nsp][];
            for (int isp = 0; isp < Nsp; isp++)
            {
                var species = speciesList[isp];
                m_thermo7[isp] = species.Thermo7;
                _Spel[isp] = new double[ElementIds.Length];
                for (int iel = 0; iel < ElementIds.Length; iel++)
                {
                    // Sums entries for the same element and gives 0 for an element the species
                    // lacks. Example: entries A 2 and B 1 with ElementIds [A, B, C] give the row
                    // [2, 1, 0].
                    _Spel[isp][iel] = species.AtomsPerMoleculeAmounts
                        .Where(apm => apm.ElementID == this.ElementIds[iel])
                        .Sum(apm => apm.AtomsPerMolecule);
                }
            }
            Spel = (ReadOnlyMatrix<double>)_Spel;
        }

        public int Nsp { get; private set; }

        public ReadOnlyArray<string> ElementIds { get; private set; }

        public ReadOnlyArray<string> SpeciesIds { get; private set; }

        public ReadOnlyArray<double> SpeciesMasses { get; private set; }

        public ReadOnlyMatrix<double> Spel { get; private set; }

        /// <summary>
        /// h must have at least Nsp entries; it is not allocated here.
        /// </summary>
        public void CalcEnthalpies(double[] h, double temperature)
        {
            for (int sp = 0; sp < Nsp; sp++)
            {
                h[sp] = m_thermo7[sp].H(temperature);
            }
        }

        public void CalcEntropies(double[] s, double temperature)
        {
            for (int sp = 0; sp < Nsp; sp++)
            {
                s[sp] = m_thermo7[sp].S(temperature);
            }
        }

        public void CalcCpHeatCapacities(double[] cp, double temperature)
        {
            for (int sp = 0; sp < Nsp; sp++)
            {
                cp[sp] = m_thermo7[sp].Cp(temperature);
            }
        }
    }

}
