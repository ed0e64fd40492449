/*
 * Declares what crosses into the native dwge library: the error codes its calls return and the
 * callbacks it invokes, each marshalled with the C calling convention. DwgExpress casts any
 * nonzero status to enumDwgExpressError to name the failure in its exception text.
 */
using System.Runtime.InteropServices;

namespace DwgExpressNET
{
	public enum enumDwgExpressError
	{
		/// <summary>
		/// Numbered from 1, so 0 stays the success status that Check lets through; the rest follow
		/// on, making eErrUserBreak 2 and eErrCantOpenFile 5.
		/// </summary>
		eErrCantLoadTool = 1,
		eErrUserBreak,
		eErrInvalidToolType,
		eErrNotInitialized,
		eErrCantOpenFile,
		eErrInvalidToolId,
		eErrToolError,
		eErrFileNotOpen,
		eErrInvalidParam,
		eErrUserBuffToSmal
	}

	public enum enumDwgExpressEdition
	{
	}

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int AbortDelegate();

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ErrorDelegate(int toolId, enumDwgExpressError type,
		[MarshalAs(UnmanagedType.LPWStr)] string param1,
		[MarshalAs(UnmanagedType.LPWStr)] string param2);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ProgressDelegate();

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ReportDelegate();

	[StructLayout(LayoutKind.Sequential)]
	public struct LAYER_INFO
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct LAYOUT_INFO
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct BLOCK_INFO
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct ATTRIBUTE_INFO
	{
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct LINETYPE_INFO
	{
	}
}
