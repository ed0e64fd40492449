/*
 * Holds the CurvesConverter tool's identifier and its started (1001) and finished (1002) message
 * codes.
 */
namespace DwgExpressNET.ToolsConstants
{
    public class CurvesConverter
	{
		public const int UniqueId = 0x207;
		public enum enumMessagesId
		{
			CurvesConverterPluginStarted = 1001,
			CurvesConverterPluginFinished
		}
    }
}
