/*
 * Defines a plain translation request record holding the term, source text and language, target
 * language codes and results, plus two option enums.
 */
namespace I2.Loc
{
	public struct TranslationRequest
	{
		public string Term;
		public string Text;
		public string LanguageCode;
		public string[] TargetLanguagesCode;
		public string[] Results;
	}

	public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms }
	public enum eTermType { Text, Font, Texture, AudioClip, GameObject, Sprite, Material, Object }
}
