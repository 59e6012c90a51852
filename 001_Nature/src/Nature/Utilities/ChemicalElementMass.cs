/*
 * Looks up an element's full name and standard atomic weight by its symbol, matched without regard
 * to case, through a static dictionary built once. Both public methods go through Find. For an
 * unknown symbol, Find throws ArgumentException instead of returning a default, so a misspelled
 * element fails at the lookup itself. Elements with no standard weight carry a whole number here,
 * e.g. 98 for technetium.
 */
using System;
using System.Collections.Generic;

namespace Nature.Utilities
{
	/// <summary>
	/// The chemical elements a mechanism can name (CHEMKIN's periodic table: also D for deuterium and E for the
	/// electron) with their standard atomic weights in g/mol.
	/// </summary>
	public static class ChemicalElementMass
	{
		/// <summary>
		/// A struct with readonly fields, so an entry read from the table cannot be changed through
		/// the copy handed out.
		/// </summary>
		private struct Element
		{
			public readonly string Name;
			public readonly double Mass;

			public Element(string name, double mass)
			{
				Name = name;
				Mass = mass;
			}
		}

		/// <summary>
		/// Keys are lower-case, but the invariant case-insensitive comparer lets "H", "h", "HE" and
		/// "He" resolve alike, with no culture-specific casing such as the Turkish dotless i. "D"
		/// and "E" resolve to deuterium and the electron. Adding a key twice here would throw on
		/// first use of the class.
		/// </summary>
		private static readonly Dictionary<string, Element> Elements = new Dictionary<string, Element>(StringComparer.InvariantCultureIgnoreCase)
		{
			{ "h", new Element("Hydrogen", 1.008) },
			{ "d", new Element("Deuterium", 2.014101778) },
			{ "e", new Element("Electron", 0.000548579909) },
			{ "he", new Element("Helium", 4.002602) },
			{ "li", new Element("Lithium", 6.94) },
			{ "be", new Element("Beryllium", 9.0121831) },
			{ "b", new Element("Boron", 10.81) },
			{ "c", new Element("Carbon", 12.011) },
			{ "n", new Element("Nitrogen", 14.007) },
			{ "o", new Element("Oxygen", 15.999) },
			{ "f", new Element("Fluorine", 18.998403163) },
			{ "ne", new Element("Neon", 20.1797) },
			{ "na", new Element("Sodium", 22.98976928) },
			{ "mg", new Element("Magnesium", 24.305) },
			{ "al", new Element("Aluminium", 26.9815385) },
			{ "si", new Element("Silicon", 28.085) },
			{ "p", new Element("Phosphorus", 30.973761998) },
			{ "s", new Element("Sulfur", 32.06) },
			{ "cl", new Element("Chlorine", 35.45) },
			{ "ar", new Element("Argon", 39.948) },
			{ "k", new Element("Potassium", 39.0983) },
			{ "ca", new Element("Calcium", 40.078) },
			{ "sc", new Element("Scandium", 44.955908) },
			{ "ti", new Element("Titanium", 47.867) },
			{ "v", new Element("Vanadium", 50.9415) },
			{ "cr", new Element("Chromium", 51.9961) },
			{ "mn", new Element("Manganese", 54.938044) },
			{ "fe", new Element("Iron", 55.845) },
			{ "co", new Element("Cobalt", 58.933194) },
			{ "ni", new Element("Nickel", 58.6934) },
			{ "cu", new Element("Copper", 63.546) },
			{ "zn", new Element("Zinc", 65.38) },
			{ "ga", new Element("Gallium", 69.723) },
			{ "ge", new Element("Germanium", 72.630) },
			{ "as", new Element("Arsenic", 74.921595) },
			{ "se", new Element("Selenium", 78.971) },
			{ "br", new Element("Bromine", 79.904) },
			{ "kr", new Element("Krypton", 83.798) },
			{ "rb", new Element("Rubidium", 85.4678) },
			{ "sr", new Element("Strontium", 87.62) },
			{ "y", new Element("Yttrium", 88.90584) },
			{ "zr", new Element("Zirconium", 91.224) },
			{ "nb", new Element("Niobium", 92.90637) },
			{ "mo", new Element("Molybdenum", 95.95) },
			{ "tc", new Element("Technetium", 98) },
			{ "ru", new Element("Ruthenium", 101.07) },
			{ "rh", new Element("Rhodium", 102.90550) },
			{ "pd", new Element("Palladium", 106.42) },
			{ "ag", new Element("Silver", 107.8682) },
			{ "cd", new Element("Cadmium", 112.414) },
			{ "in", new Element("Indium", 114.818) },
			{ "sn", new Element("Tin", 118.710) },
			{ "sb", new Element("Antimony", 121.760) },
			{ "te", new Element("Tellurium", 127.60) },
			{ "i", new Element("Iodine", 126.90447) },
			{ "xe", new Element("Xenon", 131.293) },
			{ "cs", new Element("Caesium", 132.90545196) },
			{ "ba", new Element("Barium", 137.327) },
			{ "la", new Element("Lanthanum", 138.90547) },
			{ "ce", new Element("Cerium", 140.116) },
			{ "pr", new Element("Praseodymium", 140.90766) },
			{ "nd", new Element("Neodymium", 144.242) },
			{ "pm", new Element("Promethium", 145) },
			{ "sm", new Element("Samarium", 150.36) },
			{ "eu", new Element("Europium", 151.964) },
			{ "gd", new Element("Gadolinium", 157.25) },
			{ "tb", new Element("Terbium", 158.92535) },
			{ "dy", new Element("Dysprosium", 162.500) },
			{ "ho", new Element("Holmium", 164.93033) },
			{ "er", new Element("Erbium", 167.259) },
			{ "tm", new Element("Thulium", 168.93422) },
			{ "yb", new Element("Ytterbium", 173.045) },
			{ "lu", new Element("Lutetium", 174.9668) },
			{ "hf", new Element("Hafnium", 178.49) },
			{ "ta", new Element("Tantalum", 180.94788) },
			{ "w", new Element("Tungsten", 183.84) },
			{ "re", new Element("Rhenium", 186.207) },
			{ "os", new Element("Osmium", 190.23) },
			{ "ir", new Element("Iridium", 192.217) },
			{ "pt", new Element("Platinum", 195.084) },
			{ "au", new Element("Gold", 196.966569) },
			{ "hg", new Element("Mercury", 200.592) },
			{ "tl", new Element("Thallium", 204.38) },
			{ "pb", new Element("Lead", 207.2) },
			{ "bi", new Element("Bismuth", 208.98040) },
			{ "po", new Element("Polonium", 209) },
			{ "at", new Element("Astatine", 210) },
			{ "rn", new Element("Radon", 222) },
			{ "fr", new Element("Francium", 223) },
			{ "ra", new Element("Radium", 226) },
			{ "ac", new Element("Actinium", 227) },
			{ "th", new Element("Thorium", 232.0377) },
			{ "pa", new Element("Protactinium", 231.03588) },
			{ "u", new Element("Uranium", 238.02891) }
		};

		/// <summary>
		/// TryGetValue lets the exception name the missing symbol rather than surface a bare
		/// KeyNotFoundException. A null elementID makes the dictionary throw ArgumentNullException.
		/// </summary>
		private static Element Find(string elementID)
		{
			Element element;
			if (!Elements.TryGetValue(elementID, out element))
				throw new ArgumentException(String.Format("Unknown chemical element '{0}'", elementID), "elementID");
			return element;
		}

		/// <summary>
		/// For example, "fe" or "Fe" gives "Iron".
		/// </summary>
		public static string GetNameByElementID(string elementID)
		{
			return Find(elementID).Name;
		}

		/// <summary>The standard atomic weight, g/mol.</summary>
		public static double GetMassByElementID(string elementID)
		{
			// For example, "C" gives 12.011 and "o" gives 15.999.
			return Find(elementID).Mass;
		}
	}
}
