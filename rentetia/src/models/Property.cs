using System.Collections.Generic;

namespace rentetia.models
{
    /// <summary>
    /// Property that documents can carry. Properties nest under a Parent property.
    /// </summary>
    public class Property
    {
        public int PropertyID { get; set; }
        public virtual Property Parent { get; set; }
        public virtual ICollection<Document> Documents { get; set; }
    }
}
