/*
 * Exposes a gas mixture's state and transport properties as typed values. Update refreshes them
 * from a mixture definition.
 */
namespace Nature
{
    public interface IIdealGasMixture
    {
        Temperature Temperature { get; }

        Pressure Pressure { get; }

        Viscosity Viscosity { get; }

        Diffusivity Diffusivity { get; }

        ThermalConductivity ThermalConductivity { get; }

        MassConcentration MassConcentration { get; }

        Velocity SpeedOfSound { get; }

        void Update(IMixtureDefinition mixtureDefinition);
    }
}
