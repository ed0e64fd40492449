namespace DwgExpressNET.ToolsConstants
{
    public class DrawingOutliner
	{
		public const int UniqueId = 0x206;
		public enum enumMessagesId
		{
			/// <summary>
			/// The codes start at 1000, not 1001, so LineTypeNotFound is 1001, started is 1002 and
			/// finished is 1003.
			/// </summary>
			LayerNotFound = 1000,
			LineTypeNotFound,
			DrawingOutlinerPluginStarted,
			DrawingOutlinerPluginFinished
		}
    }
}
