/*
 * reserve gives the expected count, then addPlugin receives each instance.
 */
namespace zenvedor.assembly {
    public interface IAssemblyLoaderCallback<T> {
        void addPlugin(T page);
        void reserve(int amount);
    }
}
