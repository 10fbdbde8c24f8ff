using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Paint.Resources
{
	/// <summary>
	/// The strings of one name, always in the current language of their ResourceManager.
	/// </summary>
	public class Resources
	{
		private readonly ResourceManager m_ResourceManager;
		private readonly string m_Name;

		internal Resources(ResourceManager resourceManager, string name)
		{
			m_ResourceManager = resourceManager;
			m_Name = name;
		}

		public string GetString(string id)
		{
			string text;
			Dictionary<string, string> strings = m_ResourceManager.GetStrings(m_Name);
			if (null != strings && strings.TryGetValue(id, out text))
				return text;
			return id;
		}
	}
}
