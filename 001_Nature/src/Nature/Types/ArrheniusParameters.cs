using System.Linq;

namespace Nature
{
    /// <summary>
    /// Represents a modified Arrhenius reaction rate expression.
    /// </summary>
    public struct ArrheniusParameters
    {
        public ArrheniusPrefactor A { get; private set; }
        /// <summary>
        /// B is the temperature exponent of the modified Arrhenius form.
        /// </summary>
        public double B { get; private set; }        
        /// <summary>
        /// The activation energy is defined as a numeric multiplier: E / (Ru T).
        /// Hence E should be divided by Ru to convert from [cal/mole] to [K].
        /// </summary>
        public Temperature E { get; private set; }

        /// <summary>
        /// Chaining to this() zero-initialises the struct first, which older C# compilers require
        /// before the auto-property setters can be used.
        /// </summary>
        public ArrheniusParameters(ArrheniusPrefactor a, double b, Temperature e)
            : this()
        {
            A = a;
            B = b;
            E = e;
        }
    }
}
