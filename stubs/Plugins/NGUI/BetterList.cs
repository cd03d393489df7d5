// Stand-in for NGUI's BetterList<T>: a growable array exposing its buffer and size.
using System;
using System.Collections.Generic;

/// <summary>
/// ToArray below returns a fresh copy each call, while NGUI's BetterList.ToArray trims the list and
/// hands back its own buffer.
/// </summary>
public class BetterList<T>
{
	public T[] buffer;
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	void Grow()
	{
		T[] nb = new T[buffer == null ? 32 : Math.Max(buffer.Length << 1, 32)];
		if (buffer != null && size > 0) Array.Copy(buffer, nb, size);
		buffer = nb;
	}

	public void Clear() { size = 0; }

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) Grow();
		buffer[size++] = item;
	}

	public int IndexOf(T item)
	{
		EqualityComparer<T> cmp = EqualityComparer<T>.Default;
		for (int i = 0; i < size; ++i) if (cmp.Equals(buffer[i], item)) return i;
		return -1;
	}

	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size) return;
		--size;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	public T[] ToArray()
	{
		T[] a = new T[size];
		if (size > 0) Array.Copy(buffer, a, size);
		return a;
	}

	public void Sort(Comparison<T> comparer)
	{
		for (int i = 1; i < size; ++i)
		{
			T item = buffer[i];
			int j = i - 1;
			for (; j >= 0 && comparer(buffer[j], item) > 0; --j) buffer[j + 1] = buffer[j];
			buffer[j + 1] = item;
		}
	}
}
