/*
 * Time-step controller for auto-ignition. It advances species with the implicit solve of its base
 * class, then corrects the mixture with a UV temperature transform anchored at the state given to
 * Reset. A step is accepted when the temperature moved by less than 1 K or by less than 0.1 %
 * relative. After each completed step, the next increment is rescaled so that temperature and
 * species changes track targets that grow slowly.
 */
namespace Nature.Toolkit.GKin
{
    using System;

    internal class AH2004UVAutoIgnitionStatePostUpdateChemReactorController : SoneStatePostUpdateChemReactorController
    {
        private const double SpeciesAbsDXStepMax = 1e-5;

        private const double MixtureAbsDTStepMax = 100.0;

        private const double MixtureRelDTStepMax = 1e-3; 

        private readonly IdealGasMixtureUVTemperatureTransform StatePostUpdateTransform = new IdealGasMixtureUVTemperatureTransform();

        /// <summary>
        /// Per-step change targets, each raised by 1 % per completed step up to its maximum; for
        /// example, the species target needs about 1620 steps to grow from 1e-12 to 1e-5.
        /// </summary>
        private double m_speciesAbsDXStep = 1e-12;

        private double m_mixtureAbsDTStep = 1e-2;

        private double m_mixtureRelDTStep = 1e-8;

        public AH2004UVAutoIgnitionStatePostUpdateChemReactorController()
        {
            this.ProposeNextTimeIncrement(1e-12);
        }

        protected override double AdvanceChemicalComposition()
        {
            // The transform's temperature search starts from the mixture temperature before this
            // advance.
            this.StatePostUpdateTransform.TemperatureInitialEstimation = this.Mixture.Temperature;
            return base.AdvanceChemicalComposition();
        }

        protected override void Reset()
        {
            base.Reset();

            this.ProposeNextTimeIncrement(1e-12);
            // The base state is captured after base.Reset, so the transform works from the mixture
            // given at reset.
            this.StatePostUpdateTransform.SetBaseState(this.Mixture);
        }

        protected override bool ValidateStateChange()
        {
            var dt = Math.Abs(this.Mixture.Temperature - this.MixtureSavePoint.Temperature);
            var rd = dt / this.Mixture.Temperature;
            // For example, at 1500 K a 1.2 K change gives 0.0008 and is accepted, while a 2 K
            // change gives about 0.0013 and is rejected.
            var converged = dt < 1.0 || rd < MixtureRelDTStepMax;
            return converged;
        }

        protected override void OnStepComplete()
        {
            this.ProposeNextTimeIncrement(1.00);              

            this.m_mixtureAbsDTStep = Math.Min(MixtureAbsDTStepMax, this.m_mixtureAbsDTStep * 1.01);
            this.m_speciesAbsDXStep = Math.Min(SpeciesAbsDXStepMax, this.m_speciesAbsDXStep * 1.01);
            this.m_mixtureRelDTStep = Math.Min(MixtureRelDTStepMax, this.m_mixtureRelDTStep * 1.01);

            // Each factor is target over observed change, with a small added term to keep the
            // division finite when nothing moved; for example, a 0.01 K target against a 0.499 K
            // change gives f1 = 0.02.
            var f1 = this.m_mixtureAbsDTStep / (this.MixtureAbsDT + MixtureRelDTStepMax);
            this.ProposeNextTimeIncrement(this.LastTimeIncrement * f1);

            var f2 = this.m_mixtureRelDTStep / (this.MixtureRelDT + 1e-10);
            this.ProposeNextTimeIncrement(this.LastTimeIncrement * f2);

            var f3 = this.m_speciesAbsDXStep / (this.SpeciesAbsDX + 1e-20);
            this.ProposeNextTimeIncrement(this.LastTimeIncrement * f3);
        }

        protected override IIdealGasMixtureTransform GetStatePostUpdateTransform()
        {
            return this.StatePostUpdateTransform;
        }

        /// <summary>
        /// Returns a fresh controller with the initial targets; no step history is carried over.
        /// </summary>
        protected override IdealGasMixtureTimeController Clone()
        {
            return new AH2004UVAutoIgnitionStatePostUpdateChemReactorController();
        }
    }
}
