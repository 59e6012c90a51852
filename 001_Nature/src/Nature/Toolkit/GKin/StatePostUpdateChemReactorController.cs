/*
 * Advances a mixture by one time step in two stages, a composition update followed by a state
 * transform. Whenever the subclass rejects the result, the step is rolled back and retried with
 * half the increment.
 */
namespace Nature.Toolkit.GKin
{
    using System;

    public abstract class StatePostUpdateChemReactorController : IdealGasMixtureTimeController
    {
        public const int MaximumAdvanceAttempt = 100;

        private int m_advanceAttempt;

        private IIdealGasMixtureTransform m_statePostUpdateTransform;

        protected abstract double AdvanceChemicalComposition();

        protected abstract bool ValidateStateChange();

        protected abstract IIdealGasMixtureTransform GetStatePostUpdateTransform();

        protected override sealed double Advance()
        {
            if (this.m_advanceAttempt == 0)
            {
                // The transform is fetched once per step and reused across retries of that step.
                this.m_statePostUpdateTransform = this.GetStatePostUpdateTransform();
            }

            double deltaT = this.AdvanceChemicalComposition();
            this.m_statePostUpdateTransform.Transform(this.Mixture);

            if (this.ValidateStateChange())
            {
                // base.Commit and base.Rollback call the IdealGasMixtureTimeController
                // implementations directly, so derived-class overrides of those methods do not run
                // from here.
                base.Commit();
                this.m_advanceAttempt = 0;
                this.m_statePostUpdateTransform = null;
                return deltaT;
            }
            else
            {
                // The counter is tested before it is incremented, so up to 100 recursive retries,
                // 101 attempts in all, run before the throw; the reset lets the next call start
                // fresh.
                if (this.m_advanceAttempt++ < MaximumAdvanceAttempt)
                {
                    base.Rollback();
                    this.ProposeNextTimeIncrement(deltaT / 2.0);
                    deltaT = this.Advance();
                    return deltaT;
                }

                this.m_advanceAttempt = 0;
                throw new InvalidOperationException("Failed to advance the ideal gas mixture state");
            }
        }
    }
}
