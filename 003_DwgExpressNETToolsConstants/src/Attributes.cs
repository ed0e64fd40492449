/*
 * Holds the Attributes tool's numeric identifier and its message codes, started at 1001 and
 * finished at 1002.
 */
namespace DwgExpressNET.ToolsConstants
{
    public class Attributes
    {
        public const int UniqueId = 0x020d;

        public enum enumMessagesId
        {
            AttributesPluginStarted = 1001,
            AttributesPluginFinished
        }
    }
}
