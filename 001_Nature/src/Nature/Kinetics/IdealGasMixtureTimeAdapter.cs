using System;

namespace Nature
{
    /// <summary>
    /// Represents an adapter for process advancement. It is a simple adapter for <see cref="IIdealGasMixtureTimeController"/> and hides commit
    /// and roll back functionality on stepping.
    /// </summary>
    public struct IdealGasMixtureTimeAdapter
    {
        /// <summary>
        /// Holds local reference to the external <see cref="IIdealGasMixtureTimeController"/> object passed to the constructor
        /// </summary>
        IIdealGasMixtureTimeController m_controller;

        /// <summary>
        /// Constructs an object of type <see cref="IdealGasMixtureTimeAdapter"/> and sets <see cref="IIdealGasMixtureTimeController"/> to be adapted
        /// </summary>
        /// <param name="controller"></param>
        public IdealGasMixtureTimeAdapter(IIdealGasMixtureTimeController controller)
            : this()
        {
            // save reference
            m_controller = controller;
        }

        /// <summary>
        /// Resets this time controller as a precondition to start this process. Invokes <see cref="IIdealGasMixtureTimeController.Reset(IdealGasMixture)"/>
        /// for underlying <see cref="IIdealGasMixtureTimeController"/> object
        /// </summary>
        /// <param name="mixture">The mixture to be used in chemical process</param>
        public void Reset(IdealGasMixture mixture)
        {
            // Checked before the controller is touched, so a null mixture leaves the controller
            // unchanged.
            if (mixture == null)
                throw new ArgumentNullException("mixture");

            // The controller is reset before the counters are cleared; if its Reset throws, Time
            // and LastTimeIncrement keep their old values.
            m_controller.Reset(mixture);

            // Being a struct, each copy of this adapter keeps its own Time; a copy passed by value
            // advances its own clock while the original stays behind.
            this.Time = this.LastTimeIncrement = 0;
        }

        /// <summary>
        /// Advances this process and returns true when current time step is not zero, signaling that there are more steps to take otherwise false
        /// </summary>
        /// <returns>True when current time step is not zero signaling that there are more steps to take otherwise false</returns>
        public bool MoveNext()
        {
            // make a forth step
            if ((LastTimeIncrement = m_controller.MoveNext()) > 0)
            {
                // update time
                this.Time += LastTimeIncrement;

                // indicate more steps to advance
                return true;
            }
            // A zero or negative increment ends the process: Time is not advanced, but
            // LastTimeIncrement still holds the returned value.
            return false;
        }

        /// <summary>
        /// Gets the simulation time passed so far of the chemical settling process
        /// </summary>
        public double Time { get; private set; }

        /// <summary>
        /// Gets the simulation time increment on the latest step of the chemical settling process
        /// </summary>        
        public double LastTimeIncrement { get; private set; }

        /// <summary>
        /// Gets a <see cref="TimeSpan"/> that is sourced from <see cref="Time"/>
        /// </summary>
        public TimeSpan TimeSpan { get { return TimeSpan.FromSeconds(this.Time); } }

        /// <summary>
        /// Gets a <see cref="TimeSpan"/> that is sourced from <see cref="LastTimeIncrement"/>
        /// </summary>
        public TimeSpan LastTimeIncrementTimeSpan { get { return TimeSpan.FromSeconds(LastTimeIncrement); } }
    }
}
