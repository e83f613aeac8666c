// Stand-in for NGUI: BetterList<T>, a growable list over an exposed buffer.
using System;

public class BetterList<T>
{
    public T[] buffer = new T[0];
    public int size = 0;

    public T this[int i]
    {
        get { return buffer[i]; }
    }

    public void Add(T item)
    {
        if (size == buffer.Length)
        {
            Array.Resize(ref buffer, Math.Max(32, buffer.Length * 2));
        }
        buffer[size++] = item;
    }

    public void Clear()
    {
        size = 0;
    }

    /// <summary>
    /// A copy; NGUI trims and returns its own buffer.
    /// </summary>
    public T[] ToArray()
    {
        var result = new T[size];
        Array.Copy(buffer, result, size);
        return result;
    }
}
