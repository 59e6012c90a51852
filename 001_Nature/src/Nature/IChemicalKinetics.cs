/*
 * Declares per-reaction and per-species kinetic calculations for the state held by an
 * IdealGasMixture. Every method returns nothing and writes its results only into the
 * caller-supplied array.
 */
namespace Nature
{
    public partial interface IChemicalKinetics
    {
        int Nsp { get; }

        int Nre { get; }

        int Ntd { get; }

        void CalcReactionExplicitTemperatureDependencies(IdealGasMixture mixture, double[] expTDep);

        void CalcReactionForwardConstants(IdealGasMixture mixture, double[] fwd);

        void CalcReactionReverseConstants(IdealGasMixture mixture, double[] rev);

        void CalcReactionForwardRates(IdealGasMixture mixture, double[] forwardRate);

        void CalcReactionReverseRates(IdealGasMixture mixture, double[] reverseRate);

        void CalcSpeciesCreationRates(IdealGasMixture mixture, double[] creationRate);

        void CalcSpeciesDestructionRates(IdealGasMixture mixture, double[] destructionRate);
    }
}
