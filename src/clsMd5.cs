using ES2Types;
using UnityEngine;



// ===================================================================================
//
// MD5 C# Code for Unity
//
// ===================================================================================
public sealed class clsMd5
{
	public clsMd5()
	{
		
	}
	
	/// <summary>
	/// Returns a one-way MD5 hash, not ciphertext: sixteen uppercase hex byte pairs joined by
	/// dashes, 47 characters in all.
	/// </summary>
	public string Encrypt(string originalData)
	{
		byte[] data, result;
		
		System.Security.Cryptography.MD5 md5 =
			new System.Security.Cryptography.MD5CryptoServiceProvider();
		
		// Get the bytes with the default encoding.
		data = System.Text.Encoding.Default.GetBytes(originalData);
		result = md5.ComputeHash(data);
		
		// Return the result as a dash separated hex string.
		return System.BitConverter.ToString(result);
	}

}
