/*
 * Describes one named field of a record that fills itself from a byte reader.
 */
namespace XBaseReader;

/// <summary>
/// Interface for accessing an individual field/cell within a record/row that was read from a .dbf file.
/// </summary>
public interface IXBaseField
{
    void Read(IByteReader byteReader);
    string Name { get; }
}
