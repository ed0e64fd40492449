/*
 * Holds the Audit tool's identifier and its started (1001) and finished (1002) message codes.
 */
namespace DwgExpressNET.ToolsConstants
{
    public class Audit
	{
		public const int UniqueId = 0x202;
		public enum enumMessagesId
		{
			AuditPluginStarted = 1001,
			AuditPluginFinished
		}
    }
}
