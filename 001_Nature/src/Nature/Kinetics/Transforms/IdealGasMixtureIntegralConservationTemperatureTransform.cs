namespace Nature
{
    public abstract class IdealGasMixtureIntegralConservationTemperatureTransform : IdealGasMixtureIntegralConservationTransform
    {
        /// <summary>
        /// Starting value for Newton.Solve on every Transform; it is 0 unless set.
        /// </summary>
        public double TemperatureInitialEstimation { get; set; }

        protected abstract void Transform(double temperature);

        protected IdealGasMixtureIntegralConservationTemperatureTransform()
        {
            // lets increase search range overall, this is target value for variable update step approximation
            Newton.AbsRadius = 1e+2;
            Newton.RelRadius = 0.05;

            // increase absolute and relative convergencies
            Newton.AbsTol = 1e-5;
            Newton.RelTol = 1e-5;
        }

        protected override void Transform()
        {
            // solve for temperature
            var temperature = Newton.Solve(TemperatureInitialEstimation);

            // The solved temperature is applied through the derived Transform(double) hook, which
            // sets the final mixture state.
            Transform(temperature);
        }
    }
}
