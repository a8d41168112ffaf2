/*
 * Creates, inserts, updates and deletes attachments. Each call uses its own DocumentContext, which
 * is disposed when the call returns, and getInstance binds DAOs to that context.
 */
using System;
using rentetia.models;
using rentetia.dao;
using System.Data.Entity;

namespace rentetia.repository
{
	public class AttachmentsRepository
	{

		AttachmentDAO getInstance(DocumentContext context)
		{
			AttachmentDAO dao = new AttachmentDAO();
			dao.db = context;
			return dao;
		}

		public Attachment create()
		{
			using (DocumentContext db = new DocumentContext())
			{
				return db.Attachments.Create();
			}

		}
		public void insert(Attachment entity)
		{

			using (DocumentContext db = new DocumentContext())
			{

				db.Attachments.Add(entity);

				// A positive DocumentID links the attachment to its document on both sides. The
				// document is loaded in this same context, so one SaveChanges stores the link.
				if (entity.DocumentID > 0)
				{
					DocumentDAO documentDao = new DocumentDAO();
					documentDao.db = db;
					models.Document doc = documentDao.findById(entity.DocumentID);
					entity.ParentDocument = doc;
					doc.Attachments.Add(entity);
				}

				db.SaveChanges();
			}
		}
		
		public void delete(int attachmentId)
		{
			using (DocumentContext db = new DocumentContext())
			{
				// A missing ID raises an exception instead of silently doing nothing.
				Attachment instance = getInstance(db).findById(attachmentId);
				if (instance != null)
				{
					db.Entry(instance).State = EntityState.Deleted;
					db.SaveChanges();

				}
				else
					throw new Exception("Attachment does not exist.");
			}
		}
		public void update(Attachment attachment)
		{
			using (DocumentContext db = new DocumentContext())
			{
				getInstance(db).Update(attachment.AttachmentID, attachment);
			}
		}

	}
}
