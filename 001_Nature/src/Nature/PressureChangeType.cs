/*
 * Names four ways a pressure change can be carried out.
 */
namespace Nature
{
    public enum PressureChangeType
    {
        AtConstantTemperature,
        AtConstantVolume,
        IsentropicCompression,
        ShockCompression
    }
}
