/*
 * Delegate signatures for object filters, comparisons, choosing between two items, and
 * parameterless callbacks.
 */
namespace LorroMex.Helper
{
    public delegate bool FilterDelegate(object elem);
    public delegate int  CompareDelegate(object elem1, object elem2);
    public delegate object SelectEqualItemDelegate(object item1, object item2);
    public delegate void Callback();
}
