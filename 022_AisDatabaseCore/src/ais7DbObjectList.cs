/*
 * A list of database objects whose string indexer returns the first non-null item whose Name
 * matches ignoring case, or null when none matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AisDatabaseCore
{
	public class ais7DbObjectList : List<ais7DbObject>
	{
		public ais7DbObject this[string name]
		{
			get
			{
				lock (this)
					return this.Where((item) => item != null && item.Name.ToLower() == name.ToLower()).FirstOrDefault();
			}
		}
	}
}
