/*
 * Provides two IChemicalKinetics implementations. The null object reports a fixed species count
 * and zero reactions, and all of its calculation methods do nothing. The tabulated wrapper
 * forwards every calculation to an inner kinetics object, with one exception. For explicit
 * temperature dependencies, it samples the inner object once into a temperature table on first use
 * and answers every later call from that table. The table is built under a lock, and reads that
 * find it already built take no lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Nature.Data;
using Nature.Numerics;
using Thermodynamics = Nature.Numerics.ThermodynamicsConstants;

namespace Nature
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	/// <summary>Реализует поведение паттерна Null Object для <see cref="IChemicalKinetics"/>.</summary>
	/// <remarks>Имеет смысл применять при необходимости вставить необязательный слой кинетики.</remarks>
	public class ChemicalKineticsNullObject : IChemicalKinetics
	{
		/// <summary>
		/// Species count reported through Nsp; it is the only state the null object keeps.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int m_nsp = 0;

		/// <summary>Инициализация Null-объекта кинетики с заданным числом компонентов смеси</summary>
		/// <param name="nsp">число компонентов смеси</param>
		public ChemicalKineticsNullObject(int nsp) { m_nsp = nsp; }

		/// <summary>
		/// Takes the species count from the model context, so the null object matches that model's
		/// species.
		/// </summary>
		public ChemicalKineticsNullObject(ModelObject context) { m_nsp = context.Nsp; }

		public int Nsp { get { return m_nsp; } }
		/// <summary>
		/// Reports zero reactions and zero temperature dependencies; ReactionCount follows Nre.
		/// </summary>
		public int Nre { get { return 0; } }
		public int Ntd { get { return 0; } }
		public int ReactionCount { get { return Nre; } }

		/// <summary>
		/// Every calculation is a no-op, so output arrays stay exactly as the caller passed them.
		/// </summary>
		public void CalcReactionExplicitTemperatureDependencies(IdealGasMixture mixture, double[] expTDep)
		{ }
		public void CalcReactionForwardConstants(IdealGasMixture mixture, double[] fwd)
		{ }
		public void CalcReactionReverseConstants(IdealGasMixture mixture, double[] rev)
		{ }
		public void CalcReactionForwardRates(IdealGasMixture mixture, double[] fwd)
		{ }
		public void CalcReactionReverseRates(IdealGasMixture mixture, double[] rev)
		{ }
		public void CalcSpeciesCreationRates(IdealGasMixture mixture, double[] productionRate)
		{ }
		public void CalcSpeciesDestructionRates(IdealGasMixture mixture, double[] consumptionRate)
		{ }
	}

}//of namespace

namespace Nature
{
	using Nature.Numerics;

	internal class ChemicalKineticsTabulated : IChemicalKinetics
	{
		/// <summary>
		/// Wrapped kinetics; every call except explicit temperature dependencies goes to it
		/// unchanged.
		/// </summary>
		public readonly IChemicalKinetics InnerIChemicalKinetics;

		internal ChemicalKineticsTabulated(IChemicalKinetics originalChemicalKinetics)
		{
			InnerIChemicalKinetics = originalChemicalKinetics;
			// Counts are read from the inner object once, at construction.
			Nsp = originalChemicalKinetics.Nsp;
			Nre = originalChemicalKinetics.Nre;
			Ntd = originalChemicalKinetics.Ntd;
		}

		/// <summary>Число химических компонентов</summary>
		public int Nsp { get; private set; }
		/// <summary>Число химических реакций</summary>
		public int Nre { get; private set; }
		/// <summary>Число зависимостей скоростей реакций от формы записи температурного члена</summary>
		public int Ntd { get; private set; }
		public int ReactionCount { get { return Nre; } }

		/// <summary>
		/// Lazily built table of the inner object's explicit temperature dependencies; it is null
		/// until the first request.
		/// </summary>
		private Numerics.Tabulated m_expTemp;

		void IChemicalKinetics.CalcReactionExplicitTemperatureDependencies(IdealGasMixture mixture, double[] expTDep)
		{
			// Once the table exists, calls take this path and never lock.
			if (m_expTemp != null)
			{
				m_expTemp.Approximate(expTDep, mixture.Temperature);
				return;
			}

			// Several threads can reach the lock, but the null-coalescing assignment below keeps
			// only the first table built.
			lock (this)
			{
				// A separate mixture seeded with the model's first species is used for sampling,
				// so building the table never alters the caller's mixture.
				var igm = mixture.Model.CreateIdealGasMixture(mixture.Model.SpeciesIDs[0]);
				// Each sample sets the private mixture to the sample temperature at pressure Pn,
				// then asks the inner kinetics for the Ntd values at that state.
				var func = new VectorFunctionDelegate((_dep, _temp) => { igm.UpdateTP(_temp, Thermodynamics.Pn); InnerIChemicalKinetics.CalcReactionExplicitTemperatureDependencies(igm, _dep); });
				// A table is created only if no other thread has stored one meanwhile.
				m_expTemp = m_expTemp ?? new Numerics.Tabulated(func, Ntd, 100, 10000, 0.01);
			}

			m_expTemp.Approximate(expTDep, mixture.Temperature);
		}
		void IChemicalKinetics.CalcReactionForwardConstants(IdealGasMixture mixture, double[] fwd)
		{
			InnerIChemicalKinetics.CalcReactionForwardConstants(mixture, fwd);
		}
		void IChemicalKinetics.CalcReactionReverseConstants(IdealGasMixture mixture, double[] rev)
		{
			InnerIChemicalKinetics.CalcReactionReverseConstants(mixture, rev);
		}
		void IChemicalKinetics.CalcReactionForwardRates(IdealGasMixture mixture, double[] forwardRate)
		{
			InnerIChemicalKinetics.CalcReactionForwardRates(mixture, forwardRate);
		}
		void IChemicalKinetics.CalcReactionReverseRates(IdealGasMixture mixture, double[] reverseRate)
		{
			InnerIChemicalKinetics.CalcReactionReverseRates(mixture, reverseRate);
		}
		void IChemicalKinetics.CalcSpeciesCreationRates(IdealGasMixture mixture, double[] creationRate)
		{
			InnerIChemicalKinetics.CalcSpeciesCreationRates(mixture, creationRate);
		}
		void IChemicalKinetics.CalcSpeciesDestructionRates(IdealGasMixture mixture, double[] destructionRate)
		{
			InnerIChemicalKinetics.CalcSpeciesDestructionRates(mixture, destructionRate);
		}
	}

}//of namespace
