namespace Nature.Numerics
{
    /// <summary>
    /// SI values; Pn equals the reference pressure used by the equilibrium solver.
    /// </summary>
    public static class ThermodynamicsConstants
    {
        /// <summary>Universal gas constant, J/(mol*K).</summary>
        public const double UniversalGasConstant = 8.3144621;

        /// <summary>Normal pressure, Pa.</summary>
        public const double Pn = 101325.0;
    }
}
