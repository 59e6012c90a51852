/*
 * Works out ideal-gas mixture states from molar entropy. One equation returns the mixture molar
 * entropy R·(Σ x_k(s_k − ln x_k) − ln(P/Pn)) at a trial temperature, and a Newton wrapper solves
 * it. A second gives the residual for the temperature reached by isentropic compression from a
 * starting temperature, also under a Newton wrapper. A calculator gives the pressure at which a
 * mixture at known temperature has a given entropy. Each uses ln(1E-30 + x_k), so a zero mole
 * fraction gives about −69 rather than −∞, and its x_k·(…) term stays 0 instead of NaN. Configure
 * must run before evaluation so the cached logarithms match the composition.
 */
using Nature.Numerics;

namespace Nature
{
    public class IdealGasMolarEntropyConservationLawTemperatureEquation : IdealGasPotentialConservationLaw
    {
        private double[] m_logxk;

        public IdealGasMolarEntropyConservationLawTemperatureEquation(ModelObject model)
            : base(model)
        {
            // Pressure starts at Pn while LogPressureAtm keeps its default 0, which equals
            // ln(Pn/Pn). An unconfigured instance is therefore consistent at the reference
            // pressure.
            Pressure = ThermodynamicsConstants.Pn;
            m_logxk = new double[Nsp];
        }

        public override void Configure(double molarEntropy, ReadOnlyArray<double> composition)
        {
            Configure(molarEntropy, ThermodynamicsConstants.Pn, composition);
        }

        public void Configure(double molarEntropy, double pressure, ReadOnlyArray<double> composition)
        {
            // The base configuration runs first; then the composition logarithms and the pressure
            // term are cached for CalcValue.
            base.Configure(molarEntropy, composition);
            for (int i = 0; i < Nsp; i++)
                m_logxk[i] = System.Math.Log(1E-30 + composition[i]);
            Pressure = pressure;
            LogPressureAtm = System.Math.Log(Pressure / ThermodynamicsConstants.Pn);
        }

        public double Pressure
        {
            get;
            private set;
        }

        public double LogPressureAtm
        {
            get;
            private set;
        }

        protected override double CalcValue(double variable, double[] xk)
        {
            double sum = 0;
            var sk = SpeciesPotentials;
            Thermo.S(variable, sk);
            for (int i = 0; i < Nsp; i++)
                sum += xk[i] * (sk[i] - m_logxk[i]);
            // Thermo.S values are combined with dimensionless logarithms before the single scaling
            // by UniversalGasConstant, so they enter in units of R. Example: one species with x =
            // 1 (ln(1 + 1E-30) is 0 in double) at P = Pn gives exactly R·s_1.
            return ThermodynamicsConstants.UniversalGasConstant * (sum - LogPressureAtm);
        }
    }

    class IdealGasMolarEntropyConservationLawTemperatureSolver
    : Nature.Numerics.Basic.Newton<IdealGasMolarEntropyConservationLawTemperatureEquation>
    {
        public IdealGasMolarEntropyConservationLawTemperatureSolver(ModelObject model)
            : base(new IdealGasMolarEntropyConservationLawTemperatureEquation(model))
        {
        }
    }


    public class IdealGasIsentropicCompressionTemperatureEquation : IFunction
    {
        private readonly ModelObject Model;
        private readonly IIdealGasSpeciesThermoPotentials Thermo;
        private readonly int Nsp;

        // _t0 is state 0 is before the compression

        private double[] m_logxk;
        private double[] m_sk; //temporary adjustable array in computing entropy
        private double[] m_xk;

        private double m_compressionRatio;
        private double m_temperature0;
        private double m_ssum0;

        public IdealGasIsentropicCompressionTemperatureEquation(ModelObject model)
        {
            Model = model;
            Thermo = model.IdealGasSpeciesThermoPotentials;
            Nsp = model.Nsp;
            m_logxk = new double[Nsp];
            m_sk = new double[Nsp];
            m_xk = new double[Nsp];

            m_compressionRatio = 1;
            m_temperature0 = 298.15;
        }

        public void Configure(double molarEntropy, double temperature0, double compressionRatio, ReadOnlyArray<double> x)
        {
            m_compressionRatio = compressionRatio;
            // Storing the target as S/R lets Compute compare it directly with the dimensionless
            // species sum.
            m_ssum0 = (molarEntropy / ThermodynamicsConstants.UniversalGasConstant);
            m_temperature0 = temperature0;
            for (int i = 0; i < Nsp; i++)
            {
                m_xk[i] = x[i];
                m_logxk[i] = System.Math.Log(1E-30 + m_xk[i]);
            }
        }


        public double Compute(double temperature)
        {
            var sk = m_sk;
            Thermo.S(temperature, sk);
            double ssum = 0;
            for (int k = 0; k < Nsp; k++)
                ssum += m_xk[k] * (sk[k] - m_logxk[k]);
            // The residual is zero when the mixture entropy sum at this temperature equals the
            // initial S/R plus ln(compressionRatio·T/T0). With compressionRatio = 1 and T = T0, it
            // reduces to ssum − S/R.
            double eq = ssum - m_ssum0 - System.Math.Log(m_compressionRatio * temperature / m_temperature0);
            return eq;
        }
    }






    public class IdealGasMolarEntropyConservationLawPressureCalculator
    {
        public readonly ModelObject Model;
        public readonly IIdealGasSpeciesThermoPotentials Thermo;

        public readonly int Nsp;
        private readonly double[] m_logxk;
        readonly double[] m_sk; //temporary adjustable array in computing entropy

        public IdealGasMolarEntropyConservationLawPressureCalculator(ModelObject model)
        {
            Model = model;
            Thermo = model.IdealGasSpeciesThermoPotentials;

            Nsp = model.Nsp;
            m_logxk = new double[Nsp];
            m_sk = new double[Nsp];
        }

        public double CalcPressure(double temperature, double pressure, double molarEntropy, ReadOnlyArray<double> x)
        {
            // Overwrites the cached logarithms from any previous call, then delegates to the
            // overload that takes them precomputed.
            for (int i = 0; i < Nsp; i++)
                m_logxk[i] = System.Math.Log(1E-30 + x[i]);
            return CalcPressure(temperature, pressure, molarEntropy, x, m_logxk);
        }

        public double CalcPressure(double temperature, double pressure, double molarEntropy, ReadOnlyArray<double> x, ReadOnlyArray<double> logx)
        {
            var sk = m_sk;
            Thermo.S(temperature, sk);
            double ssum = 0;
            for (int k = 0; k < Nsp; k++)
                ssum += x[k] * (sk[k] - logx[k]);
            double eq = molarEntropy / ThermodynamicsConstants.UniversalGasConstant + System.Math.Log(pressure / ThermodynamicsConstants.Pn);
            // Since S/R = ssum − ln(P/Pn) for the ideal mixture, the result equals Pn·exp(ssum −
            // S/R), because the pressure factor and its log term cancel algebraically. Example:
            // ssum − S/R = ln 2 gives 2·Pn.
            return pressure * System.Math.Exp(ssum - eq);
        }
    }

    public class IdealGasIsentropicCompressionTemperatureSolver
        : Nature.Numerics.Basic.Newton<IdealGasIsentropicCompressionTemperatureEquation>
    {
        public IdealGasIsentropicCompressionTemperatureSolver(ModelObject model)
            : base(new IdealGasIsentropicCompressionTemperatureEquation(model))
        {
        }
    }
}
