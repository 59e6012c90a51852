namespace Nature
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using Nature;

    /// <summary>
    /// The abstract methods return dimensionless per-species values: Cp, Cv and S in units of R,
    /// and H, U, G and F in units of R·T. The Molar* and Specific* methods scale them to SI units.
    /// </summary>
    [Serializable]
    public abstract class IdealGasSpeciesThermoPotentialsBase : IIdealGasSpeciesThermoPotentials
    {
        public ReadOnlyArray<Double> SpeciesMolarMasses
        {
            get { return m_speciesMolarMasses; }
        }

        private readonly Double[] m_speciesMolarMasses;

        #region Units BASED METHODS

        /// <summary>
        /// Each method overwrites the caller's array in place. There is one entry per species, in
        /// the same order as SpeciesMolarMasses.
        /// </summary>
        public abstract void Cp(Double temperature, Double[] cp  );
        public abstract void Cv(Double temperature, Double[] cv  );
        public abstract void S(Double temperature, Double[] s   );
        public abstract void H(Double temperature, Double[] h   );
        public abstract void U(Double temperature, Double[] u   );
        public abstract void G(Double temperature, Double[] g   );
        public abstract void F(Double temperature, Double[] f   );

        protected
        IdealGasSpeciesThermoPotentialsBase(IEnumerable<Double>   speciesMolarMasses)
        {
            // ToArray takes a copy, so Nsp and the molar masses are fixed when the object is
            // constructed.
            m_speciesMolarMasses = speciesMolarMasses.ToArray();
        }

        /// <summary>
        /// Gets the number of chemical species.</summary>
        public
        Int32
        Nsp
        {
            get { return m_speciesMolarMasses.Length; }
        }        

        #endregion

        #region MOLAR BASED METHODS

        /// <summary>
        /// Gets the molar specific heats of chemical species in the mixture at constant pressure [J/(mol.K)].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="cp">Defines the array of specific heat values for each species.</param>
        public virtual
        void
        MolarCp(Double temperature, Double[] cp)
        {
            // The scaling loop runs over the whole array. The array should therefore have exactly
            // Nsp entries, the length the abstract method fills.
            const Double gasConst = Numerics.ThermodynamicsConstants.UniversalGasConstant;

            this.Cp(temperature, cp);
            for (Int32 i = 0; i < cp.Length; ++i)
            {
                // For example, Cp/R = 3.5 with R ≈ 8.314 J/(mol·K) gives about 29.1 J/(mol·K).
                // MolarCv and MolarS scale by R in the same way.
                cp[i] *= gasConst;
            }
        }

        /// <summary>
        /// Gets the molar specific heats of chemical species in the mixture at constant volume [J/(mol.K)].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="cv">Defines the array of specific heat values for each species.</param>
        public virtual
        void
        MolarCv(Double temperature, Double[] cv)
        {
            const Double gasConst = Numerics.ThermodynamicsConstants.UniversalGasConstant;

            this.Cv(temperature, cv);
            for (Int32 i = 0; i < cv.Length; ++i)
            {
                cv[i] *= gasConst;
            }
        }

        /// <summary>
        /// Gets the molar entropy of chemical species in the mixture [J/(mol.K)].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="s">Defines the array of entropy values for each species.</param>
        public virtual
        void
        MolarS(Double temperature, Double[] s)
        {
            const Double gasConst = Numerics.ThermodynamicsConstants.UniversalGasConstant;

            this.S(temperature, s);
            for (Int32 i = 0; i < s.Length; ++i)
            {
                s[i] *= gasConst;
            }
        }

        /// <summary>
        /// Gets the molar enthalpy of chemical species in the mixture [J/mol].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="h">Defines the array of enthalpy values for each species.</param>
        public virtual
        void
        MolarH(Double temperature, Double[] h)
        {
            const Double gasConst = Numerics.ThermodynamicsConstants.UniversalGasConstant;
            // RT is computed once outside the loop, because H, U, G and F come back divided by
            // R·T.
            Double       RT       = gasConst * temperature;

            this.H(temperature, h);
            for (Int32 i = 0; i < h.Length; ++i)
            {
                // For example, h/(RT) = 2 at 1000 K gives about 2·8314 ≈ 16 600 J/mol. MolarU,
                // MolarG and MolarF follow the same rule.
                h[i] *= RT;
            }
        }

        /// <summary>
        /// Gets the molar internal energy of chemical species in the mixture [J/mol].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="u">Defines the array of internal energy values for each species.</param>
        public virtual
        void
        MolarU(Double temperature, Double[] u)
        {
            const Double gasConst = Numerics.ThermodynamicsConstants.UniversalGasConstant;
            Double       RT = gasConst * temperature;

            this.U(temperature, u);
            for (Int32 i = 0; i < u.Length; ++i)
            {
                u[i] *= RT;
            }
        }

        /// <summary>
        /// Gets the molar Gibbs potential of chemical species in the mixture [J/mol].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="g">Defines the array of gibbs potential values for each species.</param>
        public virtual
        void
        MolarG(Double temperature, Double[] g)
        {
            const Double gasConst = Numerics.ThermodynamicsConstants.UniversalGasConstant;
            Double       RT       = gasConst * temperature;

            this.G(temperature, g);
            for (Int32 i = 0; i < g.Length; ++i)
            {
                g[i] *= RT;
            }
        }

        /// <summary>
        /// Gets the molar Helmholtz potential of chemical species in the mixture [J/mol].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="f">Defines the array of Helmholtz potential values for each species.</param>
        public virtual
        void
        MolarF(Double temperature, Double[] f)
        {
            const Double gasConst = Numerics.ThermodynamicsConstants.UniversalGasConstant;
            Double       RT       = gasConst * temperature;

            this.F(temperature, f);
            for (Int32 i = 0; i < f.Length; ++i)
            {
                f[i] *= RT;
            }
        }
        #endregion

        #region MASS (SPECIFIC) BASED METHODS
        /// <summary>
        /// Gets the specific heats of chemical species in the mixture at constant pressure [J/(kg.K)].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="cp">Defines the array of specific heat values for each species.</param>
        public virtual
        void
        SpecificCp(Double temperature, Double[] cp)
        {
            // Every Specific* method indexes the molar masses by the loop over the array length.
            // An array longer than Nsp therefore throws IndexOutOfRangeException.
            Double[]        mm          = m_speciesMolarMasses;
            const Double    gasConst    = Numerics.ThermodynamicsConstants.UniversalGasConstant;

            this.Cp(temperature, cp);

            for (Int32 i = 0; i < cp.Length; ++i)
            {
                // The molar masses must be in kg/mol and non-zero to give J/(kg·K). For example,
                // Cp/R = 3.5 with M = 0.028 kg/mol gives about 3.5·8.314/0.028 ≈ 1039 J/(kg·K).
                cp[i] *= gasConst / mm[i];
            }
        }

        /// <summary>
        /// Gets the specific heats of chemical species in the mixture at constant volume [J/(kg.K)].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="cv">Defines the array of specific heat values for each species.</param>
        public virtual
        void
        SpecificCv(Double temperature, Double[] cv)
        {
            Double[]        mm          = m_speciesMolarMasses;
            const Double    gasConst    = Numerics.ThermodynamicsConstants.UniversalGasConstant;

            this.Cv(temperature, cv);

            for (Int32 i = 0; i < cv.Length; ++i)
            {
                cv[i] *= gasConst / mm[i];
            }
        }

        /// <summary>
        /// Gets the specific entropy of chemical species in the mixture [J/(kg.K)].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="s">Defines the array of entropy values for each species.</param>
        public virtual
        void
        SpecificS(Double temperature, Double[] s)
        {
            Double[]        mm          = m_speciesMolarMasses;
            const Double    gasConst    = Numerics.ThermodynamicsConstants.UniversalGasConstant;

            this.S(temperature, s);

            for (Int32 i = 0; i < s.Length; ++i)
            {
                s[i] *= gasConst / mm[i];
            }
        }

        /// <summary>
        /// Gets the Specific enthalpy of chemical species in the mixture [J/kg].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="h">Defines the array of enthalpy values for each species.</param>
        public virtual
        void
        SpecificH(Double temperature, Double[] h)
        {
            Double[]        mm          = m_speciesMolarMasses;
            const Double    gasConst    = Numerics.ThermodynamicsConstants.UniversalGasConstant;
                  Double    RT          = gasConst * temperature;

            this.H(temperature, h);

            for (Int32 i = 0; i < h.Length; ++i)
            {
                // R·T/M converts the dimensionless values to J/kg. The same rule applies to U, G
                // and F below.
                h[i] *= RT / mm[i];
            }
        }

        /// <summary>
        /// Gets the Specific internal energy of chemical species in the mixture [J/kg].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="u">Defines the array of internal energy values for each species.</param>
        public virtual
        void
        SpecificU(Double temperature, Double[] u)
        {
            Double[]        mm          = m_speciesMolarMasses;
            const Double    gasConst    = Numerics.ThermodynamicsConstants.UniversalGasConstant;
                  Double    RT          = gasConst * temperature;

            this.U(temperature, u);

            for (Int32 i = 0; i < u.Length; ++i)
            {
                u[i] *= RT / mm[i];
            }
        }

        /// <summary>
        /// Gets the specific Gibbs potential of chemical species in the mixture [J/kg].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="g">Defines the array of gibbs potential values for each species.</param>
        public virtual
        void
        SpecificG(Double temperature, Double[] g)
        {
            Double[]        mm          = m_speciesMolarMasses;
            const Double    gasConst    = Numerics.ThermodynamicsConstants.UniversalGasConstant;
                  Double    RT          = gasConst * temperature;

            this.G(temperature, g);

            for (Int32 i = 0; i < g.Length; ++i)
            {
                g[i] *= RT / mm[i];
            }
        }

        /// <summary>
        /// Gets the specific Helmholtz potential of chemical species in the mixture [J/kg].</summary>
        /// <param name="temperature">Defines the temperature [K].</param>
        /// <param name="f">Defines the array of Helmholtz potential values for each species.</param>
        public virtual
        void
        SpecificF(Double temperature, Double[] f)
        {
            Double[]        mm          = m_speciesMolarMasses;
            const Double    gasConst    = Numerics.ThermodynamicsConstants.UniversalGasConstant;
                  Double    RT          = gasConst * temperature;

            this.F(temperature, f);

            for (Int32 i = 0; i < f.Length; ++i)
            {
                f[i] *= RT / mm[i];
            }
        }
        #endregion

    } // class IdealGasSpeciesThermoPotentialsBase
}
