/*
 * Approximate equality under a caller-chosen tolerance. The single-parameter form fixes the
 * compared value type to double.
 */
namespace Nature
{
    public interface IRoughlyEquatable<TType, TValue>
    {
        bool IsSame<TTolerance>(TType other, TTolerance tolerance) where TTolerance : ITolerance<TValue>;
    }

    public interface IRoughlyEquatable<TType> : IRoughlyEquatable<TType, double>
    {
    }
}
