// Stand-in for NGUI's BetterList<T>: a growing list that gives its items as an array.
using System;

public class BetterList<T>
{
    T[] buffer = new T[8];
    int size;

    public void Add(T item)
    {
        if (size == buffer.Length)
        {
            Array.Resize(ref buffer, buffer.Length * 2);
        }
        buffer[size++] = item;
    }

    public T[] ToArray()
    {
        T[] arr = new T[size];
        Array.Copy(buffer, arr, size);
        return arr;
    }
}
