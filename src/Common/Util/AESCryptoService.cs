/*
 * Encrypts a string to Base64 text and decrypts it back, using Rijndael with a 256-bit key and a
 * 256-bit block. Both methods build an identically configured cipher from the shared key and IV,
 * so only text made by EncryptString round-trips through DecryptString.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Jp.Velrivan.Checker.Common.Util
{
	public static class AESCryptoService
	{
	    /// <summary>
	    /// KeySize is 256 bits, so this and IV_BYTE must each be exactly 32 bytes, or assigning Key
	    /// or IV throws.
	    /// </summary>
	    private static byte[] KEY_BYTE = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_0123456789ABCDEF");
	    private static byte[] IV_BYTE = Encoding.ASCII.GetBytes("IV_PLACEHOLDER_0123456789ABCDEFG");
	    private const int KEY_SIZE = 256;  
	    private const int BLOCK_SIZE = 256;

	    /// <summary>
	    /// 文字列を暗号化する.
	    /// </summary>
	    /// <param name="sourceString">暗号化する文字列.</param>
	    public static String EncryptString(String sourceString) {
	        RijndaelManaged aesCryptor = new RijndaelManaged();
	        aesCryptor.KeySize = KEY_SIZE;
	        aesCryptor.BlockSize = BLOCK_SIZE;
	        aesCryptor.Key = KEY_BYTE;
	        aesCryptor.IV = IV_BYTE;

	        byte[] sourceByte = Encoding.UTF8.GetBytes(sourceString);
	        ICryptoTransform encryptor = aesCryptor.CreateEncryptor();
	        // The default PKCS7 padding rounds up to whole 32-byte blocks: a 5-byte input gives 32
	        // cipher bytes, which Base64 turns into 44 characters.
	        byte[] cipherByte = encryptor.TransformFinalBlock(sourceByte, 0, sourceByte.Length);
	        encryptor.Dispose();
	        return Convert.ToBase64String(cipherByte);
	    }

	    /// <summary>
	    /// 文字列を復号化する.
	    /// </summary>
	    /// <param name="sourceString">暗号化された文字列(Base64).</param>
	    public static String DecryptString(String sourceString) {
	        RijndaelManaged aesCryptor = new RijndaelManaged();
	        aesCryptor.KeySize = KEY_SIZE;
	        aesCryptor.BlockSize = BLOCK_SIZE;
	        aesCryptor.Key = KEY_BYTE;
	        aesCryptor.IV = IV_BYTE;

	        // Input that isn't valid Base64 throws FormatException here, before any decryption is
	        // attempted.
	        byte[] sourceByte = Convert.FromBase64String(sourceString);
	        ICryptoTransform decryptor = aesCryptor.CreateDecryptor();
	        byte[] plainByte = decryptor.TransformFinalBlock(sourceByte, 0, sourceByte.Length);
	        decryptor.Dispose();
	        return Encoding.UTF8.GetString(plainByte);
	    }
	}
}
