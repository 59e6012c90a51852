/*
 * Evaluates, for a trial temperature, the composition-weighted mixture value of one per-species
 * potential: specific or molar internal energy, or specific or molar enthalpy. The solver base
 * classes use that value as an equation in temperature. Four equation classes share one pattern.
 * Thermo is handed the SpeciesPotentials array inherited from IdealGasPotentialConservationLaw,
 * and the loop then dots that array with the composition weights. Four solver classes each pass a
 * new equation of the matching kind to IdealGasPotentialConservationLawSolver.
 */
namespace Nature
{ 
    class IdealGasSpecificInternalEnergyConservationLawTemperatureEquation : IdealGasPotentialConservationLaw
    {
        public IdealGasSpecificInternalEnergyConservationLawTemperatureEquation(ModelObject model) : base(model)
        {
        }

        /// <summary>
        /// Mixture value is the sum over Nsp species of u_k(T)·yk[k]. For two species with u = [a,
        /// b] and yk = [0.25, 0.75], the result is 0.25a + 0.75b. yk must hold at least Nsp
        /// entries.
        /// </summary>
        protected override double CalcValue(double variable, double[] yk)
        {
            var sum = 0.0;

            var u = SpeciesPotentials;
            Thermo.SpecificU(variable, u);
            for (var i = 0; i < Nsp; i++)
                sum += u[i] * yk[i];

            return sum;
        }
    }

    class IdealGasMolarInternalEnergyConservationLawTemperatureEquation : IdealGasPotentialConservationLaw
    {
        public IdealGasMolarInternalEnergyConservationLawTemperatureEquation(ModelObject model) : base(model)
        {
        }

        /// <summary>
        /// Uses Thermo.MolarU in place of SpecificU. Otherwise it is identical, including reuse of
        /// the SpeciesPotentials buffer, whose contents after a call belong to the last temperature
        /// evaluated.
        /// </summary>
        protected override double CalcValue(double variable, double[] xk)
        {
            var sum = 0.0;

            var u = SpeciesPotentials;
            Thermo.MolarU(variable, u);
            for (var i = 0; i < Nsp; i++)
                sum += u[i] * xk[i];

            return sum;
        }
    }

    class IdealGasSpecificEnthalpyConservationLawTemperatureEquation : IdealGasPotentialConservationLaw
    {
        public IdealGasSpecificEnthalpyConservationLawTemperatureEquation(ModelObject model) : base(model)
        {
        }

        protected override double CalcValue(double variable, double[] yk)
        {
            var sum = 0.0;

            var h = SpeciesPotentials;
            Thermo.SpecificH(variable, h);
            for (var i = 0; i < Nsp; i++)
                sum += h[i] * yk[i];

            return sum;
        }
    }

    class IdealGasMolarEnthalpyConservationLawTemperatureEquation : IdealGasPotentialConservationLaw
    {
        public IdealGasMolarEnthalpyConservationLawTemperatureEquation(ModelObject model) : base(model)
        {
        }

        protected override double CalcValue(double variable, double[] xk)
        {
            var sum = 0.0;

            var h = SpeciesPotentials;
            Thermo.MolarH(variable, h);
            for (var i = 0; i < Nsp; i++)
                sum += h[i] * xk[i];

            return sum;
        }
    }



    /// <summary>
    /// Each solver constructs a new equation from the model and passes it to the base. The four
    /// solver classes differ only in which equation they create.
    /// </summary>
    class IdealGasSpecificInternalEnergyConservationLawTemperatureSolver : IdealGasPotentialConservationLawSolver
    {
        public IdealGasSpecificInternalEnergyConservationLawTemperatureSolver(ModelObject model)
            : base(new IdealGasSpecificInternalEnergyConservationLawTemperatureEquation(model))
        {
        }
    }

    class IdealGasMolarInternalEnergyConservationLawTemperatureSolver : IdealGasPotentialConservationLawSolver
    {
        public IdealGasMolarInternalEnergyConservationLawTemperatureSolver(ModelObject model)
            : base(new IdealGasMolarInternalEnergyConservationLawTemperatureEquation(model))
        {
        }
    }

    class IdealGasSpecificEnthalpyConservationLawTemperatureSolver : IdealGasPotentialConservationLawSolver
    {
        public IdealGasSpecificEnthalpyConservationLawTemperatureSolver(ModelObject model)
            : base(new IdealGasSpecificEnthalpyConservationLawTemperatureEquation(model))
        {
        }
    }

    class IdealGasMolarEnthalpyConservationLawTemperatureSolver : IdealGasPotentialConservationLawSolver
    {
        public IdealGasMolarEnthalpyConservationLawTemperatureSolver(ModelObject model)
            : base(new IdealGasMolarEnthalpyConservationLawTemperatureEquation(model))
        {
        }
    }
}
