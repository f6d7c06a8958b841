/*
 * Queues tokens in a circular array whose length is a power of two, so positions wrap with a
 * bitwise AND against length minus one. Append adds at the back and doubles the array when full,
 * RemoveFirst drops the front, and ElementAt indexes from the front.
 */
using antlr;

internal class TokenRingBuffer
{
	public void Append(Token p)
	{
		if (this.Count == this.m_buffer.Length)
		{
			this.Grow();
		}
		// Addition binds tighter than &; for example, begin 6, count 3 and length 8 give (6+3)&7 =
		// 1.
		int index = this.m_begin + this.Count & this.m_bufferSize;
		this.m_buffer[index] = p;
		this.Count++;
	}

	public Token ElementAt(int N)
	{
		int index = this.m_begin + N & this.m_bufferSize;
		return this.m_buffer[index];
	}

	private void Grow()
	{
		Token[] tokenArray = new Token[this.m_buffer.Length * 2];
		for (int i = 0; i < this.m_buffer.Length; i++)
		{
			// Copies in queue order through the old mask, before the buffer and mask are replaced.
			tokenArray[i] = this.ElementAt(i);
		}
		this.m_buffer = tokenArray;
		this.m_bufferSize = this.m_buffer.Length - 1;
		this.m_begin = 0;
	}

	private void SetCapacity(int capacity)
	{
		this.m_buffer = new Token[capacity];
		this.m_bufferSize = capacity - 1;
		this.m_begin = 0;
		this.Count = 0;
	}

	public void Reset()
	{
		this.m_begin = 0;
		this.Count = 0;
	}

	public void RemoveFirst()
	{
		this.m_begin = this.m_begin + 1 & this.m_bufferSize;
		this.Count--;
	}

	public TokenRingBuffer(int capacity)
	{
		if (capacity < 0)
		{
			this.SetCapacity(0x10);
		}
		else if (capacity >= 0x3fffffff)
		{
			this.SetCapacity(0x7fffffff);
		}
		else
		{
			int num;
			// Rounds up to a power of two, at least 2; for example, capacity 5 tries 2, 4, 8 and
			// picks 8.
			for (num = 2; num < capacity; num *= 2)
			{
			}
			this.SetCapacity(num);
		}
	}

	private Token[] m_buffer;

	private int m_bufferSize;

	private int m_begin;

	protected internal int Count;
}
