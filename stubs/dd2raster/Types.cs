// Stand-in for the dd2raster library (an outside CAD-to-raster renderer that can't be had here):
// the types that the example programs use. Where 002 names a value by another name than 001,
// the 002 member is an alias of the 001 one.
using System;

namespace dd2raster
{
	public enum dd2rasterEnumOutputFormat
	{
		dd2rasterOutputBmp,
		dd2rasterOutputJpeg,
		dd2rasterOutputPng,
		dd2rasterOutputEmf,
		dd2rasterOutputPdf,
		dd2rasterOutputTiff,
		dd2rasterOutputDwg,
		EnumOutputFormatBmp = dd2rasterOutputBmp,
		EnumOutputFormatJpeg = dd2rasterOutputJpeg,
		EnumOutputFormatPng = dd2rasterOutputPng,
		EnumOutputFormatEmf = dd2rasterOutputEmf,
		EnumOutputFormatPdfVector = dd2rasterOutputPdf,
		EnumOutputFormatTiff = dd2rasterOutputTiff
	}

	public enum dd2rasterEnumError
	{
		dd2rasterErrInputConvertError = 1,
		dd2rasterErrInputFileOpenError,
		dd2rasterErrFontLoadError,
		dd2rasterErrXrefFileOpenError,
		dd2rasterErrInitError,
		dd2rasterErrOutputConvertError,
		dd2rasterErrOutOfMemory,
		dd2rasterErrFileWriteError,
		dd2rasterErrOutputFolderCreationError,
		dd2rasterErrExporterLoadModuleError,
		dd2rasterErrCTBLoadError,
		dd2rasterErrUnknownOutputFormat,
		dd2rasterErrVectorizationError,
		dd2rasterErrInternal,
		dd2rasterErrAborted,
		dd2rasterErrEncrypted,
		dd2rasterErrDecryptionFailed,
		EnumErrConversionNotComplete = dd2rasterErrInputConvertError,
		EnumErrInternal = dd2rasterErrInternal,
		EnumErrCreateInput = dd2rasterErrInputFileOpenError,
		EnumErrLoadFont = dd2rasterErrFontLoadError,
		EnumErrCreateXRef = dd2rasterErrXrefFileOpenError,
		EnumErrInitialization = dd2rasterErrInitError,
		EnumErrConversion = dd2rasterErrOutputConvertError,
		EnumErrOutOfMemory = dd2rasterErrOutOfMemory,
		EnumErrLoadCtb = dd2rasterErrCTBLoadError,
		EnumErrCreateFolder = dd2rasterErrOutputFolderCreationError,
		EnumErrLoadExporter = dd2rasterErrExporterLoadModuleError,
		EnumErrWriteToOutput = dd2rasterErrFileWriteError,
		EnumErrFormatNotSupported = dd2rasterErrUnknownOutputFormat,
		EnumErrFileSave = dd2rasterErrVectorizationError,
		EnumErrUserAborted = dd2rasterErrAborted,
		EnumErrDoDecrypt = dd2rasterErrDecryptionFailed,
		EnumErrEncryptedFile = dd2rasterErrEncrypted
	}

	public enum dd2rasterEnumPhase
	{
		dd2rasterPhaseLoad,
		dd2rasterPhaseVectorization,
		dd2rasterPhaseVecotrisation2,
		dd2rasterPhaseRasterization,
		EnumPhaseUnknown = dd2rasterPhaseLoad,
		EnumPhaseDetecting = dd2rasterPhaseVectorization,
		EnumPhaseVectorizing = dd2rasterPhaseVecotrisation2,
		EnumPhaseRasterizing = dd2rasterPhaseRasterization
	}

	public enum dd2rasterEnumColorDepth { dd2rasterColorDepth256, EnumColorDepthTrueColor }

	public enum dd2rasterEnumSizeUnits { dd2rasterUnitsPixel, EnumSizeUnitMillimeter }

	public enum dd2rasterEnumColorMode
	{
		dd2rasterColorModeBlackWhite,
		dd2rasterColorModeGrayScale,
		EnumColorBlackWhiteDitheredRandom,
		EnumColorBlackWhite = dd2rasterColorModeBlackWhite
	}

	public enum dd2rasterEnumLayoutConversionMode
	{
		dd2rasterLayoutConversionAll,
		dd2rasterLayoutConversionLayout,
		EnumLayoutConversionOriginal,
		EnumLayoutConversionEnabled
	}

	/// <summary>
	/// 0 is no compression.
	/// </summary>
	public enum dd2rasterEnumCompression
	{
		dd2rasterCompressG4 = 1,
		EnumCompressionCCITT4 = dd2rasterCompressG4
	}

	public enum dd2rasterEnumColorToWidthMappingMode
	{
		dd2rasterColorToWidthMMs,
		EnumColorToWidthModeEntity,
		EnumColorToWidthModeMapping
	}

	[Flags]
	public enum dd2rasterEnumMultiPageMode
	{
		EnumMultiPageNone = 0,
		dd2rasterMultiPageModeBegin = 1,
		dd2rasterMultiPageModeAppend = 2,
		dd2rasterMultiPageModeEnd = 4,
		EnumMultiPageStart = dd2rasterMultiPageModeBegin,
		EnumMultiPageMiddle = dd2rasterMultiPageModeAppend,
		EnumMultiPageEnd = dd2rasterMultiPageModeEnd
	}

	public enum dd2rasterEnumOutputSize { dd2rasterAutoSizeDetectUnlimited, EnumOuputSizePaperSize }

	public enum dd2rasterEnumStampType { dd2rasterEnumStampTypeStamp }

	public enum dd2rasterEnumStampMode { dd2rasterStampModeBlackWhite }

	public enum dd2rasterEnumStampPosition { dd2rasterStampPositionBottom }

	[Flags]
	public enum dd2rasterEnumLayoutCalculation
	{
		dd2rasterLayoutCalculationInitial = 1,
		dd2rasterLayoutCalculationPaperSize = 2
	}

	public enum dd2rasterEnumZoomMode { EnumZoomFitDrawing }

	public delegate void ErrorDelegate(dd2rasterEnumError errId, string txt1, string txt2, string txt3);

	public delegate void PhaseDelegate(dd2rasterEnumPhase phase);

	public struct dd2rasterColorToWidthMap
	{
		public int m_nColor;
		public double m_fWidth;
		public string m_strName;

		public dd2rasterColorToWidthMap(int color, double width, string name)
		{
			m_nColor = color;
			m_fWidth = width;
			m_strName = name;
		}
	}

	public struct dd2rasterParameters
	{
		public double m_fDpiResolution;
		public double m_fWidth;
		public double m_fHeight;
		public dd2rasterEnumSizeUnits m_enumUnits;
		public dd2rasterEnumColorDepth m_enumColorDepth;
		public dd2rasterEnumColorMode m_enumColorMode;
		public int m_nAutoFitOrientation;
		public int m_nTargetToMemory;
		public IntPtr m_lpTargetHandle;
		public dd2rasterEnumOutputFormat m_enumOutputFormat;
		public dd2rasterEnumCompression m_enumOutputCompression;
		public int m_nOutputJpegQuality;
		public dd2rasterEnumLayoutConversionMode m_enumOutputLayoutConversion;
		public dd2rasterEnumMultiPageMode m_enumMultiPageMode;
		public dd2rasterEnumOutputSize m_enumOutputSizeDetection;
		public int m_nAutoSizeDetectFromInputFormat;
		public dd2rasterEnumZoomMode m_enumZoomMode;
		public dd2rasterEnumColorToWidthMappingMode m_enumColorToWidthMappingMode;
		public dd2rasterColorToWidthMap[] m_colorToWidthMap;

		public void SetColorToWidthMapping(dd2rasterColorToWidthMap[] map)
		{
			m_colorToWidthMap = map;
		}
	}

	public class dd2rasterParams : IDisposable
	{
		public dd2rasterParameters Parameters;

		public void Dispose()
		{
			Parameters.m_colorToWidthMap = null;
		}
	}

	public struct dd2rasterPreconversionParameters
	{
		public int m_nHideViewportBoundry;
	}

	public class dd2rasterPreconversionParams
	{
		public dd2rasterPreconversionParameters Parameters;
	}

	public struct dd2rasterStamp
	{
		public dd2rasterEnumStampType m_enumStampType;
		public dd2rasterEnumStampMode m_enumStampMode;
		public dd2rasterEnumStampPosition m_enumStampPosition;
		public string m_strFontName;
		public string m_strText;
		public int m_nFontSize;
	}

	public struct dd2rasterAutoSizeDetectInfo
	{
		public bool m_bCalculatePaperSize;
		public bool m_bIgonrePlotSettingsRotation;
		public bool m_bUsePaperSizeAsMax;
		public bool m_bPlotSettingsOverrides;
	}

	public struct dd2rasterLayoutInfo
	{
	}
}
