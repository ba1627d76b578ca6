/*
 * A list of scores returned together with their category.
 */
using System.Collections.Generic;

namespace CytaVan.Domain
{
	public class EndlessRetrieveScoresResult
	{
		public List<EndlessScore> scores;
		public string category;
	}
}
