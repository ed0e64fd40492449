/*
 * Holds the ImageInserter tool's identifier and its started (1001) and finished (1002) message
 * codes.
 */
namespace DwgExpressNET.ToolsConstants
{
    public class ImageInserter
	{
		public const int UniqueId = 0x205;
		public enum enumMessagesId
		{
			ImageInserterPluginStarted = 1001,
			ImageInserterPluginFinished
		}
    }
}
