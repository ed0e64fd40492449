/*
 * Holds the BlockExplode tool's identifier and the two message codes it reports, started at 1001
 * and finished at 1002.
 */
namespace DwgExpressNET.ToolsConstants
{
    public class BlockExplode
    {
        public const int UniqueId = 0x020c;
        public enum enumMessagesId
        {
            BlockExplodePluginStarted = 1001,
            BlockExplodePluginFinished
        }
    }
}
