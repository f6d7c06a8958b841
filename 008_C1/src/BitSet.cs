using System;

/// <summary>
/// A class to create and manipulate a fixed-size set of bits.
/// In the string form of the set, element 0 is the right-most character.
/// </summary>
class BitSet
{
	#region Private Constants (1)

	private const int			NBITS_PER_WORD = 32;

	#endregion

	#region Private Fields (2)

	readonly uint[]			m_vaData;
	readonly int				m_nWidth;

	#endregion

	#region Constructors (1)

	/// <summary>
	/// Create a new instance of the BitSet class.
	/// </summary>
	/// <param name="nSize">
	/// The number of bits in the set.
	/// </param>
	public BitSet(int nSize)
	{
		if (nSize < 0)
			throw new ArgumentOutOfRangeException();
		
		m_nWidth = nSize;
		// Rounds up to whole 32-bit words. For example, 33 bits need (31 + 33) / 32 = 2 words, and
		// a zero-size set has no words at all.
		m_vaData = new uint[(NBITS_PER_WORD - 1 + nSize)/NBITS_PER_WORD];
	}

	#endregion

	#region Properties (1)

	/// <summary>
	/// Gets the number of bits in the set.
	/// </summary>
	public int Length
	{
		get
		{
			return m_nWidth;
		}
	}

	#endregion

	#region Indexers (1)

	public bool this[int index]
	{
		get
		{
			// Bit n lives in word n / 32 at position n % 32. For example, bit 37 is bit 5 of word
			// 1.
			return (m_vaData[index/NBITS_PER_WORD] & (1UL << (index % NBITS_PER_WORD))) != 0UL;
		}
		set
		{
			uint mask = 1U << (index % NBITS_PER_WORD);

			if (value)
				m_vaData[index/NBITS_PER_WORD] |= mask;
			else
				m_vaData[index/NBITS_PER_WORD] &= ~mask;
		}
	}

	#endregion

	#region Public Static Methods (1)

	/// <summary>
	/// Joins two sets A and B together.  The bits of B occupy the low
	/// positions of the result and the bits of A follow above them.
	/// </summary>
	/// <param name="A">
	/// First set.
	/// </param>
	/// <param name="B">
	/// Second set.
	/// </param>
	/// <returns>
	/// Joined set.
	/// </returns>
	public static BitSet Concat(BitSet A, BitSet B)
	{
		BitSet M = new BitSet(A.Length+B.Length);
		int cols = B.Length;
		int wordsA = A.m_vaData.Length;
		int wordsB = B.m_vaData.Length;
		int i;
			
		// Copy the second set into the result.

		for (i = 0;  i < wordsB; ++i)
			M.m_vaData[i] = B.m_vaData[i];

		// Append the first set, shifted along by cols bits.

		int shift = cols % NBITS_PER_WORD;

		// When B ends on a word boundary, A's words copy straight into the words after B's.
		if (shift == 0)
		{
			for (i = 0; i < wordsA; ++i)
				M.m_vaData[i+wordsB] = A.m_vaData[i];
		}
		else
		{
			// Otherwise A's bit 0 lands at bit `shift` of B's last word. With B.Length = 40 and
			// A.Length = 30, shift is 8: A's bits 0-23 fill bits 8-31 of word 1, and bits 24-29 go
			// to bits 0-5 of word 2.
			int i2 = NBITS_PER_WORD - shift;
			uint carry = 0;
			
			for (int i3 = M.m_vaData.Length-wordsB, i1 = 0; i1 <= i3; ++i1)
			{
				// The step one past A's last word feeds in zero, so the final carry is still
				// written out.
				uint data = (i1 == wordsA) ? 0U : A.m_vaData[i1];
				// carry >> i2 brings in the top `shift` bits of the previous A word, which did not
				// fit in the word before.
				uint bit = (data << shift) | (carry >> i2);
				// OR rather than assignment keeps the top bits of B already in the shared word.
				// Bits of B's last word above B.Length must be zero here.
				M.m_vaData[wordsB-1+i1] = M.m_vaData[wordsB-1+i1] | bit;
				carry = data;
			}
		}
				
		return M;
	}

	#endregion

	#region Public methods (3)

	public override bool	Equals(object obj)
	{
		if (obj == this)
			return true;

		BitSet rhs = (BitSet)obj;

		if (Length != rhs.Length)
			return false;

		// Sets of equal Length have the same word count, so comparing words compares every bit,
		// including the unused high bits of the last word.
		for (int i = 0; i < m_vaData.Length; ++i)
			if (m_vaData[i] != rhs.m_vaData[i])
				return false;

		return true;
	}

	public override int GetHashCode()
	{
		// XOR of all words, so equal sets hash alike. An empty set has no words and hashes to 0.
		if (m_vaData.Length > 0)
		{
			uint nResult = m_vaData[0];

			for (int i = 1; i < m_vaData.Length; ++i)
				nResult = nResult ^ m_vaData[i];

			return (int)nResult;
		}

		return 0;
	}

	public override string	ToString()
	{
		System.Text.StringBuilder pStr = new System.Text.StringBuilder(m_vaData.Length*NBITS_PER_WORD);

		// Highest index first, so element 0 ends up as the right-most character.
		for (int n = Length-1; n >= 0; --n)
		{
			pStr.Append(this[n] ? '1' : '0');
		}

		return pStr.ToString();
	}

	#endregion
}
