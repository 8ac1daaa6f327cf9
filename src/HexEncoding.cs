using System;
using System.Collections.Generic;

public static class HexEncoding
{
	/// <summary>
	/// Turns a string of hex digits, two a byte, into bytes. Characters that are not hex digits are
	/// skipped and counted in discarded; an odd last digit is dropped.
	/// </summary>
	public static byte[] GetBytes(string hexString, out int discarded)
	{
		discarded = 0;
		List<char> digits = new List<char>();
		foreach (char c in hexString)
		{
			if (Uri.IsHexDigit(c))
				digits.Add(c);
			else
				discarded++;
		}
		byte[] bytes = new byte[digits.Count / 2];
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] = Convert.ToByte(new string(new char[] { digits[i * 2], digits[i * 2 + 1] }), 16);
		}
		return bytes;
	}
}
