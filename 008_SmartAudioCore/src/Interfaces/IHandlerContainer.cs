/*
 * Declares a generic container of children of type T, with add, insert at an index, remove, clear,
 * and creation from a Handler.
 */
namespace SmartAudio.Core.Interfaces
{
    public interface IHandlerContainer<T>
    {
        bool AddChildItem(T handler);
        int InserChildItem(T handler, int index);
        bool RemoveChild(T handler);
        bool RemoveAt(int index);
        T CreateChildItem( Handler handler );
        void Clear();
    } 
}
