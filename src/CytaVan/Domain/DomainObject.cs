/*
 * Gives every domain object a new GUID string as its Id, which JSON serialization leaves out.
 */
using CytaVan.Domain.Observer;
using Newtonsoft.Json;
using System;

namespace CytaVan.Domain {

	public class DomainObject : Observable {

		private string _id;

		[JsonIgnore]
		public string Id {
			get { return _id; }
			set { _id = value; }
		}

		public DomainObject() {
			_id = Guid.NewGuid().ToString();
		}

	}
}
