/*
 * Links properties to documents and unlinks them by ID. Each request goes to a DocumentPropertyDAO
 * bound to a new DocumentContext, which is disposed once the DAO call returns.
 */
using rentetia.models;
using System.Data.Entity;
using rentetia.dao;

namespace rentetia.repository
{
    public class DocumentPropertyRepository
    {

        /// <summary>
        /// A fresh DAO is made per call, so no context outlives a single operation.
        /// </summary>
        private DocumentPropertyDAO getInstance(DocumentContext context)
        {
            var newInstance = new DocumentPropertyDAO();
            newInstance.db = context;
            return newInstance;
        }

        public void addPropertyToDocument(int documentId, int propertyId)
        {
            using (DocumentContext db = new DocumentContext())
            {
                getInstance(db).addPropertyToDocument(documentId, propertyId);
            }

        }

        public void removePropertyFromDocument(int documentId, int propertyId)
        {
            using (DocumentContext db = new DocumentContext())
            {
                getInstance(db).removePropertyFromDocument(documentId, propertyId);
            }
        }

    }
}
