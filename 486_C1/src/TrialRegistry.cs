/*
 * Records when trials started, keyed by product Guid, with Guid.Empty for the overall trial. Each
 * start time is encoded inside a random-looking Guid by CreateStamp and recovered by ReadStamp.
 * Snapshot converts the whole map to and from text, one "key:stamp" line per entry in Guid "N"
 * form.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal class TrialRegistry
{
	private Dictionary<Guid, Guid> entries = new Dictionary<Guid, Guid>();

	public string Snapshot
	{
		get
		{
			return Serialize();
		}
		set
		{
			Deserialize(value);
		}
	}

	/// <summary>
	/// Only the first call sets a start; later calls keep the stored stamp.
	/// </summary>
	public void EnsureTrialStart()
	{
		if (!entries.ContainsKey(Guid.Empty))
		{
			entries[Guid.Empty] = CreateStamp();
		}
	}

	public DateTimeOffset? GetTrialStart()
	{
		if (entries.TryGetValue(Guid.Empty, out var value))
		{
			return ReadStamp(value);
		}
		return null;
	}

	public void EnsureStart(Guid productId)
	{
		if (!entries.ContainsKey(productId))
		{
			entries[productId] = CreateStamp();
		}
	}

	public DateTimeOffset? GetStart(Guid productId)
	{
		if (entries.TryGetValue(productId, out var value))
		{
			return ReadStamp(value);
		}
		return null;
	}

	public string Serialize()
	{
		using StringWriter stringWriter = new StringWriter();
		foreach (KeyValuePair<Guid, Guid> item in entries)
		{
			stringWriter.WriteLine($"{item.Key:N}:{item.Value:N}");
		}
		return stringWriter.ToString();
	}

	/// <summary>
	/// Clears existing entries first. Lines that do not start with two Guid parts in "N" form are
	/// skipped, a repeated key keeps its last stamp, and null text gives an empty registry.
	/// </summary>
	public void Deserialize(string text)
	{
		entries.Clear();
		using StringReader stringReader = new StringReader(text ?? string.Empty);
		string line = stringReader.ReadLine();
		while (line != null)
		{
			line = line.Trim();
			string[] array = line.Split(new char[1] { ':' }, StringSplitOptions.RemoveEmptyEntries);
			if (array.Length >= 2 && Guid.TryParseExact(array[0], "N", out var key) && Guid.TryParseExact(array[1], "N", out var stamp))
			{
				entries[key] = stamp;
			}
			line = stringReader.ReadLine();
		}
	}

	/// <summary>
	/// Starts from a random Guid and keeps its even-indexed bytes. For each i from 0 to 7, byte 2i
	/// is XORed with byte i of the current Unix seconds, rotated left by i bits, inverted and
	/// stored at 2i+1.
	/// </summary>
	private static Guid CreateStamp()
	{
		Guid result = Guid.NewGuid();
		byte[] bytes = result.ToByteArray();
		byte[] timeBytes = BitConverter.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		for (int i = 0; i < 8; i++)
		{
			byte b = bytes[i * 2];
			b ^= timeBytes[i];
			b = (byte)((b << i) | (b >> 8 - i));
			bytes[i * 2 + 1] = b;
			bytes[i * 2 + 1] ^= 255;
		}
		return new Guid(bytes);
	}

	/// <summary>
	/// Undoes CreateStamp: each odd byte is inverted, rotated right by i and XORed with the even
	/// byte before it, giving back the eight bytes of the Unix seconds value.
	/// </summary>
	private static DateTimeOffset? ReadStamp(Guid stamp)
	{
		byte[] bytes = stamp.ToByteArray();
		byte[] array = new byte[8];
		for (int i = 0; i < 8; i++)
		{
			byte b = bytes[i * 2 + 1];
			b ^= 255;
			b = (byte)((b >> i) | (b << 8 - i));
			array[i] = (byte)(b ^ bytes[i * 2]);
		}
		return DateTimeOffset.FromUnixTimeSeconds(BitConverter.ToInt64(array, 0));
	}
}
