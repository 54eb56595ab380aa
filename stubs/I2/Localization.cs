// Small working replacement for the I2 Localization plug-in (own code, only the calls the game's
// scripts make): terms are looked up in the language source that ships with the game,
// Resources/I2Languages.csv (Term,English); a term the source lacks comes back as itself.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> terms;

		public static string GetTermTranslation(string Term)
		{
			if (terms == null)
			{
				terms = new Dictionary<string, string>();
				string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv"));
				for (int i = 1; i < lines.Length; i++)
				{
					int comma = lines[i].IndexOf(',');
					if (comma > 0)
					{
						terms[lines[i].Substring(0, comma)] = lines[i].Substring(comma + 1);
					}
				}
			}
			string translation;
			return terms.TryGetValue(Term, out translation) ? translation : Term;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string Term)
		{
			return LocalizationManager.GetTermTranslation(Term);
		}
	}

	/// <summary>The component that names the term of the object it sits on.</summary>
	public class Localize : MonoBehaviour
	{
		public string Term;
	}
}
