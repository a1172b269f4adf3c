using System.Collections;

namespace CalnoVia.Genealogy.Criteria;

/// <summary>A fixed number of flags, all false at first, such as the people already chosen, by ID.</summary>
public sealed class BooleanBitArray
{
	private readonly BitArray _bits;

	public BooleanBitArray(int length)
	{
		_bits = new BitArray(length);
	}

	public bool this[int index]
	{
		get => _bits[index];
		set => _bits[index] = value;
	}
}
