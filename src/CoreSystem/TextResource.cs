using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace CoreSystem
{
	/// <summary>
	/// テキストリソース。Resources/Text/&lt;sheet&gt;.json に キー → 言語 → 文
	/// </summary>
	public static class TextResource
	{
		private static readonly string[] modes = { "jp", "us", "cn" };
		private static readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> sheets = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

		public static string mode = "jp";

		/// <summary>
		/// 0 jp, 1 us, 2 cn; an unknown mode reads as jp.
		/// </summary>
		public static int IndexMode
		{
			get { return Math.Max(0, Array.IndexOf(modes, mode)); }
		}

		/// <summary>
		/// Index of entry n in a list holding count entries per language, each language's entries together.
		/// </summary>
		public static int iMode(int n, int count)
		{
			return IndexMode * count + n;
		}

		/// <summary>
		/// With lineBreak, "\n" written in the text becomes a line break.
		/// </summary>
		public static string Get(string sheet, string key, bool lineBreak)
		{
			if (!sheets.ContainsKey(sheet))
			{
				string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Text", sheet + ".json");
				sheets[sheet] = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path));
			}
			string text = sheets[sheet][key][modes[IndexMode]];
			return lineBreak ? text.Replace("\\n", "\n") : text;
		}
	}
}
