/*
 * Holds the Layers tool's identifier and its message codes, which count up by one from 1001.
 */
namespace DwgExpressNET.ToolsConstants
{
    public class Layers
	{
		public const int UniqueId = 0x208;
		public enum enumMessagesId
		{
			LayerNotFound = 1001,
			FailedToRemoveLayer,
			FailedToMoveEntity,
			FailedToAddLayer,
			LayerAlreadyExists,
			FailedToChangeLayer,
			InvalidLineTypeName,
			SettingsParseError,
			InvalidColorDefinition,
			FailedToUpdateLayer,
			CanNotLoadFile,
			/// <summary>
			/// Following the implicit numbering, PluginStarted is 1012 and PluginFinished is 1013.
			/// </summary>
			PluginStarted,
			PluginFinished
		}
    }
}
