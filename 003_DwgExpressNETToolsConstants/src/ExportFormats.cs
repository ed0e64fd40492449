/*
 * Holds the ExportFormats tool's identifier and its started (1001) and finished (1002) message
 * codes.
 */
namespace DwgExpressNET.ToolsConstants
{
    public class ExportFormats
	{
		public const int UniqueId = 0x020f;
		public enum enumMessagesId
		{
			ExportFormatsPluginStarted = 1001,
			ExportFormatsPluginFinished
		}
    }
}
