/*
 * Checks that mechanism scripts and transport tables parse into the expected species,
 * seven-coefficient thermo ranges, rate parameters and auxiliary keyword data. Mechanism builds a
 * small hydrogen-oxygen script around a reaction block, so each test states only the reactions and
 * the units header it exercises. The expected values encode the parser's conversions.
 * Pre-exponential factors are scaled by 1e-6 for cm3-based two-body rates and by 1e-12 for
 * low-pressure limits. Activation energies in cal/mol become kelvin unless the header says
 * otherwise. The remaining tests cover culture independence and errors that carry their positions.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Nature.Data;
using Nature.Data.CkMarkup;
using Nature.Text;
using Xunit;

namespace Nature.Tests
{
    public class CkParserTests
    {
        /// <summary>
        /// Converts cal/mol to kelvin: 4.1868 J/cal divided by R gives about 0.50356, so 6290
        /// cal/mol becomes about 3167 K.
        /// </summary>
        private const double CalPerMoleToKelvin = 4.1868 / 8.3144621;

        /// <summary>
        /// Flattens all reaction sets in order, so index n is the n-th reaction of the script.
        /// </summary>
        private static IChemicalReaction[] Reactions(CkScript script) =>
            script.ReactionSetsCollection.SelectMany(s => s.Reactions).Cast<IChemicalReaction>().ToArray();

        /// <summary>
        /// The header follows the REACTIONS keyword and holds unit options. With an empty header,
        /// the expected values assume cal/mol and per-mole factors.
        /// </summary>
        private static string Mechanism(string reactionsHeader, string reactions) =>
            "ELEMENTS H O AR END\nSPECIES H2 O2 H O OH AR END\nREACTIONS " + reactionsHeader + "\n" + reactions + "\nEND\n";

        [Fact]
        public void ParsesMechanismAndTransport()
        {
            var script = CkScript.Parse(File.ReadAllText("Data/h2o2.inp"));
            // Species IDs come back lower-cased and in file order.
            Assert.Equal(new[] { "h2", "o2", "h", "o", "oh", "h2o", "ho2", "h2o2", "n2", "ar" },
                script.SpeciesSetsCollection.SelectMany(s => s.SpeciesIDs));

            var h2 = script.ThermoSetsCollection.SelectMany(t => t.Thermo7Contracts).Single(t => t.SpeciesID == "h2");
            Assert.Equal(new[] { 200.0, 1000.0 }, h2.Ranges.Select(r => r.Tmin));
            Assert.Equal(2.34433112, h2.Ranges[0].A1, 12);
            Assert.Equal(-950.158922, h2.Ranges[1].A6, 9);

            var reactions = Reactions(script);
            Assert.Equal(23, reactions.Length);
            var oh2 = reactions[1]; // O+H2<=>H+OH 5.080E+04 2.670 6290.0 (cm3/mol/s, cal/mol)
            // 5.08e4 cm3/(mol s) times 1e-6 gives 5.08e-2 in m3 units.
            Assert.Equal(5.08e4 * 1e-6, oh2.Fwd.A, 12);
            Assert.Equal(2.67, oh2.Fwd.B);
            Assert.Equal(6290.0 * CalPerMoleToKelvin, oh2.Fwd.C, 9);
            Assert.True(oh2.IsReversible);

            // This index holds a reaction with a third body M and enhanced efficiencies, where H2O
            // counts 12 times.
            var h2m = reactions[4]; // H2+M<=>H+H+M with efficiencies
            Assert.Contains(h2m.Reagents, r => r.SpeciesID == "m");
            Assert.Equal(12.0, h2m.Enhanced.Single(e => e.SpeciesID == "h2o").Coefficient);

            var falloff = reactions[10]; // H+O2(+M)<=>HO2(+M), LOW and TROE
            Assert.Equal("m", falloff.ThirdBodyID);
            // Zero decimal places, because the scaled factor is about 6.4e8.
            Assert.Equal(6.366e20 * 1e-12, falloff.Low.A, 0);
            Assert.Equal(0.8, falloff.Troe.A);
            // Exactly the two reactions marked DUPLICATE that contain ho2+ho2 must carry the flag.
            Assert.Equal(2, ((CkReaction[])script.ReactionSetsCollection.Single().Reactions.ToArray()).Count(r => r.IsDuplicate && r.Value.Contains("ho2+ho2")));

            var transport = CkTransportSet.Parse(File.ReadAllText("Data/h2o2_tran.dat")).Items.Single(i => i.SpeciesID == "h2o");
            // Geometry index 2 is the non-linear code.
            Assert.Equal(2, transport.GeometryIndex);
            Assert.Equal(572.4, transport.Epsilon);
            Assert.Equal(2.605, transport.Sigma);
            Assert.Equal(1.844, transport.Mu);

            var culture = CultureInfo.CurrentCulture;
            // Under this culture a parser that lower-cased keywords with the current culture would
            // no longer recognize them, so the count must still be 23.
            CultureInfo.CurrentCulture = new CultureInfo("tr-TR"); // "SPECIES" lowers to a dotless i here
            try
            {
                Assert.Equal(23, Reactions(CkScript.Parse(File.ReadAllText("Data/h2o2.inp"))).Length);
            }
            finally
            {
                // Restored in finally, because CurrentCulture belongs to the thread and later
                // tests on it would inherit the Turkish rules.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ReverseOrdersAndSri()
        {
            // KELVINS keeps activation energies as given, so 8000 stays 8000 below.
            var script = CkScript.Parse(Mechanism("KELVINS",
                "H+O2=>O+OH 1.0E+14 0.0 8000.0\n FORD /H 0.5/\n" +
                "O+H2<=>H+OH 2.0E+13 0.0 4000.0\n REV /3.0E+12 0.5 1000.0/\n" +
                "H+H(+M)<=>H2(+M) 1.0E+12 0.0 0.0\n LOW/1.0E+18 -1.0 0.0/\n SRI/0.5 100.0 2000.0/"));
            var reactions = Reactions(script);
            Assert.False(reactions[0].IsReversible);
            Assert.Null(reactions[0].Rev);
            // FORD /H 0.5/ sets the forward order of H.
            Assert.Equal(0.5, reactions[0].Reagents.Single(r => r.SpeciesID == "h").FwdOrder);
            Assert.Equal(8000.0, reactions[0].Fwd.C);
            // The REV factor is scaled by 1e-6 like a forward one.
            Assert.Equal(3.0e12 * 1e-6, reactions[1].Rev.A, 3);
            Assert.Equal(0.5, reactions[1].Rev.B);
            Assert.Equal(100.0, reactions[2].Sri.B);
            Assert.Equal(1.0e18 * 1e-12, reactions[2].Low.A, 0);
        }

        [Fact]
        public void MoleculesUnitsAndFortranExponents()
        {
            var perMolecule = Reactions(CkScript.Parse(Mechanism("MOLECULES", "H+O2<=>O+OH 1.0E-10 0.0 0.0")))[0];
            // MOLECULES multiplies A by Avogadro's number before the 1e-6 scaling, giving about
            // 6.02e7. The tolerance of 7e3 is about 1e-4 relative.
            Assert.Equal(1.0e-10 * 6.02214e23 * 1e-6, perMolecule.Fwd.A, 7e7 * 1e-4);

            // Fortran exponents such as D+13 and d3 must read like E.
            var fortran = Reactions(CkScript.Parse(Mechanism("", "H+O2<=>O+OH 1.5D+13 0.0 1.0d3")))[0];
            Assert.Equal(1.5e13 * 1e-6, fortran.Fwd.A, 3);
            Assert.Equal(1000.0 * CalPerMoleToKelvin, fortran.Fwd.C, 9);
        }

        [Fact]
        public void ThermoDefaultTemperaturesFillBlankFields()
        {
            var thermo = File.ReadAllLines("Data/h2o2.inp").SkipWhile(l => !l.StartsWith("THERMO")).Take(6).ToArray();
            // Blanks the thirty columns from index 45 of the first species line, where its
            // temperatures stand, so the ranges must come from the section defaults: 300, 1000 and
            // 5000.
            thermo[2] = thermo[2].Substring(0, 45) + new string(' ', 30) + thermo[2].Substring(75);
            var script = CkScript.Parse("ELEMENTS H END\nSPECIES H2 END\n" + string.Join("\n", thermo) + "\nEND\n");
            var ranges = script.ThermoSetsCollection.Single().Thermo7Contracts.Single().Ranges;
            Assert.Equal(300.0, ranges[0].Tmin);
            Assert.Equal(1000.0, ranges[1].Tmin);
            Assert.Equal(5000.0, ranges[1].Tmax);
        }

        [Fact]
        public void ErrorsAreReportedWithTheirPositions()
        {
            var badNumber = Assert.Throws<TextFormatException>(() => CkScript.Parse(Mechanism("", "H+O2<=>O+OH 1.0E+13 0.0 0.0\nO+H2<=>H+OH 2.0E+13 x 0.0")));
            Assert.Contains(badNumber.Errors, e => e.InfoType == TextInfoType.Error && e.Fragment.Source[e.Fragment.Index].Line == 5);

            var unknownOption = Assert.Throws<TextFormatException>(() => CkScript.Parse(Mechanism("EVOLTS", "H+O2<=>O+OH 1.0E+13 0.0 0.0")));
            // The fragment value is the adapted, lower-cased text, hence "evolts".
            Assert.Contains(unknownOption.Errors, e => e.Message == "Unknown option" && e.Fragment.Value == "evolts");

            var duplicate = Assert.Throws<TextFormatException>(() => CkScript.Parse(Mechanism("", "H+O2=>O+OH 1.0E+13 0.0 0.0\n REV /1.0E+12 0.0 0.0/ REV /2.0E+12 0.0 0.0/")));
            // A second REV on one reaction is reported instead of overwriting the first.
            Assert.Contains(duplicate.Errors, e => e.Message == "Duplicate entry");

            Assert.Throws<TextFormatException>(() => CkScript.Parse(Mechanism("", "H+H(+M)<=>H2(+M) 1.0E+12 0.0 0.0\n LOW/1.0E+18 -1.0 0.0/\n TROE/0.5 100/"))); // two of three numbers
        }
    }
}
