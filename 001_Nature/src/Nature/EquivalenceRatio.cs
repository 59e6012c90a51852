/*
 * Wraps an equivalence ratio; IsValid accepts only zero or positive values.
 */
namespace Nature
{
    public struct EquivalenceRatio
    {
        public EquivalenceRatio(double value) { Value = value; }

        public double Value { get; private set; }

        public bool IsValid { get { return Value >= 0; } }
    }
}
