/*
 * Encrypts and decrypts text with AES. CreateAes stretches the shared secret by PBKDF2 over a
 * fixed salt, so one secret always gives one key. Encryption keeps the random IV that Aes.Create
 * makes, and decryption restores the IV from the prefix.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SyroLio.Utils
{
  /// <summary>
  ///   AES of text with a key derived from a shared secret; the result is Base64 of the IV and the cipher text.
  /// </summary>
  public static class CryptUtils
  {
    private static readonly byte[] Salt = Encoding.ASCII.GetBytes("SyroLio.CryptUtils");

    public static string EncryptStringAES(string plainText, string sharedSecret)
    {
      using (var aes = CreateAes(sharedSecret))
      using (var output = new MemoryStream()) {
        output.Write(aes.IV, 0, aes.IV.Length);
        using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write)) {
          var bytes = Encoding.UTF8.GetBytes(plainText);
          crypto.Write(bytes, 0, bytes.Length);
        }
        // Disposing the CryptoStream above wrote the final padded block; ToArray still works even
        // if that disposal closed the MemoryStream.
        return Convert.ToBase64String(output.ToArray());
      }
    }

    /// <summary>
    ///   The text, or null for no cipher text.
    /// </summary>
    public static string DecryptStringAES(string cipherText, string sharedSecret)
    {
      if (string.IsNullOrEmpty(cipherText)) {
        return null;
      }
      var bytes = Convert.FromBase64String(cipherText);
      using (var aes = CreateAes(sharedSecret)) {
        // A BlockSize of 128 gives a 16-byte IV, the same length that encryption writes first.
        var iv = new byte[aes.BlockSize / 8];
        Array.Copy(bytes, iv, iv.Length);
        aes.IV = iv;
        using (var input = new MemoryStream(bytes, iv.Length, bytes.Length - iv.Length))
        using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
        using (var reader = new StreamReader(crypto, Encoding.UTF8)) {
          return reader.ReadToEnd();
        }
      }
    }

    private static Aes CreateAes(string sharedSecret)
    {
      var aes = Aes.Create();
      // A null secret derives the same key as an empty one; a KeySize of 256 asks for 32 bytes.
      using (var key = new Rfc2898DeriveBytes(sharedSecret ?? string.Empty, Salt)) {
        aes.Key = key.GetBytes(aes.KeySize / 8);
      }
      return aes;
    }
  }
}
