using Nature.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Nature.Data
{
	/// <summary>
	/// DataBag is a generic collection of chemical data contracts (i.e. recipies for the construction of data 
	/// entities) without any bias toward possible modeling approach, e.g. type of gas phase reaction kinetics model 
	/// or type of chemistry mechanism, but generally containing the most comprehensive set of data available from the 
	/// given mechanism source. You can obtain all chemical data entities from their contracts.
	/// </summary>
	public class DataBag : Collection<object>, IContractsHeap
	{
		/// <summary>
		/// The order of steps matters: atoms, then elements, species, thermo and fitting data, then
		/// reactions. Fallback queues receive a live read-only view, so they see only entities
		/// added before them.
		/// </summary>
		public System.Collections.IEnumerable ToEntitiesHeap( ModelSetupInfo filter )
		{
			var entities = new List<object>();
			var readOnlyEntities = new ReadOnlyCollection<object>( entities );

			var excludeSpeciesIDs =
				from i in this.OfType<ISpeciesListDefinition>()
				from j in i.SpeciesIDs
				select j;

			var excludeSpeciesIDsList = excludeSpeciesIDs.Distinct().ToList();

			var atoms = from i in this.OfType<IAtomsPerMoleculeAmount>() select new AtomsPerMoleculeAmount( i );

			// With species list definitions, only atoms of listed species are kept; without them,
			// every species that has atom amounts is used, in first-seen order.
			if( excludeSpeciesIDsList.Any() )
				atoms = atoms.Where( i => excludeSpeciesIDsList.Contains( i.SpeciesID ) );
			else
				excludeSpeciesIDsList =
					( from a in atoms
					  select a.SpeciesID ).Distinct().ToList();

			entities.AddRange( atoms.ToList() );

			var elementsList = ( from a in entities.OfType<AtomsPerMoleculeAmount>()
								 group a by a.ElementID into grp
								 select new ChemicalElement
								 {
									 ElementID = grp.Key,
									 ElementName = ChemicalElementMass.GetNameByElementID( grp.Key ),
									 ElementMolarMass = ChemicalElementMass.GetMassByElementID( grp.Key ),
									 AtomsPerMoleculeAmounts = grp.ToArray()
								 } ).ToList();
			// Element links must exist before the species molar mass sum reads i.Element.
			elementsList.ForEach( i =>
			{
				foreach( var a in i.AtomsPerMoleculeAmounts )
					a.Element = i;
			} );

			entities.AddRange( elementsList.ToList() );

			var speciesList = ( from a in entities.OfType<AtomsPerMoleculeAmount>()
								group a by a.SpeciesID into grp
								select new ChemicalSpecies
								{
									SpeciesID = grp.Key,
									AtomsPerMoleculeAmounts = grp.ToArray(),
									SpeciesMolarMass = grp.Sum( i => i.AtomsPerMolecule * i.Element.ElementMolarMass ),
									Ordinal = excludeSpeciesIDsList.IndexOf( grp.Key )
								} ).OrderBy( i => i.Ordinal ).ToList();

			entities.AddRange( speciesList );

			speciesList.ForEach( currSpecies =>
			{
				foreach( var a in currSpecies.AtomsPerMoleculeAmounts )
					a.Species = currSpecies;

				// SingleOrDefault throws if a species has two thermo contracts; ranges are sorted
				// by Tmin.
				var thermo7 =
					(from t in this.OfType<IThermo7>() where t.SpeciesID == currSpecies.SpeciesID select t ).Select(
						th7 => new Thermo7
						{
							SpeciesID = currSpecies.SpeciesID,
							Species = currSpecies,
							Ranges = th7.Ranges.OrderBy( r => r.Tmin ).ToArray()
						} ).SingleOrDefault();
				if( thermo7 == null )
				{
					// The fallback result is used as is, so it must not be null.
					thermo7 = filter.Thermo7FallBackQueue.Construct( currSpecies.SpeciesID, readOnlyEntities );
					thermo7.Species = currSpecies;
				}

				var fittingParams = (from i in this.OfType<IGasKinParameters>() where i.SpeciesID == currSpecies.SpeciesID select i ).Select( gkp =>
					new GasKinParameters( gkp ) { Species = currSpecies } ).SingleOrDefault();
				if( fittingParams == null )
				{
					fittingParams = filter.GasKinParametersFallBackQueue.Construct( currSpecies.SpeciesID, readOnlyEntities );
					fittingParams.Species = currSpecies;
				}

				currSpecies.Thermo7 = thermo7;
				currSpecies.GasKinParameters = fittingParams;

				entities.Add( thermo7 );
				entities.Add( fittingParams );
			} );

			var availableReagentIDs = new HashSet<string>( speciesList.Select( i => i.SpeciesID ) );
			availableReagentIDs.Add( "m" ); // implicit third body species author abbreviation for CK mechanisms

			var reactionsList =(from r in this.OfType<IChemicalReaction>()
								select new ChemicalReaction(r)).ToList();

			// A reaction is kept only if every reagent and any third body is a known species or
			// "m".
			reactionsList = reactionsList
				.Where( reac => 
					reac.Reagents.All( r => availableReagentIDs.Contains( r.SpeciesID ) ) &&
						( reac.ThirdBodyID == null || availableReagentIDs.Contains( reac.ThirdBodyID ) ) )
				.ToList();

			// Ordinals are positions after filtering, not in the raw contract list.
			if( GetType() == typeof( CkDataBag ) )
			{ 
				// preserve the original ordering of reactions in CK				
				reactionsList.ForEach( r => r.Ordinal = reactionsList.IndexOf( r ) );
			}

			// here the documented behavior is to retain the reaction even if species is missing.
			foreach( var r in reactionsList.SelectMany( i => i.Reagents ) )
				r.Species = speciesList.FirstOrDefault( sp => sp.SpeciesID == r.SpeciesID ); // may result in null

			// for CK mechanisms some 'enhaced by' contracts might refer to the exluded species
			foreach( var enhanced in reactionsList.Where( i => i.Enhanced != null ).SelectMany( i => i.Enhanced ) )
				enhanced.Species = speciesList.FirstOrDefault( sp => sp.SpeciesID == enhanced.SpeciesID );

			foreach( var rlist in reactionsList )
			{
				// Reagents without a resolved species, such as "m", are left out.
				rlist.Species = rlist.Reagents.Where( i => i.Species != null ).Select( i => i.Species ).ToArray();

				rlist.Elements = rlist.Species.SelectMany( sp => sp.AtomsPerMoleculeAmounts ).Select( i => i.Element ).Distinct().ToArray();
			}

			foreach( var enhanced in reactionsList.Where( i => i.Enhanced != null ) )
				enhanced.Enhanced = enhanced.Enhanced.Where( i => i.Species != null );

			foreach( var sp in speciesList )
				sp.Reactions = reactionsList.Where( r => r.Species.Contains( sp ) ).ToArray();

			// Every atom amount has Species set above, so this walk does not hit null.
			foreach( var el in elementsList )
				el.Reactions = el.AtomsPerMoleculeAmounts.SelectMany( i => i.Species.Reactions ).Distinct().ToArray();

			entities.AddRange( reactionsList );

			// The filter makes the final selection of returned entities.
			return filter.ReduceEntitiesSet( entities );
		}

		public void AddRange( params object[] contracts )
		{
			foreach( var i in contracts )
				this.Add( i );
		}
	}
}
