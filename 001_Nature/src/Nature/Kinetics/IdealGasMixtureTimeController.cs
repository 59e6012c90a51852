using System;

namespace Nature
{    
    /// <summary>
    /// Implements a chemical settler that is used to drive chemical process and produced its output
    /// </summary>
    public abstract class IdealGasMixtureTimeController : IIdealGasMixtureTimeController, ICloneable
    {
        /// <summary>
        /// Keeps a <see cref="IdealGasMixture"/> object, that is used to hold the state at which the point has been committed
        /// </summary>
        private IdealGasMixture m_mixtureSavePoint;

        /// <summary>
        /// When implemented in derived class is used to advance the time process 
        /// </summary>
        /// <returns></returns>
        protected abstract double Advance();

        /// <summary>
        /// Called after the <see cref="Advance"/> method completes successfully
        /// </summary>
        protected abstract void OnStepComplete();

        /// <summary>
        /// Called after the <see cref="Reset(IdealGasMixture)"/> method has completed
        /// </summary>
        protected abstract void Reset();

        /// <summary>
        /// Provides a copy of this chemical settler
        /// </summary>
        /// <returns></returns>
        protected abstract IdealGasMixtureTimeController Clone();

        /// <summary>
        /// Construct an object of this type
        /// </summary>
        protected IdealGasMixtureTimeController()
        {
            // take the largest number possible
            NextTimeIncrement = double.MaxValue;
        }

        /// <summary>
        /// Gets access to readonly version of <see cref="IdealGasMixture"/> object used to store save point state
        /// </summary>
        protected ReadOnlyIdealGasMixture MixtureSavePoint { get { return new ReadOnlyIdealGasMixture(m_mixtureSavePoint); } }

        /// <summary>
        /// Gets access to current state of the <see cref="IdealGasMixture"/> object 
        /// </summary>
        protected IdealGasMixture Mixture { get; private set; }

        /// <summary>
        /// Gets the largest absolute change among species mole fractions, that was obtained on latest time step
        /// </summary>
        protected double SpeciesAbsDX { get; private set; }

        /// <summary>
        /// Gets the absolute difference among mixture temperatures, that was obtained on latest time step
        /// </summary>
        protected double MixtureAbsDT { get; private set; }

        /// <summary>
        /// Gets the relative difference (on mixture temperature) among mixture temperatures, that was obtained on latest time step
        /// </summary>
        protected double MixtureRelDT { get; private set; }

        /// <summary>
        /// Gets the number of species in the mixture
        /// </summary>
        public int Nsp { get; private set; }

        /// <summary>
        /// Gets a value that represents a time passed to this process
        /// </summary>
        public double ProcessTime { get; private set; }

        /// <summary>
        /// Gets a value that represents a time step on the last step
        /// </summary>
        public double LastTimeIncrement { get; private set; }

        /// <summary>
        /// Gets a value that represents a proposal for maximal step time increment
        /// </summary>
        protected double NextTimeIncrement { get; private set; }

        /// <summary>
        /// Gets a <see cref="TimeSpan"/> that is sourced from <see cref="ProcessTime"/>
        /// </summary>
        public TimeSpan TimeSpan { get { return TimeSpan.FromSeconds(this.ProcessTime); } }

        /// <summary>
        /// Gets a <see cref="TimeSpan"/> that is sourced from <see cref="LastTimeIncrement"/>
        /// </summary>
        public TimeSpan LastTimeIncrementTimeSpan { get { return TimeSpan.FromSeconds(LastTimeIncrement); } }

        /// <summary>
        /// Called by the derived class to commit sweep forward
        /// </summary>
        protected virtual void Commit()
        {
            // calculate change on temperature norm
            MixtureAbsDT = Math.Abs(Mixture.Temperature - m_mixtureSavePoint.Temperature);
            // Relative change is taken against the new temperature, e.g. 990 K to 1000 K gives 10
            // / 1000 = 0.01.
            MixtureRelDT = MixtureAbsDT / Mixture.Temperature;

            // find some deviation on species concentration changes
            SpeciesAbsDX = 0.0;

            // copy consensus data 
            var oldspecies = m_mixtureSavePoint.SpeciesMoleFractions;
            // Both arrays are read before the save point is overwritten below; SpeciesAbsDX ends
            // as the largest single change, e.g. changes 0.02 and 0.05 give 0.05.
            var species = Mixture.SpeciesMoleFractions;

            // and update save point
            for (int i = 0; i < Nsp; i++)
            {
                // calculate current change on species mole fractions
                var d = Math.Abs(oldspecies[i] - species[i]);

                // update norm
                SpeciesAbsDX = Math.Max(SpeciesAbsDX, d);
            }

            // update save point
            m_mixtureSavePoint.UpdateTPY(Mixture.Temperature, Mixture.Pressure, Mixture.SpeciesMassFractions);
        }

        /// <summary>
        /// Called by derived class handler to perform rollback
        /// </summary>
        protected virtual void Rollback()
        {
            // Only the current mixture is restored from the last committed state; the save point
            // is left as is, so repeated rollbacks give the same state.
            Mixture.UpdateTPY(m_mixtureSavePoint.Temperature, m_mixtureSavePoint.Pressure, m_mixtureSavePoint.SpeciesMassFractions);
        }

        /// <summary>
        /// Called by derived class handler to signal next possibly target time
        /// </summary>
        /// <param name="dt"></param>
        protected void ProposeNextTimeIncrement(double dt)
        {
            // The floor of 1e-16 keeps a zero or negative proposal from becoming the step limit.
            dt = Math.Max(1e-16, dt);
            // Among several proposals the smallest wins. MoveNext resets the limit to
            // double.MaxValue before OnStepComplete, so proposals made there apply to the next
            // Advance.
            NextTimeIncrement = Math.Min(dt, NextTimeIncrement);
        }

        /// <summary>
        /// Resets this time controller as a precondition to start this process
        /// </summary>
        /// <param name="mixture">A initial state of the gas mixture</param>
        protected void Reset(IdealGasMixture mixture)
        {
            // Mixture keeps the passed object, so steps change the caller's mixture in place.
            ProcessTime = 0;
            LastTimeIncrement = 0;
            Mixture = mixture;
            Nsp = mixture.Nsp;
            NextTimeIncrement = double.MaxValue;

            // no strong need to test for Model equality
            if (m_mixtureSavePoint == null || mixture.Model != m_mixtureSavePoint.Model)
            {
                // The save point is cloned only on first use or when the model changes, so its
                // species count matches Nsp; the derived Reset() runs only in this branch.
                m_mixtureSavePoint = mixture.Clone();
                Reset();
            }
            else
            {
                // simply update state
                m_mixtureSavePoint.UpdateTPY(mixture.Temperature, mixture.Pressure, mixture.SpeciesMassFractions);                
            }            
        }
        
        /// <summary>
        /// Advances this process and returns the time increment of the current step, which is zero when this process is completed
        /// </summary>
        /// <returns>The time increment of the current step</returns>
        private double MoveNext()
        {            
            // make a forth advance
            this.LastTimeIncrement = Advance();

            // update process time
            this.ProcessTime += this.LastTimeIncrement;

            // reset next step on every 
            NextTimeIncrement = double.MaxValue;

            // signal step has been completed
            OnStepComplete();

            // Zero marks the end of the process; the adapter stops on any non-positive increment.
            return LastTimeIncrement;
        }

        /// <summary>
        /// See <see cref="MoveNext"/> method
        /// </summary>
        /// <returns></returns>
        double IIdealGasMixtureTimeController.MoveNext()
        {
            // MoveNext and Reset(IdealGasMixture) are not public here; outside code drives the
            // controller only through the interface.
            return MoveNext();
        }
        
        /// <summary>
        /// See <see cref="Reset(IdealGasMixture)"/> method
        /// </summary>
        /// <param name="mixture"></param>
        void IIdealGasMixtureTimeController.Reset(IdealGasMixture mixture)
        {
            Reset(mixture);
        }

        /// <summary>
        /// See <see cref="Clone"/> method
        /// </summary>
        /// <returns></returns>
        object ICloneable.Clone()
        {
            // Returns the derived copy; TimeIdealGasMixtureCollection clones the controller
            // through this path on every enumeration.
            return this.Clone();
        }
        
        /// <summary>
        /// Simple helper method that can be used to reallocate array if it is needed
        /// </summary>
        /// <param name="array"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        protected static double[] Realloc(double[] array, int length)
        {
            // A null array gets a new array of exactly length; an existing array at least that
            // long is returned unchanged, contents and extra tail kept.
            if (array == null)
                array = new double[length];
            if (array.Length >= length)
                return array;
            // A shorter array is replaced, not grown; its old values are not copied.
            return new double[length];
        }
    }
}
