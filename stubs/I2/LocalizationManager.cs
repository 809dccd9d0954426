// Stand-in for I2 Localization (I2.Loc.LocalizationManager): terms read from the game's text asset "Localization"
// (stubs/Shared/TermsFile). The current language starts from env GAME_LANGUAGE when the file has it, else the first
// language column.
namespace I2.Loc {
	public static class LocalizationManager {
		static string chosen;

		// Host/test: set to pick a language; null goes back to the starting language.
		public static string CurrentLanguage {
			get { return TermsFile.Current().Language(chosen); }
			set { chosen = value; }
		}

		// The translation of term in the current language; null when the term or its text is missing.
		public static string GetTermTranslation(string term, bool fixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true) {
			string text = TermsFile.Current().Text(term, CurrentLanguage);
			return string.IsNullOrEmpty(text) ? null : text;
		}
	}
}
