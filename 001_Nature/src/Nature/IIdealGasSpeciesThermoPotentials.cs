/*
 * Evaluates species thermodynamic functions at one temperature and writes the results into the
 * array the caller passes in. Seven quantities are covered: Cp, Cv, S, H, U, G and F. Each comes
 * in three forms: a plain method, a Molar variant and a Specific variant. The caller chooses the
 * basis by picking the method name. No method returns a value, so the caller owns and allocates
 * every output array.
 */
namespace Nature
{
    public partial interface IIdealGasSpeciesThermoPotentials
    {
        /// <summary>
        /// Exposed next to the fill methods, which take no count of their own.
        /// </summary>
        int Nsp { get; }

        void Cp(double temperature, double[] cp);

        void MolarCp(double temperature, double[] cp);

        void SpecificCp(double temperature, double[] cp);

        void Cv(double temperature, double[] cv);

        void MolarCv(double temperature, double[] cv);

        void SpecificCv(double temperature, double[] cv);

        void S(double temperature, double[] s);

        void MolarS(double temperature, double[] s);

        void SpecificS(double temperature, double[] s);

        void H(double temperature, double[] h);

        void MolarH(double temperature, double[] h);

        void SpecificH(double temperature, double[] h);

        void U(double temperature, double[] u);

        void MolarU(double temperature, double[] u);

        void SpecificU(double temperature, double[] u);

        /// <summary>
        /// Calcs the Gibbs function of the species for a given temperature.
        /// </summary>
        void G(double temperature, double[] g);

        void MolarG(double temperature, double[] g);

        void SpecificG(double temperature, double[] g);

        /// <remarks>Helmholtz "function" or "potential" f = u - Ts.</remarks>
        void F(double temperature, double[] f);

        void MolarF(double temperature, double[] f);

        void SpecificF(double temperature, double[] f);
    }
}
