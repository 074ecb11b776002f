using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts text with AES-GCM under a key made from the given key string, and writes it as Base64
/// so it can be kept in PlayerPrefs or as the text of an XML element. Decrypt throws a
/// CryptographicException when the key is wrong or the text was changed.
/// </summary>
public class EnDec
{
    const int NonceSize = 12, TagSize = 16;

    public string Encrypt(string plain, string key)
    {
        byte[] data = Encoding.UTF8.GetBytes(plain);
        byte[] output = new byte[NonceSize + TagSize + data.Length];
        Span<byte> nonce = output.AsSpan(0, NonceSize);
        RandomNumberGenerator.Fill(nonce);
        using (AesGcm aes = new AesGcm(KeyBytes(key), TagSize))
        {
            aes.Encrypt(nonce, data, output.AsSpan(NonceSize + TagSize), output.AsSpan(NonceSize, TagSize));
        }
        return Convert.ToBase64String(output);
    }

    public string Decrypt(string cipher, string key)
    {
        byte[] input = Convert.FromBase64String(cipher);
        byte[] data = new byte[input.Length - NonceSize - TagSize];
        using (AesGcm aes = new AesGcm(KeyBytes(key), TagSize))
        {
            aes.Decrypt(input.AsSpan(0, NonceSize), input.AsSpan(NonceSize + TagSize), input.AsSpan(NonceSize, TagSize), data);
        }
        return Encoding.UTF8.GetString(data);
    }

    static byte[] KeyBytes(string key)
    {
        return SHA256.HashData(Encoding.UTF8.GetBytes(key));
    }
}
