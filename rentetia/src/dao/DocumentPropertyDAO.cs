using rentetia.models;

namespace rentetia.dao
{
	/// <summary>
	/// Links documents and properties in the context that the repository sets in db.
	/// </summary>
	public class DocumentPropertyDAO
	{
		public DocumentContext db;

		Document findDocument(int documentId)
		{
			DocumentDAO documentDao = new DocumentDAO();
			documentDao.db = db;
			return documentDao.findById(documentId);
		}

		public void addPropertyToDocument(int documentId, int propertyId)
		{
			findDocument(documentId).Properties.Add(db.Properties.Find(propertyId));
			db.SaveChanges();
		}

		public void removePropertyFromDocument(int documentId, int propertyId)
		{
			findDocument(documentId).Properties.Remove(db.Properties.Find(propertyId));
			db.SaveChanges();
		}
	}
}
