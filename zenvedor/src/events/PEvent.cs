/*
 * Declares an event with a read-only Name and a settable integer ObjectId.
 */
namespace zenvedor.events {
    public interface PEvent {
        string Name { get; }
        int ObjectId { get; set; }
    }
}
