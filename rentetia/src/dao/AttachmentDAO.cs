using System.Collections.Generic;
using System.Linq;
using rentetia.models;

namespace rentetia.dao
{
	/// <summary>
	/// Works in the context that the repository sets in db.
	/// </summary>
	public class AttachmentDAO
	{
		public DocumentContext db;

		/// <summary>
		/// Null when no attachment has this id.
		/// </summary>
		public Attachment findById(int attachmentId)
		{
			return db.Attachments.Find(attachmentId);
		}

		public List<Attachment> findByDocumentId(int documentId)
		{
			return db.Attachments.Where(a => a.DocumentID == documentId).ToList();
		}

		public void Update(int attachmentId, Attachment attachment)
		{
			db.Entry(findById(attachmentId)).CurrentValues.SetValues(attachment);
			db.SaveChanges();
		}
	}
}
