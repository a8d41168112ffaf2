/*
 * Stores documents and folders through Entity Framework. Each method opens its own
 * DocumentContext, binds a DocumentDAO to it through getInstance and disposes it afterwards. The
 * create methods only build unsaved instances with defaults, which callers pass to insert or
 * update. Type marks the kind: 1 for a document, 2 for a folder and 3 for a parent-folder entry.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using rentetia.models;
using rentetia.dao;

namespace rentetia.repository
{
	public class DocumentsRepository
	{

		DocumentDAO getInstance(DocumentContext context)
		{
			DocumentDAO dao = new DocumentDAO();
			dao.db = context;
			return dao;
		}

		public List<models.Document> list(int? parentFolderId)
		{
			using (DocumentContext db = new DocumentContext())
			{
				return getInstance(db).list(parentFolderId);
			}

		}

		public List<models.Document> listAll()
		{
			using (DocumentContext db = new DocumentContext())
			{
				return getInstance(db).listAll();
			}
		}

		public List<models.Document> listAllFolders(bool rootOnly)
		{
			using (DocumentContext db = new DocumentContext())
			{
				return getInstance(db).listAllFolders(rootOnly);
			}
		}

		public void insert(Document doc)
		{
			using (DocumentContext db = new DocumentContext())
			{
				getInstance(db).insert(doc);
			}
		}

		public Document create()
		{
			using (DocumentContext db = new DocumentContext())
			{
				Document newInstance = db.Documents.Create();
				newInstance.Type = 1; //default...
				// An empty collection lets attachments be added before the document is saved.
				if (newInstance.Attachments == null)
					newInstance.Attachments = new List<Attachment>();

				// All three dates start at the current local time and Version starts at 1. The new
				// Guid string gives each instance its own identifier.
				newInstance.DocumentDate = DateTime.Now;
				newInstance.RegisterDate = DateTime.Now;
				newInstance.Version = 1;
				newInstance.Guid = Guid.NewGuid().ToString();
				newInstance.AccessDate = DateTime.Now;
				return newInstance;
			}

		}

		public Document createFolder()
		{
			models.Document newInstance = this.create();
			newInstance.Type = 2;
			newInstance.IsFolder = true;
			return newInstance;
		}

		public Document createParentFolder(int? parentFolderId){

			models.Document newInstance = this.create();
			// This builds a folder entry named [...]. When a parent folder ID is given, it becomes
			// the entry's DocumentID, so the entry carries the target it leads to.
			newInstance.Type = 3;
			newInstance.Name = "[...]";
			newInstance.IsFolder = true;
			if (parentFolderId.HasValue)
				newInstance.DocumentID= parentFolderId.Value;
			return newInstance;
		}



		public void update(int documentID, Document document)
		{
			using (DocumentContext db = new DocumentContext())
			{
				getInstance(db).update(documentID, document);
			}
		}


		public Document findById(int documentId)
		{

			using (DocumentContext db = new DocumentContext())
			{
				return getInstance(db).findById(documentId);
			}
		}

		public void delete(int documentId)
		{
			using (DocumentContext db = new DocumentContext())
			{
				//delete attachments first...
				AttachmentDAO attachmentDao = new AttachmentDAO();
				attachmentDao.db = db;
				// The attachments are removed in their own SaveChanges, so they stay deleted even
				// if the document lookup below fails and throws.
				List<Attachment> atts = attachmentDao.findByDocumentId(documentId);
				foreach (Attachment att in atts)
				{
					db.Entry(att).State = EntityState.Deleted;

				}
				db.SaveChanges();
				Document instance = getInstance(db).findById(documentId);

				if (instance != null)
				{
					db.Entry(instance).State = EntityState.Deleted;
					db.SaveChanges();

				}
				else
					throw new Exception("Document does not exists");
			}
		}

		public void moveDocumentToFolder(Document draggedDocument, Document folder)
		{
			using (DocumentContext db = new DocumentContext())
			{
				// Both documents are reloaded by ID into this context so the Parent change is
				// tracked and saved. The objects passed in are left unchanged.
				draggedDocument = getInstance(db).findById(draggedDocument.DocumentID);
				folder = getInstance(db).findById(folder.DocumentID);
				draggedDocument.Parent = folder;
				db.Entry(draggedDocument).State = EntityState.Modified;
				db.SaveChanges();
			}
		}

		public void moveDocumentToParentFolder(Document draggedDocument, Document folder)
		{
			using (DocumentContext db = new DocumentContext())
			{
				draggedDocument = getInstance(db).findById(draggedDocument.DocumentID);
				folder = getInstance(db).findById(folder.DocumentID);
				// This uses the folder's own parent, which moves the document one level up.
				draggedDocument.Parent = folder.Parent;
				db.Entry(draggedDocument).State = EntityState.Modified;
				db.SaveChanges();
			}
		}		

	}
}
