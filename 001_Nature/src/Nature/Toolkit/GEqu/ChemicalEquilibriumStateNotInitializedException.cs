/*
 * Defines the exception raised when an equilibrium state is asked for a result before its
 * temperature, pressure or composition has been set. Because the constructor is private, instances
 * come only from the three static factory methods, and each factory pairs the exception with one
 * of the public message constants.
 */
using System;
using Nature.Numerics;
using Nature.Toolkit;



namespace Nature.Toolkit.GEqu
{
    /// <summary>
    /// The exception that is thrown by <see cref="IChemicalEquilibriumCalculator"/> interface
    /// if any of temperature, pressure or composition data have not been initialized.
    /// </summary>
    public class ChemicalEquilibriumStateNotInitializedException : InvalidOperationException
    {
        #region Exception Makers
        /// <summary>
        /// Private, so the factories below are the only way to build this exception.
        /// </summary>
        private ChemicalEquilibriumStateNotInitializedException(string message) : base(message) { }
        /// <summary>
        /// Public, so callers can compare an exception's Message with these constants to learn
        /// which input was missing.
        /// </summary>
        public const string NullTemperatureMessage = "Base temperature has not been initialized";
        public const string NullPressureMessage = "Base pressure has not been initialized";
        public const string NullCompositionMessage = "Base composition has not been initialized";

        // *** Static exception makers ***
        public static ChemicalEquilibriumStateNotInitializedException CreateNullTemperatureException()
        {
            return new ChemicalEquilibriumStateNotInitializedException(NullTemperatureMessage);
        }
        public static ChemicalEquilibriumStateNotInitializedException CreateNullPressureException()
        {
            return new ChemicalEquilibriumStateNotInitializedException(NullPressureMessage);
        }
        public static ChemicalEquilibriumStateNotInitializedException CreateNullCompositionException()
        {
            return new ChemicalEquilibriumStateNotInitializedException(NullCompositionMessage);
        }
        #endregion
    }
}
