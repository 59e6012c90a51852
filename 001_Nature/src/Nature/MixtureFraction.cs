/*
 * Wraps a mixture fraction; turning it back into a double needs an explicit cast.
 */
namespace Nature
{
    public struct MixtureFraction
    {
        public MixtureFraction(double value) { Value = value; }

        public double Value { get; private set; }

        public static explicit operator double(MixtureFraction value) { return value.Value; }
    }
}
