/*
 * Holds the RemoveEntity tool's identifier and its started (1001) and finished (1002) message
 * codes.
 */
namespace DwgExpressNET.ToolsConstants
{
    public class RemoveEntity
	{
		public const int UniqueId = 0x020b;
		public enum enumMessagesId
		{
			RemoveEntityPluginStarted = 1001,
			RemoveEntityPluginFinished
		}
    }
}
