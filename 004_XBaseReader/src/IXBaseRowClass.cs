/*
 * Declares a typed row object that is filled with values from a record.
 */
namespace XBaseReader
{
    public interface IXBaseRowClass
    {
        int ID { get; }
        bool Skip { get; }

        void LoadValues(IXBaseRecord xbRecord);
    }
}
