/*
 * Builds, from a mixture expression and a heap of thermo entities, the indexed state the mixing
 * code works on: lower-cased tables of species, parameter and component names with their
 * positions, per-species C/H/O counts and unit compositions, and an order in which components are
 * resolved. The constructor runs the steps in a fixed order. The data set comes first because the
 * species count and element columns come from it. Species tables, enumerated right-hand sides and
 * components follow, and the execution plan comes last. Fill walks that resolution order, and the
 * property calculators forward to the data set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace Nature.Toolkit.GMix
{
    internal class ExpressionInfo
    {


        private string[] m_speciesIDs;

        private string[] m_componentNames;
        private string[] m_parameterNames;

        private CompositionObject[] m_speciesCompositions;
        private Dictionary<string, int> m_speciesIndexes;

        private Dictionary<string, int> m_componentIndexes;
        private Dictionary<string, int> m_parameterIndexes;

        private IRhsEnumerable[] m_rhsEnumerations;

        private ComponentInfo[] m_components;
        private ComponentInfo[] m_resolutionSequence;

        private CHOFormula[] m_speciesCHOFormulas;


        internal ExpressionInfo(IExpression expression, IEnumerable entitiesHeap, MixSetupInfo setupInfo)
        {


            //
            // Store source contract and setup info and species/parameters orders
            //
            SourceContract = expression;
            // A null setup falls back to a default MixSetupInfo; otherwise the stored value comes
            // from setupInfo.Clone(), not the caller's reference.
            SetupInfo = setupInfo != null ? setupInfo.Clone() : new MixSetupInfo();

            //
            // Create an instance of data set
            //
            var speciesIds = expression.Components.SelectMany(c => c.LhsSet.OfType<ILhsSpecies>(), (IComponent c, ILhsSpecies lhs) => lhs.SpeciesId.ToLower()).Distinct();
            // Only species named by ILhsSpecies entries across all components are requested,
            // lower-cased and de-duplicated, so "CH4" in one component and "ch4" in another ask
            // for one species.
            this.DataSet = new ThermoDataSet(entitiesHeap, speciesIds);



            //
            // Find element indexes
            //           
            var C_ElementsIndex = DataSet.ElementIds.IndexOf(i => i.ToLower() == "c");
            // A negative index means the element is absent; the loop below then counts zero atoms
            // of it.
            var H_ElementsIndex = DataSet.ElementIds.IndexOf(i => i.ToLower() == "h");
            var O_ElementsIndex = DataSet.ElementIds.IndexOf(i => i.ToLower() == "o");




            //
            // Store species indices
            //            
            if (DataSet.Nsp == 0)
                throw new ArgumentException("the expression object does not refers to any chemical species", "expression");

            // Every key table is lower-cased, so the index lookups below only find lower-case
            // names.
            m_speciesIDs = DataSet.SpeciesIds.Select(i => i.ToLower()).ToArray();
            // ToDictionary throws on duplicate keys, so two data-set species that differ only in
            // case fail here. Because keys are distinct, Array.IndexOf returns each id's own
            // position.
            m_speciesIndexes = m_speciesIDs.ToDictionary(i => i, i => Array.IndexOf(m_speciesIDs, i));


            //
            // Initialize species comps                       
            //
            this.m_speciesCompositions = new CompositionObject[m_speciesIDs.Length];
            this.m_speciesCHOFormulas = new CHOFormula[m_speciesIDs.Length];
            for (int i = 0; i < m_speciesCompositions.Length; i++)
            {
                // With no carbon column, nC is 0; a data set with only H and O columns gives
                // CHOFormula(0, nH, nO) for every species.
                var nC = C_ElementsIndex >= 0 ? DataSet.Spel[i][C_ElementsIndex] : 0;
                var nH = H_ElementsIndex >= 0 ? DataSet.Spel[i][H_ElementsIndex] : 0;
                var nO = O_ElementsIndex < 0 ? 0 : DataSet.Spel[i][O_ElementsIndex];

                m_speciesCHOFormulas[i] = new CHOFormula(nC, nH, nO);
            }

            for (int i = 0; i < m_speciesCompositions.Length; i++)
            {
                var comp = new CompositionObject(this, m_speciesIDs[i]);

                // Each pure species gets a unit vector over all species: with three species,
                // species 1 gets X = [0, 1, 0].
                var values = new double[DataSet.Nsp];
                values[i] = 1;
                comp.X = values;

                this.m_speciesCompositions[i] = comp;
            }


            //
            // Load rhs enumerations                       
            //
            this.m_rhsEnumerations = expression.Components
                                        .SelectMany(cmp => cmp.LhsSet, (cmp, lhs) => new { cmp, lhs })
                                        .Select(a => new { a.cmp, a.lhs, rhs = a.cmp[a.lhs] as IRhsEnumerable })
                                        .Where(a => a.rhs != null)
                                        .Select(a => a.rhs)
                                        .ToArray();


            //
            // Store parameters indices
            //
            m_parameterNames = m_rhsEnumerations.Select(i => i.ParameterName.ToLower()).ToArray();
            // Parameter names must be unique ignoring case, or ToDictionary throws; two
            // enumerations with the same parameter name cannot coexist.
            m_parameterIndexes = m_parameterNames.ToDictionary(i => i, i => Array.IndexOf(m_parameterNames, i));



            //
            // Store components and build internal objects
            //
            this.m_componentNames = expression.Components.Select(i => i.ComponentName.ToLower()).ToArray();
            // Component names likewise must be unique ignoring case.
            m_componentIndexes = m_componentNames.ToDictionary(i => i, i => Array.IndexOf(m_componentNames, i));
            this.m_components = expression.Components.Select(i => new ComponentInfo(i, this)).ToArray();

            // FixRelations runs in a second pass, after the whole m_components array is assigned.
            foreach (var i in m_components)
                i.FixRelations();


            //
            // Verify components with same ids that species
            //
            if (m_componentNames.Any(i => m_speciesIDs.Contains(i)))
                throw new ArgumentException("one or more complex component id is identical to the pure species id", "expression");


            //
            // Verify for valid component count
            //
            if (this.m_components.Length == 0)
                throw new ArgumentException("the expression object does not contain any component defined", "expression");



            //
            // Create components resolution list
            //
            {
                // The plan is built after components and their relations exist; Fill uses the
                // order it returns.
                var plan = new MixExecutionPlan(this);
                m_resolutionSequence = plan.GetComponentsResolutionSequence();
            }


            //
            // Init data pools
            //
            this.SpeciesArrayObjectPool = ObjectPool<double[]>.CreateObjectPool(() => new double[this.Nsp]);
            {
                this.ObjectPoolContainer = new ObjectPoolContainer();
                // Solver and compression-vector factories are registered for reuse through the
                // pool container.
                this.ObjectPoolContainer.Register(() => new EnthalpyConservationLawSolver());

                this.ObjectPoolContainer.Register(() => new ShockWaveSoneSolver());
                this.ObjectPoolContainer.Register(() => new IsentropicCompressionSoneSolver());

                this.ObjectPoolContainer.Register(() => ShockCompressionVector.Create());
                this.ObjectPoolContainer.Register(() => IsentropicCompressionVector.Create());
            }
        }




        internal IExpression SourceContract { get; private set; }
        internal MixSetupInfo SetupInfo { get; private set; }
        internal int Nsp { get { return m_speciesIDs.Length; } }
        internal IDataSet DataSet { get; private set; }



        internal ReadOnlyArray<string> SpeciesIDs { get { return m_speciesIDs; } }
        internal ReadOnlyArray<IRhsEnumerable> Parameters { get { return m_rhsEnumerations; } }
        /// <summary>
        /// Throws KeyNotFoundException for an unknown id, including one not passed in lower case;
        /// the same holds for the two lookups below.
        /// </summary>
        internal int SpeciesIndex(string speciesID) { return m_speciesIndexes[speciesID]; }
        internal int ComponentIndex(string componentName) { return m_componentIndexes[componentName]; }
        internal int ParameterIndex(string parameterName) { return m_parameterIndexes[parameterName]; }


        internal ReadOnlyArray<string> ParameterNames { get { return m_parameterNames; } }
        internal ReadOnlyArray<string> ComponentNames { get { return m_componentNames; } }
        internal ReadOnlyArray<ComponentInfo> Components { get { return m_components; } }

        internal ReadOnlyArray<CHOFormula> SpeciesCHOFormulas { get { return m_speciesCHOFormulas; } }

        internal ReadOnlyArray<CompositionObject> SpeciesCompositions { get { return m_speciesCompositions; } }


        internal ObjectPoolContainer ObjectPoolContainer { get; private set; }
        internal IObjectPool<Double[]> SpeciesArrayObjectPool { get; private set; }



        /// <summary>
        /// Components fill the projection in resolution order, so each one runs after those the
        /// plan put before it.
        /// </summary>
        internal void Fill(MixProjection projection)
        {
            foreach (var cmp in m_resolutionSequence)
                cmp.Fill(projection);
        }


        /// <summary>
        /// Thin pass-through to the data set at the given temperature; entropies and Cp work the
        /// same way.
        /// </summary>
        internal void CalcEnthalpies(Double[] h, Double temperature)
        {
            DataSet.CalcEnthalpies(h, temperature);
        }
        internal void CalcEntropies(Double[] s, Double temperature)
        {
            DataSet.CalcEntropies(s, temperature);
        }
        internal void CalcCpHeatCapacities(Double[] cp, Double temperature)
        {
            DataSet.CalcCpHeatCapacities(cp, temperature);
        }
    }
}
