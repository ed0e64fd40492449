namespace DwgExpressNET.ToolsConstants
{
    public class TextSearch
	{
		public const int UniqueId = 0x209;
		public enum enumMessagesId
		{
			LayerNotFound = 1001,
			/// <summary>
			/// Jumping to 1009 makes PhraseNotFound 1010, InvalidNumberPhraseToReplace 1011,
			/// PluginStarted 1012 and PluginFinished 1013, the same values as the matching names in
			/// Layers.
			/// </summary>
			InvalidColorDefinition = 1009,
			PhraseNotFound,
			InvalidNumberPhraseToReplace,
			PluginStarted,
			PluginFinished
		}
    }
}
