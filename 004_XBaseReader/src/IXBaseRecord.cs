/*
 * Declares what a parsed table row exposes: a read step from a binary stream, its deletion state,
 * its fields in list order, and a record number.
 */
using System.Collections.Generic;
using System.IO;
namespace XBaseReader;

/// <summary>
/// Interface for accessing a record/row read from a .dbf file.
/// </summary>
public interface IXBaseRecord
{
    bool Read(BinaryReader binaryReader);

    bool IsDeleted { get; }

    List<IXBaseField> Fields { get; }

    int RecordNumber { get; }

    /// <summary>
    /// Gets the user-assigned object that we may have created for this record, if any
    /// </summary>
    object UserObject { get; }
}
