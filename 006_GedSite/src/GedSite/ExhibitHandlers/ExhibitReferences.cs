/*
 * Keeps exhibit references in insertion order while allowing at most one per exhibit ID. The list
 * holds the order, and the dictionary, keyed by Exhibit.ID, detects duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GedSite.ExhibitHandlers
{
  /// <summary>
  /// Collection of exhibit references.
  /// </summary>
  internal sealed class ExhibitReferences : IList<ExhibitReference>
  {
    private readonly List<ExhibitReference> references;
    private readonly Dictionary<int, ExhibitReference> referenceDictionary;

    public ExhibitReferences()
    {
      references = new List<ExhibitReference>(1024);
      referenceDictionary = new Dictionary<int, ExhibitReference>(1024);
    }

    public ExhibitReference this[int index] { get => references[index]; set => references[index] = value; }

    public int Count => references.Count;

    public bool IsReadOnly => false;

    public void Add(ExhibitReference item)
    {
      // TryAdd fails on an ID already present, so the first reference wins; adding a second
      // reference to exhibit 7 leaves Count unchanged.
      if(referenceDictionary.TryAdd(item.Exhibit.ID, item))
        references.Add(item);
    }

    public void Clear()
    {
      references.Clear();
      referenceDictionary.Clear();
    }

    public bool Contains(ExhibitReference item)
    {
      // ExhibitReference does not override Equals, so Contains, IndexOf and Remove match the same
      // instance, not another reference to the same exhibit.
      return references.Contains(item);
    }

    public void CopyTo(ExhibitReference[] array, int arrayIndex)
    {
      references.CopyTo(array, arrayIndex);
    }

    public IEnumerator<ExhibitReference> GetEnumerator()
    {
      return references.GetEnumerator();
    }

    public int IndexOf(ExhibitReference item)
    {
      return references.IndexOf(item);
    }

    public void Insert(int index, ExhibitReference item)
    {
      if(referenceDictionary.TryAdd(item.Exhibit.ID, item))
        references.Insert(index, item);
    }

    public bool Remove(ExhibitReference item)
    {
      if(!references.Remove(item))
        return false;
      referenceDictionary.Remove(item.Exhibit.ID);
      return true;
    }

    public void RemoveAt(int index)
    {
      // The ID is read before RemoveAt so that the dictionary entry dropped is the one for the
      // item still at that index.
      referenceDictionary.Remove(references[index].Exhibit.ID);
      references.RemoveAt(index);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return ((System.Collections.IEnumerable)references).GetEnumerator();
    }
  }
}
