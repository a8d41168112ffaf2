namespace rentetia.models
{
    /// <summary>
    /// Attachment of a document. DocumentID is the key of ParentDocument, 0 while it has none.
    /// </summary>
    public class Attachment
    {
        public int AttachmentID { get; set; }
        public int DocumentID { get; set; }
        public virtual Document ParentDocument { get; set; }
    }
}
