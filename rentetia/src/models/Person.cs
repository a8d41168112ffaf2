namespace rentetia.models
{
    /// <summary>
    /// Person that an Issue can be assigned to.
    /// </summary>
    public class Person
    {
        public int PersonId { get; set; }
    }
}
