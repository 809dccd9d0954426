using System;
using System.Security.Cryptography;
using System.Text;

namespace DB
{
	/// <summary>
	/// Encryption of saved rows: AES-256-CBC with a fixed application key and a random IV per string,
	/// written as base64(IV + cipher text).
	/// </summary>
	public static class GlobalDataHelper
	{
		private static readonly byte[] s_key = SHA256.HashData(Encoding.UTF8.GetBytes("pet-save-data/v1"));

		public static string EncyptString(string plain)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = s_key;
				aes.GenerateIV();
				byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV);
				byte[] all = new byte[aes.IV.Length + cipher.Length];
				Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
				Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
				return Convert.ToBase64String(all);
			}
		}

		/// <summary>
		/// Throws when the text is not something EncyptString produced.
		/// </summary>
		public static string DecyptString(string cipher)
		{
			byte[] all = Convert.FromBase64String(cipher);
			using (Aes aes = Aes.Create())
			{
				aes.Key = s_key;
				byte[] iv = new byte[16];
				Buffer.BlockCopy(all, 0, iv, 0, 16);
				byte[] body = new byte[all.Length - 16];
				Buffer.BlockCopy(all, 16, body, 0, body.Length);
				return Encoding.UTF8.GetString(aes.DecryptCbc(body, iv));
			}
		}
	}
}
