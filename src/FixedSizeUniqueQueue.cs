/*
 * Bounded list with no duplicates: the newest item sits at the front, and the oldest items at the
 * back are dropped whenever Count exceeds MaxSize. Enqueuing an item that is already present moves
 * it to the front instead of adding a copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class FixedSizeUniqueQueue<T>
{
	private readonly object syncObj = new object();

	private LinkedList<T> items;

	public int MaxSize { get; private set; }

	public int Count
	{
		get
		{
			return this.items.Count;
		}
	}

	public FixedSizeUniqueQueue(int size)
	{
		MaxSize = size;
		this.items = new LinkedList<T>();
	}

	public FixedSizeUniqueQueue(T[] original, int length)
		: this(length)
	{
		// Array.Reverse reorders the caller's array in place. Enqueuing the reversed array with
		// AddFirst leaves original[0] at the front, and trimming keeps the first length entries:
		// [a,b,c] with length 2 gives [a,b].
		Array.Reverse((Array)original);
		for (int i = 0; i < original.Length; i++)
		{
			Enqueue(original[i]);
		}
	}

	public void Resize(int newSize)
	{
		MaxSize = newSize;
		FlushObjects();
	}

	public bool Contains(T obj)
	{
		return items.Contains(obj);
	}

	public void Enqueue(T obj)
	{
		LinkedListNode<T> linkedListNode = items.Find(obj);
		if (linkedListNode == null)
		{
			items.AddFirst(obj);
		}
		else
		{
			items.Remove(obj);
			items.AddFirst(linkedListNode);
		}
		FlushObjects();
	}

	public T PeekFirst()
	{
		if (items.Count == 0)
		{
			throw new InvalidOperationException("Queue is empty");
		}
		return items.First.Value;
	}

	public T PeekLast()
	{
		if (items.Count == 0)
		{
			throw new InvalidOperationException("Queue is empty");
		}
		return items.Last.Value;
	}

	public bool Remove(T obj)
	{
		return this.items.Remove(obj);
	}

	/// <summary>
	/// Takes from the back, which holds the least recently enqueued item.
	/// </summary>
	public T Dequeue()
	{
		if (items.Count == 0)
		{
			throw new InvalidOperationException("Queue is empty");
		}
		LinkedListNode<T> last = items.Last;
		items.RemoveLast();
		return last.Value;
	}

	public T[] ToArray()
	{
		T[] array = new T[items.Count];
		items.CopyTo(array, 0);
		return array;
	}

	private void FlushObjects()
	{
		lock (syncObj)
		{
			while (items.Count > MaxSize)
			{
				Dequeue();
			}
		}
	}

	public IEnumerator<T> GetEnumerator()
	{
		return (IEnumerator<T>)items.GetEnumerator();
	}
}
