/// <summary>
/// Encrypts and decrypts strings with a key; TEA holds it.
/// </summary>
public interface iTEA
{
	string Encrypt(string Data, string Key);
	string Decrypt(string Data, string Key);
}
