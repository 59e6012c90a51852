/*
 * Names four ways a density change can be carried out.
 */
namespace Nature
{
    public enum DensityChangeType
    {
        AtConstantTemperature,
        AtConstantPressure,
        IsentropicCompression,
        ShockCompression
    }
}
