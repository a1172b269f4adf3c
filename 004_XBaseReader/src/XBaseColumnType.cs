/*
 * Maps each column type letter to an enum member whose value is that letter's character code; for
 * example, Number is (int)'N', which is 78, and Character is 67. An integer code therefore
 * converts to the enum with a plain cast. C# does not check such a cast, so a letter outside this
 * list still casts but matches no named member. Comparing a member with a raw code needs a cast
 * back to int or char.
 */
namespace XBaseReader;

/// <summary>
/// Defines the dBase/FoxPro field/column data types
/// </summary>
public enum XBaseColumnType
{
    /// <summary>
    /// Number
    /// In the dbase III/IV memo files, the column type is a number type and holds the number of the memo block
    /// that is used in the dbt file for this entry. The column data is formatted as a string of decimal numbers.
    /// </summary>
    Number = (int)'N',
    /// <summary>
    /// Number (32-bit signed LE)
    /// </summary>
    Int32 = (int)'I',
    /// <summary>
    /// Float Numeric
    /// </summary>
    Float = (int)'F',
    /// <summary>
    /// Currency (8-byte double)
    /// </summary>
    Currency = (int)'Y',
    /// <summary>
    /// Date
    /// </summary>
    Date = (int)'D',
    /// <summary>
    /// Date and time
    /// </summary>
    DateTime = (int)'T',
    /// <summary>
    /// Boolean columns use the code L, which is 76 as an integer.
    /// </summary>
    Boolean = (int)'L',
    /// <summary>
    /// For fields using external .dbt files, the .dbt file contains a block of fields with a block size as
    /// defined in the dbf header.
    /// </summary>
    Memo = (int)'M',
    /// <summary>
    /// Binary
    /// This code has been used for two types of data in Visual dBase and Visual FoxPro:
    /// 1 - Files save binary data in dbf and fpt files. The handling of binary data is language dependent.
    /// With Visual dBase, Visual Basic, and Visual C/C++, field type B data is stored as numeric.
    /// Visual FoxPro generates a series of bytes, so be careful when examining data of this type.
    /// 2 - Microsoft has changed the definition of field type B to denote a memo field that holds double-precision floating point
    /// numbers. However, there is another rare case where a file has a memo block and does not have a type 'M' but a 'B' is used.
    /// This is used for the special case discussed in the xBASE_Issues.md where memo blocks are used to save space for low cardinality character fields.
    /// </summary>
    Binary = (int)'B',
    /// <summary>
    /// General ole
    /// Used for data stored in 10 byte blocks in an external file with extension .dbt for dBase when a memo data type is not
    /// appropriate (e.g., pictures in a personnel file).
    /// </summary>
    General = (int)'G',
    /// <summary>
    /// Character (cp1252, if no LDID)
    /// </summary>
    Character = (int)'C',
}
