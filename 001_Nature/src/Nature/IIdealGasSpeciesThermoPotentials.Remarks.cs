namespace Nature
{
    /// <summary>
    /// Represents thermochemistry potentials.
    /// </summary>
    /// <remarks>
    /// Thermochemistry potentials are introduced for conversion of particles to gas mixture.
    /// A concept of a mixture of conversion model is the following. A mixture consists of mass particles (liquid or solid) and
    /// gas mixture that contains particular thermo potentials needed for mass particle evaporation/condensation simulation.
    /// Besides thermochemistry potentials the gas mixture also provides a particular gas-phase boundary temperature that is
    /// recommended for thermochemistry potentials evaluation.
    /// </remarks>
    public partial interface IIdealGasSpeciesThermoPotentials
    {
    }
}
