/*
 * Declares the entry points into the native DwgExpress.dll, plus a password callback delegate
 * type, all protected so only derived classes can call them. The class is abstract and keeps no
 * state or logic of its own. Each method is an extern declaration that the runtime binds to the
 * export of the same name on its first call. Strings cross as UTF-16 pointers, except the unlock
 * password. Results come back as int return values or through ref parameters that the native side
 * fills in. The callback setters take delegates that the runtime turns into native function
 * pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace DwgExpressNET
{
	// Main interop class
	public abstract class DwgExpressIM
	{
		/// <summary>
		/// The runtime's normal library search resolves this name when an extern method is first
		/// called. If the library cannot be found, that call throws DllNotFoundException; the class
		/// itself still loads.
		/// </summary>
		private const string DWGEXPRESS_LIB = "DwgExpress.dll";

		/// <summary>
		/// Every import uses Cdecl, and this must match how the native exports were built,
		/// otherwise the stack is left unbalanced after each call.
		/// </summary>
		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern int dwgeInitialize(IntPtr lpReserved);
		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern void dwgeSetEdition(enumDwgExpressEdition edition);
		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern void dwgeFinish();

		/// <summary>
		/// LPWStr passes the path as a null-terminated UTF-16 pointer, so the native side receives
		/// wide characters.
		/// </summary>
		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern int dwgeOpenFile(
			[MarshalAs(UnmanagedType.LPWStr)]string strFileName);

		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern int dwgeOpenFileRecovery(
			[MarshalAs(UnmanagedType.LPWStr)]string strFileName);

		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern void dwgeCloseFile();

		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern int dwgeRunToolByFileName(
			[MarshalAs(UnmanagedType.LPWStr)]string strFileName, 
			[MarshalAs(UnmanagedType.LPWStr)]string strSettings);

		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern int dwgeRunTool(
			int toolId, 
			[MarshalAs(UnmanagedType.LPWStr)]string strSettings);

		/// <summary>
		/// The tool id comes back through ref, so the caller's variable holds it once the call
		/// returns.
		/// </summary>
		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern int dwgeOpenTool(
			[MarshalAs(UnmanagedType.LPWStr)]string strFileName, ref int id);

		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern void dwgeCloseTool(int id);

		/// <summary>
		/// The runtime turns the delegate into a native function pointer that stays valid only
		/// while the managed delegate is alive. The caller has to keep a reference to it for as
		/// long as the native side may call back.
		/// </summary>
		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern void dwgeSetProgressCallback(
			ProgressDelegate func);

		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern void dwgeSetReportCallback(
			ReportDelegate func);

		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern void dwgeSetPasswordCallback(PasswordDelegatePriv func);

		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern void dwgeSetErrorCallback(
			ErrorDelegate func);

		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern void dwgeSetAbortCallback(
			AbortDelegate func);

		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern int dwgeRunOutputToolByFileName(
			[MarshalAs(UnmanagedType.LPWStr)]string strToolFileName, 
			[MarshalAs(UnmanagedType.LPWStr)]string strSettings,
			[MarshalAs(UnmanagedType.LPWStr)]string strFileName);

		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern int dwgeRunOutputTool(
			int toolId, 
			[MarshalAs(UnmanagedType.LPWStr)]string strSettings,
			[MarshalAs(UnmanagedType.LPWStr)]string strFileName);

		//
		// Layers functions
		//
		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern int dwgeGetLayersCount(
			ref int nCount);
		/// <summary>
		/// Info is passed by ref, so the native code fills the caller's struct in place; nIndex
		/// selects which entry.
		/// </summary>
		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern int dwgeGetLayerInfo(
			int nIndex, ref LAYER_INFO Info);

		//
		// Layout functions
		//
		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern int dwgeGetLayoutsCount(
			ref int nCount);
		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern int dwgeGetLayoutInfo(int nIndex,
			ref LAYOUT_INFO Info);

		//
		// Block functions
		//
		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern int dwgeGetBlocksCount(
			ref int nCount);
		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern int dwgeGetBlockInfo(int nIndex, 
			ref BLOCK_INFO Info);

		//
		// Attributes functions
		//
		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern int dwgeGetAttributesCount(
			ref int nCount);
		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern int dwgeGetAttributeInfo(
			int nIndex, ref ATTRIBUTE_INFO Info);

		/// <summary>
		/// Unlike the other string parameters, the password is marshalled as LPStr, a narrow ANSI
		/// string.
		/// </summary>
		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern void dwgeUnlockLibrary(
			[MarshalAs(UnmanagedType.LPStr)] string strPassword);

		//
		// Line Types
		[DllImport(DWGEXPRESS_LIB, CallingConvention= CallingConvention.Cdecl)]
		protected static extern int dwgeGetLineTypesInfo(
			[MarshalAs(UnmanagedType.LPArray, SizeParamIndex=1)]
		LINETYPE_INFO[] linfo, int elementsCount, ref int elementsRetrieved);

		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern int dwgeIsAbort();

		[DllImport(DWGEXPRESS_LIB, CallingConvention = CallingConvention.Cdecl)]
		protected static extern int dwgeCreateCsvDict(
			[MarshalAs(UnmanagedType.LPWStr)]string strDrawing, 
			[MarshalAs(UnmanagedType.LPWStr)]string strDictPath,
			[MarshalAs(UnmanagedType.LPWStr)]string strDictIgnore );

		/// <summary>
		/// The native caller receives the returned IntPtr as a raw pointer, and isXref uses default
		/// bool marshalling, a 4-byte value.
		/// </summary>
		protected delegate IntPtr PasswordDelegatePriv(
		[MarshalAs(UnmanagedType.LPWStr)]string FileName, bool isXref);
	}	
}
