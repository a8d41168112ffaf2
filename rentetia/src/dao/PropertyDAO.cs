using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using rentetia.models;

namespace rentetia.dao
{
	/// <summary>
	/// Works in the context that the repository sets in db. Properties come with their parent and
	/// documents loaded, so they can be read after the context is disposed.
	/// </summary>
	public class PropertyDAO
	{
		public DocumentContext db;

		IQueryable<Property> properties()
		{
			return db.Properties.Include(p => p.Parent).Include(p => p.Documents);
		}

		public List<Property> list()
		{
			return properties().ToList();
		}

		/// <summary>
		/// Null when no property has this id.
		/// </summary>
		public Property findById(int id)
		{
			return properties().FirstOrDefault(p => p.PropertyID == id);
		}

		/// <summary>
		/// Copies the plain values and the parent of entity onto the stored property.
		/// </summary>
		public void update(int id, Property entity)
		{
			Property stored = findById(id);
			db.Entry(stored).CurrentValues.SetValues(entity);
			stored.Parent = entity.Parent == null ? null : findById(entity.Parent.PropertyID);
			db.SaveChanges();
		}
	}
}
