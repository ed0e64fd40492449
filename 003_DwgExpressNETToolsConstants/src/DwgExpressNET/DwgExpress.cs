using System;

namespace DwgExpressNET
{
	/// <summary>
	/// The library's one instance. Each call goes to its dwge import; a status other than 0
	/// throws an exception that names the call and the error.
	/// </summary>
	public class DwgExpress : DwgExpressIM
	{
		public static readonly DwgExpress Instance = new DwgExpress();

		/// <summary>
		/// Polled by the library during a run; an answer other than 0 stops it. 0 when none is set.
		/// </summary>
		public event AbortDelegate AbortHandler;

		public event ErrorDelegate ErrorHandler;

		/// <summary>
		/// The callbacks handed to the library, held here for as long as it may call them.
		/// </summary>
		private readonly AbortDelegate m_abortCallback;
		private readonly ErrorDelegate m_errorCallback;

		private DwgExpress()
		{
			m_abortCallback = new AbortDelegate(OnAbort);
			m_errorCallback = new ErrorDelegate(OnError);
		}

		private int OnAbort()
		{
			AbortDelegate handler = AbortHandler;
			return handler == null ? 0 : handler();
		}

		private void OnError(int toolId, enumDwgExpressError type, string param1, string param2)
		{
			ErrorDelegate handler = ErrorHandler;
			if (handler != null)
				handler(toolId, type, param1, param2);
		}

		private static void Check(string call, int status)
		{
			if (status != 0)
				throw new Exception(call + " failed: " + (enumDwgExpressError)status);
		}

		public void Initialize()
		{
			Check("Initialize", dwgeInitialize(IntPtr.Zero));
			dwgeSetAbortCallback(m_abortCallback);
			dwgeSetErrorCallback(m_errorCallback);
		}

		public void UnlockLibrary(string password)
		{
			dwgeUnlockLibrary(password);
		}

		public void OpenFile(string fileName)
		{
			Check("OpenFile", dwgeOpenFile(fileName));
		}

		public void RunOutputTool(string toolFileName, string settings, string outputFileName)
		{
			Check("RunOutputTool", dwgeRunOutputToolByFileName(toolFileName, settings, outputFileName));
		}

		public void CloseFile()
		{
			dwgeCloseFile();
		}

		/// <summary>
		/// Ends the library and drops both handlers, so the next conversion starts clean.
		/// </summary>
		public void Finish()
		{
			dwgeFinish();
			AbortHandler = null;
			ErrorHandler = null;
		}
	}
}
