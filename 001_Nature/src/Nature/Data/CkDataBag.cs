/*
 * Builds a data bag from CHEMKIN-style text resources. Each URI is downloaded and parsed on its
 * own task. Results are then unpacked in input order into species lists, atom amounts, thermo
 * data, reactions or transport items.
 */
using Nature.Data.CkMarkup;
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Nature.Data
{
	/// <summary>
	/// A generic bag of CHEMKIN style mechanism markup
	/// </summary>
	public sealed class CkDataBag: DataBag
	{
		public CkDataBag( params Uri[] ckMarkupResources )
		{
			// Null URIs are dropped. ToList starts every download at once instead of one per loop
			// step.
			var contractConstructors = ckMarkupResources.Where( uri => uri != null ).Select( uri =>
				Task.Factory.StartNew<CkTextFragment>( ( ) =>
				{
					// This is a case-insensitive match for "tran" anywhere in the path. For
					// example, ".../Tran.dat" goes to the transport parser and ".../chem.inp" goes
					// to the script parser.
					if( !Regex.IsMatch( uri.AbsolutePath, @"(?xis)tran" ) )
						return Nature.Data.CkMarkup.CkScript.Parse( new WebClient().DownloadString( uri ) );
					else
						return Nature.Data.CkMarkup.CkTransportSet.Parse( new WebClient().DownloadString( uri ) );
				} ) ).ToList();

			foreach( var cci in contractConstructors )
			{
				// Result blocks until that task finishes, so contracts are added in URI order. A
				// failed download or parse is rethrown here.
				this.Add( cci.Result );

				var ckScript = cci.Result as CkScript;
				var ckTransport = cci.Result as CkTransportSet;

				if( ckScript != null )
				{
					// The distinct species IDs from all species sets later filter the atom amounts
					// and give each species its Ordinal.
					var spXlist = ( from i in ckScript.SpeciesSetsCollection
									from j in i.SpeciesIDs
									select j ).Distinct().ToList();
					// pass explicit order of species to the other contracts
					this.Add( new SpeciesListDefinition( spXlist ) );

					foreach( var t7 in from x in ckScript.ThermoSetsCollection
									   from y in x.AtomsPerMoleculeAmounts
									   select y )
						this.Add( t7 );

					foreach( var th7 in from x in ckScript.ThermoSetsCollection
										from y in x.Thermo7Contracts
										select y )
						this.Add( th7 );

					foreach( var r in from x in ckScript.ReactionSetsCollection
									  from y in x.Reactions
									  select y )
						this.Add( r );
				}
				else if( ckTransport != null )
				{
					foreach( var i in ckTransport.Items )
						this.Add( i );
				}
			}
		}
	}
}
