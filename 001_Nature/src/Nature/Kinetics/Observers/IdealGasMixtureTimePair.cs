using System;

namespace Nature
{
    /// <summary>
    /// Represents a pair that holds on a time and a mixture calculated at that time
    /// </summary>
    public struct IdealGasMixtureTimePair 
    {
        /// <summary>
        /// Gets the time increment in seconds since beginning of simulation, that concludes to <see cref="Mixture"/>.
        /// </summary>
        public double Time { get; private set; }

        /// <summary>
        /// Gets the time increment of the latest step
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

        /// <summary>
        /// Constructs an object of type <see cref="IdealGasMixtureTimePair"/>
        /// </summary>
        /// <param name="time">Time in seconds since beginning simulation, that concludes to <paramref name="mixture"/></param>
        /// <param name="lastTimeIncrement">Time increment of the latest step</param>
        /// <param name="mixture">Mixture whose state was computed at time <paramref name="time"/></param>
        public IdealGasMixtureTimePair(double time, double lastTimeIncrement, ReadOnlyIdealGasMixture mixture)
            : this()
        {
            // Time must stay within TimeSpan range, since TimeSpan.FromSeconds throws for values
            // as large as double.MaxValue.
            this.Time = time;
            this.LastTimeIncrement = lastTimeIncrement;
            // This constructor stores the given read-only wrapper as is; the IdealGasMixture
            // overload clones first, so its pair is a snapshot later steps do not change.
            this.Mixture = mixture;
        }

        /// <summary>
        /// Constructs an object of type <see cref="IdealGasMixtureTimePair"/>
        /// </summary>
        /// <param name="time">Time in seconds since beginning simulation, that concludes to <paramref name="mixture"/></param>
        /// <param name="lastTimeIncrement">Time increment of the latest step</param>
        /// <param name="mixture">Mixture whose state was computed at time <paramref name="time"/></param>
        public IdealGasMixtureTimePair(double time, double lastTimeIncrement, IdealGasMixture mixture)
            : this(time, lastTimeIncrement, new ReadOnlyIdealGasMixture(mixture.Clone()))
        {
        }

        /// <summary>
        /// Gets an <see cref="ReadOnlyIdealGasMixture"/> object that is actully the snapshot taken at <see cref="Time"/> since
        /// beginning sweep
        /// </summary>
        public ReadOnlyIdealGasMixture Mixture { get; private set; }
    }
}
