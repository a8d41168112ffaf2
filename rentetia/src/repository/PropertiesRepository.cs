/*
 * Creates, inserts, lists, looks up and updates properties, which may have a parent property. Each
 * call uses its own DocumentContext, disposed at the end of the call.
 */
using System.Collections.Generic;
using System.Data.Entity;
using rentetia.models;
using rentetia.dao;

namespace rentetia.repository
{
	public class PropertiesRepository
	{

		PropertyDAO getInstance(DocumentContext context)
		{
			PropertyDAO dao = new PropertyDAO();
			dao.db = context;
			return dao;
		}

		public Property create()
		{
			using (DocumentContext db = new DocumentContext())
			{
				return db.Properties.Create();
			}

		}
		public void insert(Property entity)
		{

			using (DocumentContext db = new DocumentContext())
			{
				// The given parent is swapped for the one loaded in this context. Otherwise Add
				// would also mark the detached parent as new and insert it again.
				if (entity.Parent != null)
				{
					Property parentProperty = getInstance(db).findById(entity.Parent.PropertyID);
					entity.Parent = parentProperty;
				}
				db.Properties.Add(entity);


				db.SaveChanges();
			}

		}

		public List<Property> list()
		{
			using (DocumentContext db = new DocumentContext())
			{
				return getInstance(db).list();
			}
		}

		public Property findById(int id)
		{
			using (DocumentContext db = new DocumentContext())
			{
				Property instance = getInstance(db).findById(id);
				// Callers get an empty Documents list instead of null, so they can iterate or add
				// without a check.
				if (instance.Documents == null)
					instance.Documents = new List<Document>();
				return instance;
			}
		}
		public void update(int id, Property entity)
		{
			using (DocumentContext db = new DocumentContext())
			{
				getInstance(db).update(id, entity);
			}
		}
	}
}
