/*
 * Distinguishes isentropic compression from shock compression.
 */
namespace Nature
{
    public enum CompressionType
    {
        Isentropic,
        Shock
    }
}
