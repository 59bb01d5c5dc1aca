using System;

namespace Alteno.Utils
{
	public enum RegistryValueKind
	{
		String,
		DWord,
		Binary
	}

	/// <summary>
	/// The device registry the settings live in, kept here in the framework's registry (files
	/// under Mono).
	/// </summary>
	public class Registry
	{
		public static readonly RegistryKey CurrentUser = new RegistryKey(Microsoft.Win32.Registry.CurrentUser);
		public static readonly RegistryKey LocalMachine = new RegistryKey(Microsoft.Win32.Registry.LocalMachine);
	}

	/// <summary>
	/// One registry key. Device paths may start with '\', which the framework's registry refuses,
	/// so the path is trimmed first.
	/// </summary>
	public class RegistryKey
	{
		private Microsoft.Win32.RegistryKey key;

		internal RegistryKey(Microsoft.Win32.RegistryKey key)
		{
			this.key = key;
		}

		private static RegistryKey Wrap(Microsoft.Win32.RegistryKey key)
		{
			return key == null ? null : new RegistryKey(key);
		}

		public RegistryKey CreateSubKey(string subkey)
		{
			return Wrap(key.CreateSubKey(subkey.Trim('\\')));
		}

		public RegistryKey OpenSubKey(string name)
		{
			return Wrap(key.OpenSubKey(name.Trim('\\')));
		}

		public RegistryKey OpenSubKey(string name, bool writable)
		{
			return Wrap(key.OpenSubKey(name.Trim('\\'), writable));
		}

		public object GetValue(string name)
		{
			return key.GetValue(name);
		}

		/// <summary>
		/// A null value removes the value, so it reads back as null.
		/// </summary>
		public void SetValue(string name, object value)
		{
			if (value == null)
				key.DeleteValue(name, false);
			else
				key.SetValue(name, value);
		}

		/// <summary>
		/// A DWord may be given as its text, e.g. "1". A null value removes the value, as above.
		/// </summary>
		public void SetValue(string name, object value, RegistryValueKind valueKind)
		{
			if (value == null)
			{
				key.DeleteValue(name, false);
				return;
			}
			switch (valueKind)
			{
				case RegistryValueKind.DWord:
					key.SetValue(name, Convert.ToInt32(value), Microsoft.Win32.RegistryValueKind.DWord);
					break;
				case RegistryValueKind.Binary:
					key.SetValue(name, value, Microsoft.Win32.RegistryValueKind.Binary);
					break;
				default:
					key.SetValue(name, value, Microsoft.Win32.RegistryValueKind.String);
					break;
			}
		}

		public void DeleteValue(string name)
		{
			key.DeleteValue(name);
		}
	}
}
