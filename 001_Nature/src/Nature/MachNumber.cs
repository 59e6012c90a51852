/*
 * Wraps a Mach number, which converts implicitly back to a double.
 */
namespace Nature
{
    public struct MachNumber
    {
        public MachNumber(double value) { Value = value; }

        public double Value { get; private set; }

        public static implicit operator double(MachNumber value) { return value.Value; }
    }
}
