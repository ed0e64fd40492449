/*
 * Holds the Colors tool's identifier and its started (1001) and finished (1002) message codes.
 */
namespace DwgExpressNET.ToolsConstants
{
    public class Colors
	{
		public const int UniqueId = 0x20a;
		public enum enumMessagesId
		{
			ColorsPluginStarted = 1001,
			ColorsPluginFinished
		}
    }
}
