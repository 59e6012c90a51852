/*
 * Supplies the AH2004 UV auto-ignition time controller; each call returns a new instance.
 */
namespace Nature.Toolkit.GKin
{
    public class AH2004CombustionSuitFactory : ICombustionSuitFactory
    {
        public IIdealGasMixtureTimeController CreateUVAutoIgnitionController()
        {
            return new AH2004UVAutoIgnitionStatePostUpdateChemReactorController();
        }
    }
}
