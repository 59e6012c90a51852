/*
 * Each method computes an equilibrium composition into x for a given state. The ref parameters may
 * be overwritten by the call.
 */
namespace Nature
{
    public interface IChemicalEquilibriumCalculator
    {
        void TP(double temperature, double pressure, double[] x);
        void TV(double temperature, ref double pressure, double[] x);
        void HP(ref double temperature, double pressure, double[] x);
        void UV(ref double temperature, ref double pressure, double[] x);
    }
}
