/*
 * Wraps a compression ratio value, which converts implicitly back to a double wherever one is
 * expected.
 */
namespace Nature
{
    public struct CompressionRatio
    {
        public CompressionRatio(double value) { Value = value; }

        public double Value { get; private set; }

        public static implicit operator double(CompressionRatio value) { return value.Value; }
    }
}
