/*
 * Encrypts a string with AES and returns Base64, and reverses that. Both methods derive the key
 * and IV the same way, from the fixed secret and salt through PBKDF2, so output from one can be
 * read by the other. Decryption returns an empty string on short or failing input.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
	public static class Aes
	{
		private static readonly string constSalt = "<salt>";
		private static readonly string constSecret = "<secret>";

		public static string Encrypt_AES(string input)
		{
			byte[] inbuff = Encoding.UTF8.GetBytes(input);
			byte[] salt = Encoding.UTF8.GetBytes(constSalt);
			var aes = new AesManaged();

			var rfc = new Rfc2898DeriveBytes(constSecret, salt);

			// For AES the first legal block size tops out at 128 bits and the key size at 256, so
			// 32 key bytes and then 16 IV bytes are drawn.
			aes.BlockSize = aes.LegalBlockSizes[0].MaxSize;
			aes.KeySize = aes.LegalKeySizes[0].MaxSize;

			// The key is drawn before the IV from one derivation stream, and swapping the two
			// would give different bytes.
			aes.Key = rfc.GetBytes(aes.KeySize / 8);
			aes.IV = rfc.GetBytes(aes.BlockSize / 8);

			var objICryptoTransform = aes.CreateEncryptor();

			using (var memstream = new MemoryStream())
			{
				using (var stream = new CryptoStream(memstream, objICryptoTransform, CryptoStreamMode.Write))
				{
					stream.Write(inbuff, 0, inbuff.Length);
					// Closing flushes the final padded block into memstream before ToArray reads
					// it.
					stream.Close();
				}

				byte[] encbuff = memstream.ToArray();

				return Convert.ToBase64String(encbuff);
			}
		}

		public static string Decrypt_AES(string input)
		{
			try
			{
				// Input of ten characters or fewer, and any exception such as bad Base64 or wrong
				// padding, gives an empty string.
				if (input.Length > 10)
				{
					byte[] enbuff = Convert.FromBase64String(input);
					byte[] salt = Encoding.UTF8.GetBytes(constSalt);
					AesManaged aes = new AesManaged();

					var rfc = new Rfc2898DeriveBytes(constSecret, salt);

					aes.BlockSize = aes.LegalBlockSizes[0].MaxSize;

					aes.KeySize = aes.LegalKeySizes[0].MaxSize;

					aes.Key = rfc.GetBytes(aes.KeySize / 8);

					aes.IV = rfc.GetBytes(aes.BlockSize / 8);

					var objICryptoTransform = aes.CreateDecryptor();

					using (var msdecrypt = new MemoryStream())
					{
						using (var csdecrypt = new CryptoStream(msdecrypt, objICryptoTransform, CryptoStreamMode.Write))
						{
							csdecrypt.Write(enbuff, 0, enbuff.Length);
							csdecrypt.Close();
						}

						var decbuffer = msdecrypt.ToArray();

						return Encoding.UTF8.GetString(decbuffer, 0, decbuffer.Length);
					}
				}
				else
				{
					return string.Empty;
				}
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}
	}
}
