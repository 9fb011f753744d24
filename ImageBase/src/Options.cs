using System;
using System.IO;
using Microsoft.Win32;

namespace ImageBase
{
	/// <summary>
	/// Program settings, kept in the registry of the current user between runs. Each setter
	/// stores its value at once.
	/// </summary>
	public class Options
	{
		const string RegKeyName = @"Software\ImageBase";

		private object Get(string name, object defaultValue)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegKeyName))
				return key == null ? defaultValue : key.GetValue(name, defaultValue);
		}

		private void Set(string name, object value)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegKeyName))
				key.SetValue(name, value);
		}

		public string DB
		{
			get { return (string)Get("DB", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ImageBase.idb")); }
			set { Set("DB", value); }
		}

		public bool IsStack
		{
			get { return (string)Get("IsStack", "False") == "True"; }
			set { Set("IsStack", value.ToString()); }
		}

		public string CapDevice
		{
			get { return (string)Get("CapDevice", ""); }
			set { Set("CapDevice", value); }
		}

		public bool UseWDM
		{
			get { return (string)Get("UseWDM", "False") == "True"; }
			set { Set("UseWDM", value.ToString()); }
		}

		public string Code
		{
			get { return (string)Get("Code", "#"); }
			set { Set("Code", value); }
		}

		public string Picture1
		{
			get { return (string)Get("Picture1", "Изображение 1"); }
			set { Set("Picture1", value); }
		}

		public string Picture2
		{
			get { return (string)Get("Picture2", "Изображение 2"); }
			set { Set("Picture2", value); }
		}

		public string Text1
		{
			get { return (string)Get("Text1", "Текст 1"); }
			set { Set("Text1", value); }
		}

		public string Text2
		{
			get { return (string)Get("Text2", "Текст 2"); }
			set { Set("Text2", value); }
		}

		public string Text3
		{
			get { return (string)Get("Text3", "Текст 3"); }
			set { Set("Text3", value); }
		}

		/// <summary>
		/// The stack folder of record id, beside the open database file and named after it; it
		/// ends with a separator.
		/// </summary>
		public string GetStackDir(int id)
		{
			return Path.Combine(Path.ChangeExtension(DB, null), id.ToString()) + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// The counter file of record id's stacks, inside its stack folder.
		/// </summary>
		public string GetStackPath(int id)
		{
			return GetStackDir(id) + "stack.txt";
		}
	}
}
