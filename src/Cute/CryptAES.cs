/*
 * AES for the app server bodies and the node (real-time battle) messages. The client names no key,
 * so this is a plain scheme of our own, which the server stand-in uses through this same class:
 * - app server: key = SHA-256 of the UTF-8 udid (the udid the request also sends in its UDID header);
 * - node server: key = SHA-256 of NODE_KEY_SEED, one key shared by every player of a battle;
 * - AES-256-CBC, PKCS7 padding, a fresh random 16-byte IV per message; text form Base64(IV || cipher).
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Cute
{
	public static class CryptAES
	{
		private const string NODE_KEY_SEED = "cute-node-relay";
		private const int IV_SIZE = 16;

		public static string encrypt(byte[] data)
		{
			return encrypt(data, Certification.Udid);
		}

		public static string encrypt(byte[] data, string udid)
		{
			return Encrypt(data, Key(udid));
		}

		public static byte[] decrypt(string text)
		{
			return decrypt(text, Certification.Udid);
		}

		public static byte[] decrypt(string text, string udid)
		{
			return Decrypt(text, Key(udid));
		}

		public static string encryptForNode(string json)
		{
			return Encrypt(Encoding.UTF8.GetBytes(json), Key(NODE_KEY_SEED));
		}

		public static string decryptForNode(string text)
		{
			return Encoding.UTF8.GetString(Decrypt(text, Key(NODE_KEY_SEED)));
		}

		private static byte[] Key(string seed)
		{
			using (SHA256 sha = SHA256.Create())
			{
				return sha.ComputeHash(Encoding.UTF8.GetBytes(seed ?? string.Empty));
			}
		}

		private static string Encrypt(byte[] data, byte[] key)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				aes.GenerateIV();
				using (ICryptoTransform encryptor = aes.CreateEncryptor())
				{
					byte[] cipher = encryptor.TransformFinalBlock(data, 0, data.Length);
					byte[] all = new byte[IV_SIZE + cipher.Length];
					Buffer.BlockCopy(aes.IV, 0, all, 0, IV_SIZE);
					Buffer.BlockCopy(cipher, 0, all, IV_SIZE, cipher.Length);
					return Convert.ToBase64String(all);
				}
			}
		}

		private static byte[] Decrypt(string text, byte[] key)
		{
			byte[] all = Convert.FromBase64String(text.Trim());
			if (all.Length < IV_SIZE)
			{
				throw new CryptographicException("AES text shorter than its IV");
			}
			byte[] iv = new byte[IV_SIZE];
			Buffer.BlockCopy(all, 0, iv, 0, IV_SIZE);
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				aes.IV = iv;
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					return decryptor.TransformFinalBlock(all, IV_SIZE, all.Length - IV_SIZE);
				}
			}
		}
	}
}
