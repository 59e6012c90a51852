/*
 * Factory whose one method makes a UV auto-ignition time controller.
 */
namespace Nature.Toolkit.GKin {
    public interface ICombustionSuitFactory {
        IIdealGasMixtureTimeController CreateUVAutoIgnitionController();
    }
}
