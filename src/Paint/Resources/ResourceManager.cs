/*
 * Loads Id=Text string tables per name and language from text files and caches them; the shared
 * instance raises LanguageChanged when its language changes. Resources look strings up through
 * GetStrings on each call, so they follow the new language without being reloaded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace DRAVEVIO.Robotics.Paint.Resources
{
	/// <summary>
	/// Gives the strings of a name in the current language. They are read from the
	/// files "name.Language.txt" (lines "Id=Text") in the folder Resources beside this assembly.
	/// </summary>
	public class ResourceManager
	{
		private static readonly ResourceManager m_Instance = new ResourceManager();

		private readonly string m_Folder = Path.Combine(
			Path.GetDirectoryName(new Uri(typeof(ResourceManager).Assembly.CodeBase).LocalPath), "Resources");
		private readonly Dictionary<string, Dictionary<string, string>> m_Strings = new Dictionary<string, Dictionary<string, string>>();
		private Language m_Language = Language.English;
		private Font m_Font = SystemFonts.DefaultFont;

		public event Handler<ResourceManager, Language> LanguageChanged;

		#region "Public Members"

		public static ResourceManager Instance
		{
			get { return m_Instance; }
		}

		public Language Language
		{
			get { return m_Language; }
			set
			{
				if (value != m_Language)
				{
					m_Language = value;

					// Copying the delegate first keeps a concurrent unsubscribe from making it
					// null between the check and the call.
					Handler<ResourceManager, Language> handler = LanguageChanged;
					if (null != handler)
						handler(this, value);
				}
			}
		}

		public Font Font
		{
			get { return m_Font; }
		}

		public Resources LoadResources(object owner)
		{
			return LoadResources(owner.GetType().Namespace);
		}

		public Resources LoadResources(string name)
		{
			// Null when no file exists for the name in the current language.
			if (null == GetStrings(name))
				return null;
			return new Resources(this, name);
		}

		#endregion	//	Public Members

		internal Dictionary<string, string> GetStrings(string name)
		{
			// E.g. name Paint with German gives key Paint.German and file Paint.German.txt.
			string key = name + "." + m_Language;
			Dictionary<string, string> strings;

			lock (m_Strings)
			{
				if (false == m_Strings.TryGetValue(key, out strings))
				{
					string path = Path.Combine(m_Folder, key + ".txt");
					if (File.Exists(path))
					{
						strings = new Dictionary<string, string>();
						foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
						{
							int separator = line.IndexOf('=');
							// Lines without '=', or starting with it, are skipped; a later
							// duplicate Id wins, and text may contain further '='.
							if (separator > 0)
								strings[line.Substring(0, separator)] = line.Substring(separator + 1);
						}
					}
					// A missing file is cached as null too, so it is not checked for again.
					m_Strings[key] = strings;
				}
			}
			return strings;
		}
	}
}
