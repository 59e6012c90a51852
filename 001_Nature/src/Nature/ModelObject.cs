/*
 * Base for thematic models. A model supplies identifiers, molar masses, the species-element matrix
 * and property calculators through the abstract Get methods. Initialize copies the identifiers,
 * masses and matrix into read-only properties, builds case-insensitive name-to-index maps and the
 * transposed element-species matrix, and creates a pool of species-length arrays. Calculators and
 * derived matrices are built on first access and cached, several of them under a lock on the
 * instance. Mixture factories and mole-fraction helpers rely on Initialize having run first,
 * because they read the counts, maps and pool it sets.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Nature.Numerics;
using Nature.Toolkit;
namespace Nature
{
    /// <summary>
    /// Provides the support mechanizmus to all thematic models (AH2004, etc.)
    /// </summary>
    [DebuggerDisplay("Nel={Nel}, Nsp={Nsp}, Nre={Nre}")]
    public abstract class ModelObject
    {

        #region Models supports    
        /// <summary>
        /// Maps each species ID to its position, ignoring case. It is filled in Initialize and read
        /// by GetSpeciesIndex and AdaptMixtureDefinition.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<String, int> m_speciesIndexs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<String, int> m_elementIndexs;
        /// <summary>
        /// Null until the property is first read; TabulateIdealGasThermodynamicPotentials can
        /// replace it with a tabulated provider.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IIdealGasSpeciesThermoPotentials m_idealGasSpeciesThermoPotentials;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IIdealGasSpeciesMolecularTransportProperties m_idealGasSpeciesMolecularTransportProperties;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IIdealGasMixtureMolecularTransportProperties m_idealGasMixtureMolecularTransportProperties;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IChemicalEquilibriumCalculator m_idealGasChemicalEquilibriumCalculator;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IChemicalKinetics m_idealGasChemicalKinetics;

        /// <summary>
        /// These caches stay null until the WilkeGroup1, WilkeGroup2 and ElspNormalizedMatrix
        /// getters first fill them.
        /// </summary>
        double[][] m_wilkeGroup1; //WilkeGroup1
        double[][] m_wilkeGroup2; //WilkeGroup2
        double[][] m_elspNormalized; // ElspNormalized

        /// <summary>
        /// Pool of double[Nsp] scratch arrays, created in Initialize and borrowed by
        /// CalcElementAmountPerMass.
        /// </summary>
        IObjectPool<Double[]> m_speciesArraysPool;
        #endregion

        #region Abstract functions to be implemented by models
        /// <summary>
        /// Initialize calls each of these once. The lengths of the three ID arrays set Nel, Nsp and
        /// Nre, and the mass arrays and matrix are indexed by those counts.
        /// </summary>
        protected abstract String[] GetElementIDs();
        protected abstract String[] GetSpeciesIDs();
        protected abstract String[] GetReactionIDs();
        protected abstract Double[] GetElementMolarMasses();
        protected abstract Double[] GetSpeciesMolarMasses();
        protected abstract Double[][] GetSpelMatrix();
        /// <summary>
        /// These are not called by Initialize; each runs the first time its property getter finds
        /// the cached field null.
        /// </summary>
        protected abstract IIdealGasSpeciesThermoPotentials GetIIdealGasSpeciesThermoPotentials();
        protected abstract IIdealGasSpeciesMolecularTransportProperties GetIdealGasSpeciesMolecularTransportProperties();
        protected abstract IIdealGasMixtureMolecularTransportProperties GetIdealGasMixtureMolecularTransportProperties();
        protected abstract IChemicalEquilibriumCalculator GetIdealGasChemicalEquilibriumCalculator();
        protected abstract IChemicalKinetics GetIdealGasChemicalKinetics();
        #endregion

        #region IMixtureDefinition functions
        /// <summary>
        /// May yield several definitions: CreateIdealGasMixture(String) demands exactly one, while
        /// CreateIdealGasMixtureCollection makes a mixture for each.
        /// </summary>
        public abstract IEnumerable<IMixtureDefinition> ParseMixtureDefinition(String mixtureDefinition);
        #endregion

        #region Functions
        /// <summary>
        /// Swaps the thermo-potential provider for its tabulated form over tmin..tmax in steps of
        /// delta. If the provider is already tabulated, the call returns at once, so a later call
        /// with a different range keeps the first table. Reading the property inside the lock also
        /// creates the default provider if none exists yet.
        /// </summary>
        protected void TabulateIdealGasThermodynamicPotentials(
            Double tmin, Double tmax, Double delta)
        {
            lock (this)
            {
                if (this.IdealGasSpeciesThermoPotentials is IdealGasSpeciesThermoPotentialsTabulated) return;

                m_idealGasSpeciesThermoPotentials =
                     this.IdealGasSpeciesThermoPotentials.Tabulate(tmin, tmax, delta);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        public Int32 Nel { get; private set; }
        /// <summary>
        /// Gets the number of species.
        /// </summary>
        public Int32 Nsp { get; private set; }
        /// <summary>
        /// Gets the number of reactions.
        /// </summary>
        public Int32 Nre { get; private set; }
        /// <summary>
        /// Gets the element names.
        /// </summary>
        public ReadOnlyArray<String> ElementIDs { get; private set; }
        /// <summary>
        /// Gets the species names.
        /// </summary>
        public ReadOnlyArray<String> SpeciesIDs { get; private set; }
        /// <summary>
        /// Gets the reaction names.
        /// </summary>
        public ReadOnlyArray<String> ReactionIDs { get; private set; }
        /// <summary>
        /// Gets the element molar masses (atomic weights).
        /// </summary>
        public ReadOnlyArray<Double> ElementMolarMasses { get; private set; }
        /// <summary>
        /// Gets the species molar masses.
        /// </summary>
        public ReadOnlyArray<Double> SpeciesMolarMasses { get; private set; }
        /// <summary>
        /// Gets the species-element matrix - mass of element element per mass of species.
        /// </summary>
        public ReadOnlyMatrix<Double> SpelMatrix { get; private set; }
        /// <summary>
        /// Transpose of SpelMatrix, with Nel rows and Nsp columns, filled once in Initialize.
        /// </summary>
        public ReadOnlyMatrix<double> ElspMatrix { get; private set; }
        /// <summary>
        /// Gets the normalzied matrix of species - element.
        /// </summary>
        public ReadOnlyMatrix<Double> ElspNormalizedMatrix
        {
            get
            {
                // Row i is filled from column i of SpelMatrix, then passed to Vector.Divide with
                // that row's maximum. Example: a row of [0.5, 0.25, 0] has maximum 0.5 and is
                // divided by 0.5.
                if (m_elspNormalized == null)
                {
                    Double[][] m_spEl = this.SpelMatrix.Data;
                    Double[][] normalized = Nature.Numerics.Utilities.CreateMatrix<double>(this.Nel, this.Nsp);
                    for (Int32 i = 0; i < this.Nel; i++)
                    {
                        Double[] m_Elsp_i = normalized[i];
                        for (Int32 k = 0; k < this.Nsp; k++) m_Elsp_i[k] = m_spEl[k][i];
                        Nature.Numerics.Vector vector = new Nature.Numerics.Vector(m_Elsp_i);
                        vector.Divide(vector.Max());
                    }
                    m_elspNormalized = normalized;
                }

                return m_elspNormalized;
            }
        }
        /// <summary>
        /// Gets the ideal gas species thermodynamic potentials. Model provides default object.
        /// </summary>
        public IIdealGasSpeciesThermoPotentials IdealGasSpeciesThermoPotentials
        {
            get
            {
                // Unlike the transport and equilibrium getters, this lazy creation takes no lock.
                return m_idealGasSpeciesThermoPotentials ??
                (m_idealGasSpeciesThermoPotentials = this.GetIIdealGasSpeciesThermoPotentials());
            }
        }
        /// <summary>
        /// Gets the ideal gas species molecular transport properties. 
        /// </summary>
        public IIdealGasSpeciesMolecularTransportProperties IdealGasSpeciesMolecularTransportProperties
        {
            get
            {
                // The outer null test avoids locking once the field is set. Inside the lock, the
                // ?? checks again so that concurrent first callers create only one instance.
                if (m_idealGasSpeciesMolecularTransportProperties == null)
                {
                    lock (this)
                    {
                        return m_idealGasSpeciesMolecularTransportProperties ??
                         (m_idealGasSpeciesMolecularTransportProperties = this.GetIdealGasSpeciesMolecularTransportProperties());
                    }
                }
                else return m_idealGasSpeciesMolecularTransportProperties;
            }
        }
        /// <summary>
        /// Gets the ideal gas mixture molecular transport properties. 
        /// </summary>
        public IIdealGasMixtureMolecularTransportProperties IdealGasMixtureMolecularTransportProperties
        {
            get
            {
                if (m_idealGasMixtureMolecularTransportProperties == null)
                {
                    lock (this)
                    {
                        return m_idealGasMixtureMolecularTransportProperties ??
                            (m_idealGasMixtureMolecularTransportProperties = this.GetIdealGasMixtureMolecularTransportProperties());
                    }
                }
                else return m_idealGasMixtureMolecularTransportProperties;
            }
        }
        /// <summary>
        /// Gets the ideal gas chemical equilibrium calculator. 
        /// </summary>
        public IChemicalEquilibriumCalculator IdealGasChemicalEquilibriumCalculator
        {
            get
            {
                if (m_idealGasChemicalEquilibriumCalculator == null)
                {
                    lock (this)
                    {
                        return m_idealGasChemicalEquilibriumCalculator ??
                            (m_idealGasChemicalEquilibriumCalculator = this.GetIdealGasChemicalEquilibriumCalculator());
                    }
                }
                else return m_idealGasChemicalEquilibriumCalculator;
            }
        }
        /// <summary>
        /// Gets the ideal gas chemical kinetics. 
        /// </summary>
        public IChemicalKinetics IdealGasChemicalKinetics
        {
            get
            {
                // Created lazily without a lock, like the thermo-potentials getter.
                return m_idealGasChemicalKinetics ??
                    (m_idealGasChemicalKinetics = this.GetIdealGasChemicalKinetics());
            }
        }

        /// <summary>
        /// Entry [i][j] is (M_j / M_i)^0.25, so the diagonal is 1. Example: M_i = 4 and M_j = 64
        /// give 16^0.25 = 2.
        /// </summary>
        public ReadOnlyMatrix<Double> WilkeGroup1
        {
            get
            {
                if (m_wilkeGroup1 == null)
                {
                    lock (this)
                    {
                        // A thread that waited on the lock finds the matrix already built and
                        // returns it instead of rebuilding.
                        if (m_wilkeGroup1 != null) return m_wilkeGroup1;
                        Double[] m_sms = this.SpeciesMolarMasses.Data;
                        Double[][] group = new Double[this.Nsp][];
                        for (Int32 i = 0; i < this.Nsp; i++)
                        {
                            group[i] = new double[this.Nsp];
                            for (Int32 j = 0; j < this.Nsp; j++)
                                group[i][j] = Math.Pow(m_sms[j] / m_sms[i], 0.25);
                        }
                        // The field is assigned only after every row is filled.
                        m_wilkeGroup1 = group;
                    }
                }
                return m_wilkeGroup1;
            }
        }
        /// <summary>
        /// Entry [j][k] is sqrt(8·(1 + M_j / M_k)), so the diagonal is sqrt(16) = 4. Example: M_j =
        /// 4 and M_k = 2 give sqrt(24) ≈ 4.90. This getter uses the same lock and re-check pattern
        /// as WilkeGroup1.
        /// </summary>
        public ReadOnlyMatrix<Double> WilkeGroup2
        {
            get
            {
                if (m_wilkeGroup2 == null)
                {
                    lock (this)
                    {
                        if (m_wilkeGroup2 != null) return m_wilkeGroup2;
                        Double[] m_sms = this.SpeciesMolarMasses.Data;
                        Double[][] group = new Double[this.Nsp][];
                        for (Int32 j = 0; j < this.Nsp; j++)
                        {
                            group[j] = new double[this.Nsp];
                            for (Int32 k = 0; k < this.Nsp; k++)
                                group[j][k] = Math.Sqrt(8 * (1 + m_sms[j] / m_sms[k]));
                        }
                        m_wilkeGroup2 = group;
                    }
                }
                return m_wilkeGroup2;
            }
        }
        /// <summary>
        /// Null until Initialize has run.
        /// </summary>
        internal IObjectPool<Double[]> SpeciesArraysPool { get { return m_speciesArraysPool; } }
        #endregion

        /// <summary>
        /// Performs initialization of this model.
        /// </summary>
        protected void Initialize()
        {
            // The ID and mass arrays are loaded first because the index maps, counts and transpose
            // below all read them.
            this.ElementIDs = this.GetElementIDs();
            this.ElementMolarMasses = this.GetElementMolarMasses();
            this.SpeciesIDs = this.GetSpeciesIDs();
            this.SpeciesMolarMasses = this.GetSpeciesMolarMasses();
            this.SpelMatrix = new ReadOnlyMatrix<Double>(this.GetSpelMatrix());
            this.ReactionIDs = this.GetReactionIDs();

            // Each ID maps to its position in the array. With the case-insensitive comparer, two
            // IDs that differ only by case count as duplicate keys, and ToDictionary throws on
            // them.
            m_elementIndexs = this.ElementIDs.ToDictionary(
                i => i,
                i => this.ElementIDs.IndexOf(i), StringComparer.InvariantCultureIgnoreCase);
            m_speciesIndexs = this.SpeciesIDs.ToDictionary(
                i => i,
                i => this.SpeciesIDs.IndexOf(i), StringComparer.InvariantCultureIgnoreCase);

            // The counts come from the ID array lengths.
            this.Nel = this.ElementIDs.Length;
            this.Nsp = this.SpeciesIDs.Length;
            this.Nre = this.ReactionIDs.Length;

            // SpelMatrix is indexed [species][element]; this loop writes spElT[i][k] =
            // SpelMatrix[k][i] to give the element-major form.
            Double[][] spElT = new Double[this.Nel][];
            for (Int32 i = 0; i < this.Nel; i++)
            {
                Double[] spEl_i = spElT[i] = new Double[this.Nsp];
                for (Int32 k = 0; k < this.Nsp; k++)
                    spEl_i[k] = this.SpelMatrix[k][i];
            }
            this.ElspMatrix = spElT;

            // The factory reads Nsp when each array is made, so pooled arrays match the species
            // count set above.
            m_speciesArraysPool = ObjectPool<double[]>.CreateObjectPool(() => new double[this.Nsp]);
        }

        /// <summary>
        /// Creates ideal gas mixture from the single mixture definition.
        /// </summary>
        /// <param name="mixtureDefinition"></param>
        public IdealGasMixture CreateIdealGasMixture(String mixtureDefinition)
        {
            // Single throws if the text parses into zero definitions or into more than one.
            IMixtureDefinition mixtDef = this.ParseMixtureDefinition(mixtureDefinition).Single();
            return new IdealGasMixture(this, mixtDef);
        }

        /// <summary>
        /// Creates ideal gas mixture with initializtion
        /// Temperature=298.15 K and Pressue=1 atm
        /// </summary>
        public IdealGasMixture CreateIdealGasMixture()
        {
            // The default mixture covers all SpeciesIDs at 298.15 K and 1 atm.
            var mf = new UnimixMixtureDefinition(this.SpeciesIDs,
                    new Temperature(298.15), new Pressure(1.0, PressureUnits.Atmosphere));
            return new IdealGasMixture(this, mf);
        }
        /// <summary>
        /// Creates ideal gas mixture.
        /// </summary>
        /// <param name="mixtureDefinition"></param>
        public IdealGasMixture CreateIdealGasMixture(IMixtureDefinition mixtureDefinition)
        {
            // Builds the default mixture first, then applies the given definition through Update
            // instead of constructing the mixture from it directly.
            IdealGasMixture mixture = this.CreateIdealGasMixture();
            mixture.Update(mixtureDefinition);
            return mixture;
        }
        public IEnumerable<IdealGasMixture> CreateIdealGasMixtureCollection(String mixtureDefinition)
        {
            // Parsing and mixture creation are deferred until enumeration, and a new
            // IdealGasMixture is made for each definition on every pass.
            foreach (var mf in this.ParseMixtureDefinition(mixtureDefinition))
                yield return new IdealGasMixture(this, mf);
        }

        public String AdaptMixtureDefinition(String mixtureDefinition)
        {
            // After trimming, text that exactly matches a species ID (ignoring case) becomes
            // "*main{ID = 1}", so "h2" becomes "*main{h2 = 1}" when H2 is a species. Text without
            // braces is wrapped in a *main block. Text with braces is returned trimmed but
            // otherwise unchanged.
            mixtureDefinition = mixtureDefinition.Trim();
            if (m_speciesIndexs.ContainsKey(mixtureDefinition))
                mixtureDefinition = String.Format("*main{{{0} = 1}}", mixtureDefinition);
            else if (!Regex.IsMatch(mixtureDefinition, "[{}]"))
                mixtureDefinition = String.Format(
                    "*main{{\r\n                    {0}\r\n                }}", mixtureDefinition);
            return mixtureDefinition;
        }
        /// <summary>
        /// Gets the species index.
        /// </summary>
        /// <param name="speciesID">The species identifier.</param>
        public Int32 GetSpeciesIndex(String speciesID, int defaultIndex = -1)
        {
            Int32 bi = 0;
            // The lookup ignores case. An unknown ID returns defaultIndex, which is -1 unless the
            // caller passes another value.
            return m_speciesIndexs.TryGetValue(speciesID, out bi) ? bi : defaultIndex;
        }
        /// <summary>
        /// Gets the element index.
        /// </summary>
        /// <param name="elementID">The element identifier.</param>
        public Int32 GetElementIndex(String elementID, int defaultIndex = -1)
        {
            Int32 bi = 0;
            // This works the same way as GetSpeciesIndex, but over the element map.
            return m_elementIndexs.TryGetValue(elementID, out bi) ? bi : defaultIndex;
        }
        /// <summary>
        /// Calculates the mixture molar mass.
        /// </summary>
        /// <param name="x">The species mole fractions x.</param>
        public Double CalcMixtureMolarMassFromX(ReadOnlyArray<Double> x)
        {
            ReadOnlyArray<Double> m_sms = this.SpeciesMolarMasses;
            // Sums x_k·M_k without normalizing x. Example: x = [0.5, 0.5] and M = [2, 32] give 17.
            Double mu = 0.0;
            for (Int32 k = 0; k < this.Nsp; k++)
                mu += x[k] * m_sms[k];
            return mu;
        }
        /// <summary>
        /// Calculates the mixture molar mass divided by the sum of the mole fractions.
        /// </summary>
        /// <param name="x">The species mole fractions x.</param>
        public Double CalcNormalizedMixtureMolarMassFromX(ReadOnlyArray<Double> x)
        {
            ReadOnlyArray<Double> m_sms = this.SpeciesMolarMasses;
            // Divides the same sum by Σx_k. Example: x = [1, 1] and M = [2, 32] give 34 / 2 = 17.
            // An all-zero x gives 0/0, which is NaN.
            Double mu = 0.0, sum = 0.0;
            for (Int32 k = 0; k < this.Nsp; k++)
                mu += x[k] * m_sms[k];
            for (Int32 k = 0; k < this.Nsp; k++)
                sum += x[k];
            return mu / sum;
        }

        public void CalcElementAmountPerMass(Double[] n, ReadOnlyArray<Double> x)
        {
            ReadOnlyMatrix<Double> m_spEl = this.SpelMatrix;
            Double sum = 0.0;
            // Takes the reciprocal of the unnormalized mixture molar mass, so yk[k] = x_k /
            // Σx_j·M_j.
            Double m_id_mu = 1 / this.CalcMixtureMolarMassFromX(x);
            // The scratch array is borrowed from the pool and released when the using block ends,
            // so it must not be kept after that point.
            using (var p_yk = m_speciesArraysPool.Acquire())
            {
                Double[] yk = p_yk.Unwrap();
                for (Int32 k = 0; k < this.Nsp; k++) yk[k] = x[k] * m_id_mu;

                for (Int32 i = 0; i < this.Nel; i++)
                {
                    // n[i] is reset because the caller's array may still hold earlier values. n
                    // needs at least Nel entries, and each n[i] is the sum over species of
                    // yk[k]·SpelMatrix[k][i].
                    n[i] = 0;
                    for (Int32 k = 0; k < this.Nsp; k++)
                        n[i] += yk[k] * m_spEl[k][i];
                    sum += n[i];
                }
            }
        }
    }
}
