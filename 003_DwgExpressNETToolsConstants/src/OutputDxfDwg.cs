/*
 * Holds the identifier, message codes and output format and version choices for the DXF/DWG output
 * tool.
 */
namespace DwgExpressNET.ToolsConstants
{
    public class OutputDxfDwg
	{
		public const int UniqueId = 0x101;

		/// <summary>
		/// Because the constructor is protected, only a subclass can create an instance; the
		/// constants and nested enums are reached through the type name.
		/// </summary>
		protected OutputDxfDwg()
		{
		}

		public enum enumMessagesId
		{
			FileNameNotSpecified = 1000,
			InternalError,
			CanNotCreateOutputDirectory,
			InsufficientParameters,
			OutputDirectoryNotSpecified,
			InvalidOutputType,
			InvalidOutputVersion,
			CanNotWriteFile,
			FileSkipped,
			DestinationXrefCopying,
			PluginStarted,
			PluginFinished,
			FileSaved
		}

		public enum enumOutputFormat
		{
			/// <summary>
			/// Numbering starts at 1, so the default value 0 matches no named format.
			/// </summary>
			outputFormat_DXF = 1,
			outputFormat_BDXF,
			outputFormat_DWG
		}

		public enum enumOutputVersion
		{
			/// <summary>
			/// Versions count up by one from 1, which puts R2013 at 14.
			/// </summary>
			outputVersion_R9 = 1,
			outputVersion_R10,
			outputVersion_R11,
			outputVersion_R12,
			outputVersion_R13,
			outputVersion_R14,
			outputVersion_R2000,
			outputVersion_R2002,
			outputVersion_R2004,
			outputVersion_R2005,
			outputVersion_R2006,
			outputVersion_R2007,
			outputVersion_R2010,
			outputVersion_R2013
		}
    }
}
