using ES2Types;
using UnityEngine;

/// <summary>
/// Turns ASCII text into lowercase hex and back, using a TEA-style cipher on 8-byte blocks keyed by
/// the MD5 of the key string.
/// </summary>
public sealed class TEA : iTEA
{
	// -----------------------------------------------------------------------------------
	// Type constructor code
	// -----------------------------------------------------------------------------------
	public TEA()
	{

	}
	// -----------------------------------------------------------------------------------
	// Public functions defined by iTEA
	// -----------------------------------------------------------------------------------
	public string Encrypt(string Data,string Key)
	{
		// Any failure is logged and returns an empty string, which callers cannot tell apart from
		// encrypting empty text.
		try
		{
			// MD5 gives dash-separated hex, so any key string becomes four uints once FormatKey
			// drops the dashes.
			clsMd5 md5 = new clsMd5();
			
			// Make the key.
			uint[] uiKey = FormatKey(md5.Encrypt(Key));
			
			// Get the data.
			byte[] bData = System.Text.Encoding.ASCII.GetBytes(Data);
			
			// Data was read as ASCII, so characters outside ASCII become '?' and do not survive a
			// round trip.
			string strResult = string.Empty;
			
			// Verify size is multiple of 8 bytes.
			if (bData.Length % 8 != 0)
			{
				// Pad the buffer up to the next multiple of 8 bytes.
				int x=bData.Length;
				// Rounds the length up to a multiple of 8. Example: 13 becomes 16.
				while(x%8!=0){x++;}
				
				// Copy the array.
				bData = (byte[])ArrayHelper.ReDimPreserve(bData, x);
			}
			
			// Make the array of value used in the encyption.
			uint[] v = new uint[2];
			// Loop through and encrypt the array.
			for (int x = 0; x < bData.Length; x += 8)
			{
				// Bytes are packed little-endian, and Decrypt unpacks them the same way, so both
				// must change together.
				v[0] = ConvertBytesToUInt(bData[x + 0], bData[x + 1], bData[x + 2], bData[x + 3]);
				v[1] = ConvertBytesToUInt(bData[x + 4], bData[x + 5], bData[x + 6], bData[x + 7]);
				// Encrypt the data.
				code(v, uiKey);
				// Each 8-byte block yields 16 hex characters. Example: 5 input bytes give 16
				// characters and 9 give 32.
				strResult += ConvertUIntToHexString(v[0]) + ConvertUIntToHexString(v[1]);
			}
			return strResult;
		}
		catch(System.Exception exc)
		{
			// Debug.
			Debug.LogError(exc.Message);
			return string.Empty;
		}
	}
	
	/// <summary>
	/// <para>Decrypt the data.</para>
	/// </summary>
	/// <param name="Data" type="string">Data to decrypt</param>
	/// <param name="Key" type="string">Key to decrypt with</param>
	/// <returns type="string" />
	public string Decrypt(string Data,string Key)
	{
		// Failures are logged and return an empty string.
		try
		{
			clsMd5 md5 = new clsMd5();
			
			// Make the key.
			uint[] uiKey = FormatKey(md5.Encrypt(Key));
			
			// Get the data.
			int count = 0;
			// Data must be the hex text Encrypt produced, 16 characters per block.
			byte[] bData = HexEncoding.GetBytes(Data, out count);
			
			string strResult = string.Empty;
			
			// Verify size is multiple of 8 bytes.
			if (bData.Length % 8 != 0)
			{
				// Pad the buffer up to the next multiple of 8 bytes.
				uint x=(uint)bData.Length;
				while(x%8!=0){x++;}
				
				// Copy the array.
				bData = (byte[])ArrayHelper.ReDimPreserve(bData, (int)x);
			}
			
			// Make the array of value used in the decryption.
			uint[] v = new uint[2];
			// Loop through and decrypt the array.
			for (int x = 0; x < bData.Length; x += 8)
			{
				v[0] = ConvertBytesToUInt(bData[x + 0], bData[x + 1], bData[x + 2], bData[x + 3]);
				v[1] = ConvertBytesToUInt(bData[x + 4], bData[x + 5], bData[x + 6], bData[x + 7]);
				// Decrypt the data.
				decode(v, uiKey);
				// Each byte becomes one char from 0 to 255. Every NUL is removed afterwards,
				// including real ones, so text containing NUL does not round-trip.
				strResult += ConvertUIntToString(v[0]) + ConvertUIntToString(v[1]);
			}
			// Return the value.
			// Use replace so it does not put the extra null hex values into the string.
			return strResult.Replace("\x00", string.Empty);
		}
		catch(System.Exception exc)
		{
			// Debug.
			Debug.LogError(exc.Message);
			return string.Empty;
		}
	}
	// -----------------------------------------------------------------------------------
	// Internal functions of the TEA class
	// -----------------------------------------------------------------------------------
	private void code(uint[] v, uint[] k)
	{
		uint v0 = v[0];
		uint v1 = v[1];
		uint sum = 0;
		// code and decode must share this delta and round count, or stored data no longer
		// decrypts.
		uint delta = 0x9e3779b9;
		// The final value of sum after all rounds.
		uint other = (delta<<3);
		
		// Because delta is odd, sum reaches delta<<3 only after exactly 8 additions, so this runs
		// 8 rounds.
		while (sum != other)
		{
			// C# binds + tighter than ^, so this is (shifts + v1) ^ (sum + key word). decode must
			// group it identically.
			v0 = v0 + (((v1<<4) ^ (v1>>5)) + v1 ^ sum + k[sum & 3]);
			sum = sum + delta;
			v1 = v1 + (((v0<<4)^ (v0>>5)) + v0 ^ sum + k[((sum>>11) & 03)]);
		}
		v[0] = v0;
		v[1] = v1;
	}
	private void decode(uint[] v, uint[] k)
	{
		uint v0 = v[0];
		uint v1 = v[1];
		uint delta = 0x9e3779b9;
		// Starts where code's sum ended and steps back 8 times, reaching zero only after the last
		// round.
		uint sum=(delta<<3);
		
		while (sum > 0)
		{
			// Undoes code's steps in reverse order: v1 first, then sum, then v0.
			v1 = v1 - (((v0<<4)^ (v0>>5)) + v0 ^ sum + k[((sum>>11) & 03)]);
			sum = sum - delta;
			v0 = v0 - (((v1<<4) ^ (v1>>5)) + v1 ^ sum + k[sum & 3]);
		}
		v[0] = v0;
		v[1] = v1;
	}
	// Helper conversion functions.
	private string ConvertUIntToString(uint Input)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		// Low byte first, matching ConvertBytesToUInt.
		sb.Append((char)(Input&0xFF));
		sb.Append((char)((Input>>8)&0xFF));
		sb.Append((char)((Input>>16)&0xFF));
		sb.Append((char)((Input>>24)&0xFF));
		return sb.ToString();
	}
	private string ConvertUIntToHexString(uint Input)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append(ConvertByteToHex((byte)(Input&0xFF)));
		sb.Append(ConvertByteToHex((byte)((Input>>8)&0xFF)));
		sb.Append(ConvertByteToHex((byte)((Input>>16)&0xFF)));
		sb.Append(ConvertByteToHex((byte)((Input>>24)&0xFF)));
		return sb.ToString();
	}
	private string ConvertByteToHex(byte bByte)
	{
		string result = string.Empty;
		int test = (int)bByte;
		// Always two lowercase hex digits. Example: 10 gives "0a".
		result += string.Format("{0:x2}", System.Convert.ToUInt32(test.ToString()));
		return result;
	}
	private uint ConvertStringToUInt_OLD(string Input)
	{
		uint Result = Input[0];
		Result += ((uint)Input[1]) << 8;
		Result += ((uint)Input[2]) << 16;
		Result += ((uint)Input[3]) << 24;
		return Result;
	}
	private uint ConvertHexStringToUInt(string Input)
	{
		int count = 0;
		// Only the first four bytes are read, which an 8-character hex chunk supplies exactly.
		byte[] bData = HexEncoding.GetBytes(Input, out count);

		// Convert the bytes to uints.
		uint Result = bData[0];
		Result += ((uint)bData[1]) << 8;
		Result += ((uint)bData[2]) << 16;
		Result += ((uint)bData[3]) << 24;
		return Result;

	}
	private uint ConvertBytesToUInt(byte a, byte b, byte c, byte d)
	{
		uint Result;
		
		// Example: bytes 01, 02, 03, 04 give 0x04030201.
		Result = (uint)((char)a);
		Result += (((uint)((char)b)) << 8);
		Result += (((uint)((char)c)) << 16);
		Result += (((uint)((char)d)) << 24);

		return Result;
	}
	// Make the key the right format.
	private uint[] FormatKey(string Key)
	{
		// Verify the key is greater than 1 char. Can't complain about it being too large.
		// Because we will make sure it is the right size.
		if (Key.Length == 0) {throw new System.ArgumentException("Key must be between 1 and 16 characters in length");} // Key was too short.

		// Remove the dashes.
		Key = Key.Replace("-", string.Empty);

		// Make sure it is 128 bits long.
		Key = Key.PadRight(32, ' ').Substring(0, 32);

		// Make the array.
		uint[] uiResult = new uint[4];

		// Need to have a way to insert the data.
		int x = 0;

		// Convert the string into a uint.
		for (int c = 0; c < Key.Length; c += 8)
		{
			// Convert the string into a int.
			uiResult[x++] = ConvertHexStringToUInt(Key.Substring(c, 8));
		}

		// Return the value.
		return uiResult;
	}

}
