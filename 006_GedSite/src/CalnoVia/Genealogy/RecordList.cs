using System.Collections;

namespace CalnoVia.Genealogy;

/// <summary>
/// Records kept in the order they were added and found by ID.
/// </summary>
public class RecordList<T> : IEnumerable<T> where T : class, IHasID
{
	private readonly List<T> _items = new List<T>();
	private readonly Dictionary<int, T> _byID = new Dictionary<int, T>();

	public int Count => _items.Count;

	/// <summary>The highest ID added (0 when empty).</summary>
	public int HighestID { get; private set; }

	/// <summary>Gets the record with the ID; throws when there is none.</summary>
	public T this[int id] => GetItem(id);

	public void Add(T item)
	{
		if (_byID.ContainsKey(item.ID))
		{
			_items.Remove(_byID[item.ID]);
		}
		_byID[item.ID] = item;
		_items.Add(item);
		if (item.ID > HighestID)
		{
			HighestID = item.ID;
		}
	}

	public void Clear()
	{
		_items.Clear();
		_byID.Clear();
		HighestID = 0;
	}

	public T GetItem(int id)
	{
		if (_byID.TryGetValue(id, out T item))
		{
			return item;
		}
		throw new KeyNotFoundException(typeof(T).Name + " " + id + " not found");
	}

	public T? GetItemOrNull(int id)
	{
		_byID.TryGetValue(id, out T item);
		return item;
	}

	public bool TryGetItem(int id, out T item) => _byID.TryGetValue(id, out item);

	public bool Contains(int id) => _byID.ContainsKey(id);

	public List<T> ToList() => new List<T>(_items);

	public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

	IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
}
