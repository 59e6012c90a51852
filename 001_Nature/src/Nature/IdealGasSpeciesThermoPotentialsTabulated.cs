using Nature.Numerics;
using System;

namespace Nature
{
    /// <summary>
    /// IIdealGasSpeciesThermoPotentialsTabulated is a proxy inteliigent caching implementation of IIdealGasSpeciesThermoPotentials
    /// that tabulates IIdealGasSpeciesThermoPotentials values using limited amount memory. 
    /// It permits to retrieve necessary thermo potential as soon as they are computed for a given temperature, 
    /// otherwise, it builds linear approximation of the potentials.
    /// <remarks>
    /// Note that IdealGasSpeciesThermoPotentialsTabulated does not work properly in
    /// non linear solvers or routines that evaluate thermo potentials for different
    /// species sets. It is waranted to work only in tabulated zero-order and first-order 
    /// evolution problem when a single species set with single constant composition is used. 
    /// In other words, it must be used with IdealGasMixtureState that represents an 
    /// immutable mixture state(not transient,zero-order or first-order). Otherwise it 
    /// may silently produce incorrect values of the potentials.
    /// </remarks>
    /// </summary>
    [Serializable]
    public class IdealGasSpeciesThermoPotentialsTabulated : IIdealGasSpeciesThermoPotentials
    {
        #region Fields
        
        // the species thermo potentials
        readonly IIdealGasSpeciesThermoPotentials m_potentials;
        
        /// <summary>
        /// The tables are not serialized. After deserialization every table is null and is rebuilt
        /// on its next call by the null checks below.
        /// </summary>
        [NonSerialized]
        Tabulated m_nondimCp;
        [NonSerialized]
        Tabulated m_molarCp;
        [NonSerialized]
        Tabulated m_specificCp;
        
        [NonSerialized]
        Tabulated m_nondimCv;
        [NonSerialized]
        Tabulated m_molarCv;
        [NonSerialized]
        Tabulated m_specificCv;
        
        [NonSerialized]
        Tabulated m_nondimS;
        [NonSerialized]
        Tabulated m_molarS;
        [NonSerialized]
        Tabulated m_specificS;
        
        [NonSerialized]
        Tabulated m_nondimH;
        [NonSerialized]
        Tabulated m_molarH;
        [NonSerialized]
        Tabulated m_specificH;
        
        [NonSerialized]
        Tabulated m_nondimU;
        [NonSerialized]
        Tabulated m_molarU;
        [NonSerialized]
        Tabulated m_specificU;
        
        [NonSerialized]
        Tabulated m_nondimG;
        [NonSerialized]
        Tabulated m_molarG;
        [NonSerialized]
        Tabulated m_specificG;
        
        [NonSerialized]
        Tabulated m_nondimF;
        [NonSerialized]
        Tabulated m_molarF;
        [NonSerialized]
        Tabulated m_specificF;
        #endregion Fields
        
        /// <summary>
        ///   Initializes a new instance of the <see cref="IdealGasSpeciesThermoPotentialsTabulated"/> class.
        /// </summary>
        public IdealGasSpeciesThermoPotentialsTabulated(IIdealGasSpeciesThermoPotentials potentials, double tmin, double tmax, double delta)
        {
            // Every table forwards to m_potentials, so it must exist.
            if (potentials == null) throw new ArgumentNullException();
            // Wrapping another tabulated instance is rejected, so tables are always built from
            // direct evaluations and never from an approximation of an approximation.
            if (potentials is IdealGasSpeciesThermoPotentialsTabulated) throw new ArgumentException();

            m_potentials = potentials;
            // Nsp is read once, and every table is sized with it.
            Nsp = potentials.Nsp;
            // Tmin, Tmax and Delta are passed unchanged to every table. They are not checked here.
            Tmin = tmin;
            Tmax = tmax;
            Delta = delta;
        } // IdealGasSpeciesThermoPotentialsTabulated()

        #region CALCULATORS

        #region IIdealGasSpeciesThermoPotentials

        #region  PROPERTIES

        public int Nsp { get; private set; }

        public double Tmin { get; private set; }

        public double Tmax { get; private set; }

        public double Delta { get; private set; }

        #endregion //PROPERTIES

        /// <summary>
        /// Calculates the non-dimensional (reduced) species heat-capacity at constant pressure (Cp/R).
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="cp">The result.</param>
        public void Cp(double temperature, double[] cp)
        {
            // Each potential gets its own table, created only on first request, so memory is spent
            // only on the potentials actually used.
            if (m_nondimCp == null)
            {
                // The table callback receives the output array first and the temperature second.
                // The wrapped interface takes them in the reverse order.
                m_nondimCp = new Tabulated((array, parameter) =>
                   {
                       m_potentials.Cp(parameter, array);
                   }, Nsp, Tmin, Tmax, Delta);
            }

            // The result comes from the table, not straight from m_potentials.
            m_nondimCp.Approximate(cp, temperature);
        } // Cp();

        /// <summary>
        /// Calculates the species molar heat-capacity at constant pressure (cp) [J/kmole-K].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="cp">The result of calculation.</param>
        public void MolarCp(double temperature, double[] cp)
        {
            // Molar Cp has a table separate from reduced Cp. It is never derived from it.
            if (m_molarCp == null)
            {
                m_molarCp = new Tabulated((array, parameter) =>
                {
                    m_potentials.MolarCp(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_molarCp.Approximate(cp, temperature);
        } // MolarCp()

        /// <summary>
        /// Calculates the species specific heat-capacity at constant pressure (cp) [J/kg-K].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="cp">The result of calculation.</param>
        public void SpecificCp(double temperature, double[] cp)
        {
            // Specific Cp is tabulated from its own evaluations, independent of the molar table.
            if (m_specificCp == null)
            {
                m_specificCp = new Tabulated((array, parameter) =>
                {
                    m_potentials.SpecificCp(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_specificCp.Approximate(cp, temperature);
        } // SpecificCp()

        /// <summary>
        /// Calculates the non-dimensional (reduced) species heat-capacity at constant volume(Cv/R).
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="cv">The result.</param>
        public void Cv(double temperature, double[] cv)
        {
            // Reduced Cv has its own table, built from m_potentials.Cv and not from the Cp tables.
            if (m_nondimCv == null)
            {
                m_nondimCv = new Tabulated((array, parameter) =>
                {
                    m_potentials.Cv(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_nondimCv.Approximate(cv, temperature);
        } // Cv();

        /// <summary>
        /// Calculates the species molar heat-capacity at constant volume (cv) [J/kmole-K].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="cv">The result of calculation.</param>
        public void MolarCv(double temperature, double[] cv)
        {
            // Molar Cv is created lazily like the others. Its first call pays for the table
            // construction.
            if (m_molarCv == null)
            {
                m_molarCv = new Tabulated((array, parameter) =>
                {
                    m_potentials.MolarCv(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_molarCv.Approximate(cv, temperature);
        } // MolarCv() 

        /// <summary>
        /// Calculates the species specific heat-capacity at constant volume (cv) [J/kg-K].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="cv">The result of calculation.</param>
        public void SpecificCv(double temperature, double[] cv)
        {
            // Specific Cv gets a separate table. All tables share the same Tmin, Tmax and Delta.
            if (m_specificCv == null)
            {
                m_specificCv = new Tabulated((array, parameter) =>
                {
                    m_potentials.SpecificCv(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_specificCv.Approximate(cv, temperature);
        } // SpecificCv()

        /// <summary>
        /// Calculates the non-dimensional (reduced) species entropy (S0/R).
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="s">The result.</param>
        public void S(double temperature, double[] s)
        {
            // Reduced entropy has its own table, built the first time S is requested.
            if (m_nondimS == null)
            {
                m_nondimS = new Tabulated((array, parameter) =>
                {
                    m_potentials.S(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_nondimS.Approximate(s, temperature);
        } // S()

        /// <summary>
        /// Calculates the species molar entropy  (S) [J/kmole].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="s">The result.</param>
        public void MolarS(double temperature, double[] s)
        {
            // Molar entropy is tabulated separately from the reduced form.
            if (m_molarS == null)
            {
                m_molarS = new Tabulated((array, parameter) =>
                {
                    m_potentials.MolarS(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_molarS.Approximate(s, temperature);
        } // MolarS()

        /// <summary>
        /// Calculates the species specific entropy  (S) [J/kg].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="s">The result.</param>
        public void SpecificS(double temperature, double[] s)
        {
            // Specific entropy has its own table. No value is shared with the other entropy
            // tables.
            if (m_specificS == null)
            {
                m_specificS = new Tabulated((array, parameter) =>
                {
                    m_potentials.SpecificS(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_specificS.Approximate(s, temperature);
        } // SpecificS()

        /// <summary>
        /// Calculates the non-dimensional (reduced) species enthalpy (H0/(kB*T)).
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="h">The result.</param>
        public void H(double temperature, double[] h)
        {
            // Reduced enthalpy has its own table, created on the first H call.
            if (m_nondimH == null)
            {
                m_nondimH = new Tabulated((array, parameter) =>
                {
                    m_potentials.H(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_nondimH.Approximate(h, temperature);
        } // H()

        /// <summary>
        /// Calculates the species molar enthalpy  (H) [J/kmole].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="h">The result.</param>
        public void MolarH(double temperature, double[] h)
        {
            // Molar enthalpy gets its own lazily built table.
            if (m_molarH == null)
            {
                m_molarH = new Tabulated((array, parameter) =>
                {
                    m_potentials.MolarH(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_molarH.Approximate(h, temperature);
        } // MolarH()

        /// <summary>
        /// Calculates the species specific enthalpy  (H) [J/kg].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="h">The result.</param>
        public void SpecificH(double temperature, double[] h)
        {
            // Specific enthalpy is tabulated independently of the molar and reduced forms.
            if (m_specificH == null)
            {
                m_specificH = new Tabulated((array, parameter) =>
                {
                    m_potentials.SpecificH(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_specificH.Approximate(h, temperature);
        } // SpecificH()

        /// <summary>
        /// Calculates the non-dimensional (reduced) species internal-energy (U0/(kB*T)).
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="u">The result.</param>
        public void U(double temperature, double[] u)
        {
            // Reduced internal energy has its own table, built from m_potentials.U.
            if (m_nondimU == null)
            {
                m_nondimU = new Tabulated((array, parameter) =>
                {
                    m_potentials.U(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);   
            }

            m_nondimU.Approximate(u, temperature);
        } // U()

        /// <summary>
        /// Calculates the species molar internal-energy  (U) [J/kmole].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="u">The result.</param>
        public void MolarU(double temperature, double[] u)
        {
            // Molar internal energy is tabulated separately, on first use.
            if (m_molarU == null)
            {
                m_molarU = new Tabulated((array, parameter) =>
                {
                    m_potentials.MolarU(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_molarU.Approximate(u, temperature);
        } // MolarU()

        /// <summary>
        /// Calculates the species specific internal-energy  (U) [J/kg].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="u">The result.</param>
        public void SpecificU(double temperature, double[] u)
        {
            // Specific internal energy has its own table, independent of the others.
            if (m_specificU == null)
            {
                m_specificU = new Tabulated((array, parameter) =>
                {
                    m_potentials.SpecificU(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_specificU.Approximate(u, temperature);
        } // SpecificU()

        /// <summary>
        /// Calculates the non-dimensional (reduced) species Gibbs function (G0/(kB*T)).
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="g">The result.</param>
        public void G(double temperature, double[] g)
        {
            // The reduced Gibbs function has its own table and is not combined from the H and S
            // tables.
            if (m_nondimG == null)
            {
                m_nondimG = new Tabulated((array, parameter) =>
                {
                    m_potentials.G(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_nondimG.Approximate(g, temperature);
        } // G()

        /// <summary>
        /// Calculates the species molar Gibbs function  (G) [J/kmole].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="g">The result.</param>
        public void MolarG(double temperature, double[] g)
        {
            // The molar Gibbs function gets its own lazily created table.
            if (m_molarG == null)
            {
                m_molarG = new Tabulated((array, parameter) =>
                {
                    m_potentials.MolarG(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_molarG.Approximate(g, temperature);
        } // MolarG()

        /// <summary>
        /// Calculates the species specific Gibbs function  (G) [J/kg].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="g">The result.</param>
        public void SpecificG(double temperature, double[] g)
        {
            // The specific Gibbs function is tabulated separately, on first request.
            if (m_specificG == null)
            {
                m_specificG = new Tabulated((array, parameter) =>
                {
                    m_potentials.SpecificG(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_specificG.Approximate(g, temperature);
        } // SpecificG()

        /// <summary>
        /// Calculates the non-dimensional (reduced) species Helmholtz function (F0/(kB*T)).
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="f">The result.</param>
        public void F(double temperature, double[] f)
        {
            // The reduced Helmholtz function has its own table and is not derived from the U and S
            // tables.
            if (m_nondimF == null)
            {
                m_nondimF = new Tabulated((array, parameter) =>
                {
                    m_potentials.F(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_nondimF.Approximate(f, temperature);
        } // F()

        /// <summary>
        /// Calculates the species molar Helmholtz function  (F) [J/kmole].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="f">The result.</param>
        public void MolarF(double temperature, double[] f)
        {
            // The molar Helmholtz function gets its own table, built on first use.
            if (m_molarF == null)
            {
                m_molarF = new Tabulated((array, parameter) =>
                {
                    m_potentials.MolarF(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_molarF.Approximate(f, temperature);
        } // MolarF()

        /// <summary>
        /// Calculates the species specific Helmholtz function  (F) [J/kg].
        /// </summary>
        /// <param name="temperature">The temperature.</param>
        /// <param name="f">The result.</param>
        public void SpecificF(double temperature, double[] f)
        {
            // The specific Helmholtz function is tabulated independently, like every other
            // potential here.
            if (m_specificF == null)
            {
                m_specificF = new Tabulated((array, parameter) =>
                {
                    m_potentials.SpecificF(parameter, array);
                }, Nsp, Tmin, Tmax, Delta);
            }

            m_specificF.Approximate(f, temperature);
        } // SpecificF()
        #endregion //IIdealGasSpeciesThermoPotentials
    
        #endregion //CALCULATORS

    } // class IdealGasSpeciesThermoPotentialsTabulated

} // namespace Nature
