/*
 * Exposes the name and length of a field definition.
 */
namespace XBaseReader;

/// <summary>
/// Interface for accessing field definitions and accessor methods on a class/struct
/// </summary>
public interface IXFieldInfo
{
    string Name { get; }
    int Length { get; }
}
