using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using rentetia.models;

namespace rentetia.dao
{
	/// <summary>
	/// Works in the context that the repository sets in db. Documents come with their parent,
	/// attachments and properties loaded, so they can be read after the context is disposed.
	/// </summary>
	public class DocumentDAO
	{
		public DocumentContext db;

		IQueryable<Document> documents()
		{
			return db.Documents.Include(d => d.Parent).Include(d => d.Attachments).Include(d => d.Properties);
		}

		/// <summary>
		/// The documents directly in the folder, or at the root for null.
		/// </summary>
		public List<Document> list(int? parentFolderId)
		{
			if (parentFolderId.HasValue)
				return documents().Where(d => d.Parent.DocumentID == parentFolderId.Value).ToList();
			return documents().Where(d => d.Parent == null).ToList();
		}

		public List<Document> listAll()
		{
			return documents().ToList();
		}

		public List<Document> listAllFolders(bool rootOnly)
		{
			IQueryable<Document> folders = documents().Where(d => d.IsFolder);
			if (rootOnly)
				folders = folders.Where(d => d.Parent == null);
			return folders.ToList();
		}

		/// <summary>
		/// Null when no document has this id.
		/// </summary>
		public Document findById(int documentId)
		{
			return documents().FirstOrDefault(d => d.DocumentID == documentId);
		}

		public void insert(Document document)
		{
			// The parent is swapped for the copy loaded in this context, so Add does not insert the
			// passed parent as a new row.
			if (document.Parent != null)
				document.Parent = findById(document.Parent.DocumentID);
			db.Documents.Add(document);
			db.SaveChanges();
		}

		/// <summary>
		/// Copies the plain values of document onto the stored one; the parent is changed by the
		/// repository's move methods.
		/// </summary>
		public void update(int documentID, Document document)
		{
			db.Entry(findById(documentID)).CurrentValues.SetValues(document);
			db.SaveChanges();
		}
	}
}
