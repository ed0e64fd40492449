/*
 * Holds the TextTranslator tool's identifier and its message codes, which mix implicit and
 * explicit numbering.
 */
namespace DwgExpressNET.ToolsConstants
{
    public class TextTranslator
	{
		public const int UniqueId = 0x020e;
		public enum enumMessagesId
		{
			TextTranslatorPluginStarted = 1001,
			TextTranslatorPluginFinished,
			TextTranslatorPhraseNotFound,
			TextTranslatorInvalidNumberPhraseToReplace,
			TextsFound,
			TextNotFoundInDictionary,
			TextsTranslated,
			EmptyPhrases,
			PhrasesIgnored,
			IgnoreListPhrasesSkipped,
			/// <summary>
			/// With this reset the codes run 1001 to 1011. TextsNoTranslated then jumps to 1015, so
			/// 1012 to 1014 are unused, and the block that follows reaches 1019.
			/// </summary>
			PhrasesNotFound = 1011,
			TextsNoTranslated = 1015,
			TooManyPhrases,
			TooManyDictionaries,
			FontNotFound,
			FontBadCharacter,
			/// <summary>
			/// The values 1020 and 1032 are assigned explicitly.
			/// </summary>
			PhraseFound = 1032,

			/// <summary>
			/// Counting from 1021, this block runs up to TargetLanguageNotFoundInDictionary at
			/// 1031, one below PhraseFound. A member added at the end would therefore duplicate
			/// 1032.
			/// </summary>
			CurrentEntityChanged = 1021,
			FormattingMissed,
			MultilineMText,
			TooNarrowText,
			PhrasesIgnoredByFile,
			PhrasesIgnoredByRegex,

			EmptyTranslations,
			CouldNotLoadDictionary,
			CouldNotLoadIgnoreFile,

			SourceLanguageNotFoundInDictionary,
			TargetLanguageNotFoundInDictionary
		}
    }
}
