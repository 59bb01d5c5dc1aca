using System;
using System.Security.Cryptography;
using System.Text;

namespace Alteno.Utils.Cryptography
{
	/// <summary>
	/// Encrypts what the program stores (passwords in the settings, the contact cache file) with
	/// RC2 under a key of its own, so a later run reads it back. Also gives the id of this
	/// machine and user that every request carries.
	/// </summary>
	public class RC2CryptoServiceProvider
	{
		private static readonly byte[] KEY = { 0x61, 0x6C, 0x74, 0x65, 0x4E, 0x6F, 0x21, 0x52, 0x43, 0x32, 0x2D, 0x6B, 0x65, 0x79, 0x30, 0x31 };
		private static readonly byte[] IV = { 0x13, 0x57, 0x9B, 0xDF, 0x02, 0x46, 0x8A, 0xCE };
		private static RC2CryptoServiceProvider instance = new RC2CryptoServiceProvider();
		private System.Security.Cryptography.RC2CryptoServiceProvider rc2;
		private string uniqueId;

		private RC2CryptoServiceProvider()
		{
			rc2 = new System.Security.Cryptography.RC2CryptoServiceProvider();
			rc2.Key = KEY;
			rc2.IV = IV;
		}

		public static RC2CryptoServiceProvider Instance
		{
			get { return instance; }
		}

		public byte[] EncryptValue(byte[] data)
		{
			lock (rc2)
			{
				using (ICryptoTransform encryptor = rc2.CreateEncryptor())
					return encryptor.TransformFinalBlock(data, 0, data.Length);
			}
		}

		/// <summary>
		/// The plain bytes, or null when the data was not encrypted with this key.
		/// </summary>
		public byte[] DecryptValue(byte[] data)
		{
			lock (rc2)
			{
				try
				{
					using (ICryptoTransform decryptor = rc2.CreateDecryptor())
						return decryptor.TransformFinalBlock(data, 0, data.Length);
				}
				catch (CryptographicException)
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Hex digits derived from the machine and user name: the same on every run here.
		/// </summary>
		public string UniqueId
		{
			get
			{
				if (uniqueId == null)
				{
					byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					uniqueId = BitConverter.ToString(hash, 0, 8).Replace("-", "");
				}
				return uniqueId;
			}
		}
	}
}
