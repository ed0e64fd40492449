/*
 * Holds the Passwords tool's identifier and its started (1001) and finished (1002) message codes.
 */
namespace DwgExpressNET.ToolsConstants
{
    public class Passwords
	{
		public const int UniqueId = 0x203;
		public enum enumMessagesId
		{
			PasswordsPluginStarted = 1001,
			PasswordsPluginFinished
		}
    }
}
