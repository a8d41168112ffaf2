using System;
using System.Collections.Generic;

namespace rentetia.models
{
    /// <summary>
    /// Document or folder of the store. Type 1 is a document, 2 a folder and 3 the "[...]" entry
    /// that leads back to the parent folder. Parent is the folder that holds it, null at the root.
    /// </summary>
    public class Document
    {
        public int DocumentID { get; set; }
        public string Guid { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        public bool IsFolder { get; set; }
        public int Version { get; set; }
        public DateTime DocumentDate { get; set; }
        public DateTime RegisterDate { get; set; }
        public DateTime AccessDate { get; set; }
        public virtual Document Parent { get; set; }
        public virtual ICollection<Attachment> Attachments { get; set; }
        /// <summary>
        /// The other side of Property.Documents.
        /// </summary>
        public virtual ICollection<Property> Properties { get; set; }
    }
}
