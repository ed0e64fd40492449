/*
 * Holds the DrawingOptimizer tool's identifier and its started (1001) and finished (1002) message
 * codes.
 */
namespace DwgExpressNET.ToolsConstants
{
    public class DrawingOptimizer
	{
		public const int UniqueId = 0x204;
		public enum enumMessagesId
		{
			DrawingOptimizerPluginStarted = 1001,
			DrawingOptimizerPluginFinished
		}
    }
}
