/*
 * Supplies per-species ideal-gas thermodynamic functions by evaluating one Thermo7 object per
 * species at a given temperature. Each override fills the caller's array. The base class's molar
 * and specific methods then scale those values by R or R·T and by the molar masses, so the values
 * written here are multiples of R or RT.
 */
namespace Nature.Data
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    public 
    class Thermo7IdealGasSpeciesThermoPotentials : IdealGasSpeciesThermoPotentialsBase
    {
        /// <summary>
        /// Index i holds the data for the species whose molar mass is at index i in
        /// SpeciesMolarMasses.
        /// </summary>
        private Thermo7[]   m_thermo7;

        public
        Thermo7IdealGasSpeciesThermoPotentials(IEnumerable<Thermo7>   thermo7            , 
                                               IEnumerable<Double>    speciesMolarMasses)
            :base(speciesMolarMasses)
        {
            // The sequence is copied once into an array. A count that differs from the number of
            // molar masses throws ArgumentException, so Nsp also equals the number of Thermo7
            // entries.
            this.m_thermo7 = thermo7.ToArray();
            if (m_thermo7.Length != this.SpeciesMolarMasses.Length)
            {
                throw new ArgumentException();
            }
        }

        public override
        void
        Cp(Double temperature, Double[] cp)
        {
            // Only the first Nsp entries are written, so the array must hold at least Nsp
            // elements.
            for (Int32 i = 0; i < this.Nsp; ++i)
            {
                cp[i] = m_thermo7[i].Cp(temperature);
            }
        }

        public override
        void
        Cv(Double temperature, Double[] cv)
        {
            for (Int32 i = 0; i < this.Nsp; ++i)
            {
                cv[i] = m_thermo7[i].Cv(temperature);
            }
        }

        public override
        void
        S(Double temperature, Double[] s)
        {
            for (Int32 i = 0; i < this.Nsp; ++i)
            {
                s[i] = m_thermo7[i].S(temperature);
            }
        }

        public override
        void
        H(Double temperature, Double[] h)
        {
            for (Int32 i = 0; i < this.Nsp; ++i)
            {
                h[i] = m_thermo7[i].H(temperature);
            }
        }

        public override
        void
        U(Double temperature, Double[] u)
        {
            for (Int32 i = 0; i < this.Nsp; ++i)
            {
                u[i] = m_thermo7[i].U(temperature);
            }
        }

        public override
        void
        G(Double temperature, Double[] g)
        {
            for (Int32 i = 0; i < this.Nsp; ++i)
            {
                g[i] = m_thermo7[i].G(temperature);
            }
        }

        public override
        void
        F(Double temperature, Double[] f)
        {
            for (Int32 i = 0; i < this.Nsp; ++i)
            {
                f[i] = m_thermo7[i].F(temperature);
            }
        }
    }
}
