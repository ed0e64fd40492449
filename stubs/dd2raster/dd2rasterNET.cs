// Stand-in for the dd2raster library (an outside CAD-to-raster renderer that can't be had here).
// It renders nothing: it reads the input, reports its phases and errors through the callbacks,
// and writes blank white pages at the parameters' size in the parameters' format.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BitMiracle.LibTiff.Classic;

namespace dd2raster
{
	public static class dd2rasterNET
	{
		static ErrorDelegate errorCallback;
		static PhaseDelegate phaseCallback;
		static string fontsPath, defaultFont, password, pdf2DxfOutput;
		static dd2rasterStamp stamp;
		// The open drawing, its layout count, and the pages of a multi-page document in progress.
		static string drawing;
		static int layoutCount;
		static List<Size> document;

		public static void dd2rasterInit(string reserved, int flags)
		{
			fontsPath = defaultFont = password = pdf2DxfOutput = null;
			stamp = new dd2rasterStamp();
			dd2rasterClose();
		}

		public static void dd2rasterTerminate()
		{
			dd2rasterInit(null, 0);
			errorCallback = null;
			phaseCallback = null;
		}

		public static void dd2rasterSetDefaultParams(ref dd2rasterParams param)
		{
			param.Parameters = new dd2rasterParameters
			{
				m_fDpiResolution = 96,
				m_fWidth = 1024,
				m_fHeight = 768,
				m_enumUnits = dd2rasterEnumSizeUnits.dd2rasterUnitsPixel,
				m_enumOutputFormat = dd2rasterEnumOutputFormat.dd2rasterOutputBmp
			};
		}

		public static void dd2rasterSetPdf2Dxf(ref dd2rasterParams param, string output) { pdf2DxfOutput = output; }

		public static void dd2rasterSetFontsPath(string path) { fontsPath = path; }

		public static void dd2rasterSetDefaultFont(string font) { defaultFont = font; }

		public static void dd2rasterSetPassword(string text) { password = text; }

		public static void dd2rasterSetDefaultStamp(ref dd2rasterStamp value) { value = new dd2rasterStamp(); }

		public static void dd2rasterSetStamp(ref dd2rasterStamp value) { stamp = value; }

		public static void dd2rasterSetErrorCallback(ErrorDelegate callback) { errorCallback = callback; }

		public static void dd2rasterSetPhaseCallback(PhaseDelegate callback) { phaseCallback = callback; }

		public static void dd2rasterOpen(string fileName)
		{
			dd2rasterClose();
			layoutCount = Load(fileName);
			if (layoutCount > 0)
				drawing = fileName;
		}

		public static int dd2rasterGetLayoutCount()
		{
			return drawing == null ? 0 : layoutCount;
		}

		public static void dd2rasterClose()
		{
			drawing = null;
			layoutCount = 0;
			document = null;
		}

		public static void dd2rasterDetectSizeFromDrawing(ref dd2rasterParams param, int layoutIndex, ref dd2rasterAutoSizeDetectInfo info) { }

		public static void dd2rasterGetLayoutInfo(ref dd2rasterLayoutInfo info, int layoutIndex, dd2rasterEnumLayoutCalculation calculation) { }

		public static void dd2rasterConvert(string input, string output, dd2rasterParams param)
		{
			if (Load(input) == 0)
				return;
			Render();
			Write(output, param.Parameters, new List<Size> { PageSize(param.Parameters) });
		}

		/// <summary>
		/// One layout of the open drawing. Begin starts a document, Append adds a page, End adds the
		/// last page and writes the file; with no flag the page is written on its own.
		/// </summary>
		public static void dd2rasterConvertLayout(string output, dd2rasterParams param, int layoutIndex, int layouts)
		{
			Render();
			dd2rasterEnumMultiPageMode mode = param.Parameters.m_enumMultiPageMode;
			if (mode == 0 || (mode & dd2rasterEnumMultiPageMode.dd2rasterMultiPageModeBegin) != 0 || document == null)
				document = new List<Size>();
			document.Add(PageSize(param.Parameters));
			if (mode == 0 || (mode & dd2rasterEnumMultiPageMode.dd2rasterMultiPageModeEnd) != 0)
			{
				Write(output, param.Parameters, document);
				document = null;
			}
		}

		/// <summary>
		/// Reads the drawing and gives its layout count: the LAYOUT objects of a text DXF, at least
		/// 1; 1 for any other file. A file that can't be read is reported and gives 0.
		/// </summary>
		static int Load(string fileName)
		{
			phaseCallback?.Invoke(dd2rasterEnumPhase.dd2rasterPhaseLoad);
			try
			{
				string[] lines = File.ReadAllLines(fileName);
				int layouts = 0;
				if (string.Equals(Path.GetExtension(fileName), ".dxf", StringComparison.OrdinalIgnoreCase))
					for (int i = 0; i + 1 < lines.Length; i += 2)
						if (lines[i].Trim() == "0" && lines[i + 1].Trim() == "LAYOUT")
							layouts++;
				return Math.Max(layouts, 1);
			}
			catch (Exception)
			{
				errorCallback?.Invoke(dd2rasterEnumError.dd2rasterErrInputFileOpenError, fileName, "", "");
				return 0;
			}
		}

		static void Render()
		{
			phaseCallback?.Invoke(dd2rasterEnumPhase.dd2rasterPhaseVectorization);
			phaseCallback?.Invoke(dd2rasterEnumPhase.dd2rasterPhaseRasterization);
		}

		/// <summary>
		/// The page in pixels: the parameters' size, or millimetres at the dpi.
		/// </summary>
		static Size PageSize(dd2rasterParameters p)
		{
			double scale = p.m_enumUnits == dd2rasterEnumSizeUnits.EnumSizeUnitMillimeter ? p.m_fDpiResolution / 25.4 : 1;
			return new Size((int)Math.Round(p.m_fWidth * scale), (int)Math.Round(p.m_fHeight * scale));
		}

		static void Write(string output, dd2rasterParameters p, List<Size> pages)
		{
			try
			{
				switch (p.m_enumOutputFormat)
				{
					case dd2rasterEnumOutputFormat.dd2rasterOutputPdf:
						WritePdf(output, pages, p.m_fDpiResolution);
						break;
					case dd2rasterEnumOutputFormat.dd2rasterOutputTiff:
						WriteTiff(output, pages, p.m_enumOutputCompression == dd2rasterEnumCompression.dd2rasterCompressG4);
						break;
					case dd2rasterEnumOutputFormat.dd2rasterOutputDwg:
						File.WriteAllText(output, "0\nSECTION\n2\nHEADER\n9\n$ACADVER\n1\nAC1015\n0\nENDSEC\n0\nEOF\n");
						break;
					default:
						WriteImage(output, pages[0], p);
						break;
				}
			}
			catch (Exception)
			{
				errorCallback?.Invoke(dd2rasterEnumError.dd2rasterErrFileWriteError, output, "", "");
			}
		}

		static void WriteImage(string output, Size size, dd2rasterParameters p)
		{
			// Saved through a stream, so that Mono's path mapping (MONO_IOMAP) applies to the name.
			using (var bitmap = new Bitmap(size.Width, size.Height))
			using (FileStream file = File.Create(output))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
					g.Clear(Color.White);
				switch (p.m_enumOutputFormat)
				{
					case dd2rasterEnumOutputFormat.dd2rasterOutputJpeg:
						var quality = new EncoderParameters(1);
						quality.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)p.m_nOutputJpegQuality);
						bitmap.Save(file, ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid), quality);
						break;
					case dd2rasterEnumOutputFormat.dd2rasterOutputPng:
					// GDI+ has no EMF encoder and writes a bitmap saved as EMF as PNG.
					case dd2rasterEnumOutputFormat.dd2rasterOutputEmf:
						bitmap.Save(file, ImageFormat.Png);
						break;
					default:
						bitmap.Save(file, ImageFormat.Bmp);
						break;
				}
			}
		}

		/// <summary>
		/// One white bilevel page a layout.
		/// </summary>
		static void WriteTiff(string output, List<Size> pages, bool ccitt4)
		{
			using (Tiff tiff = Tiff.Open(output, "w"))
			{
				if (tiff == null)
					throw new IOException("Can not write " + output);
				for (int page = 0; page < pages.Count; page++)
				{
					int width = pages[page].Width, height = pages[page].Height;
					tiff.SetField(TiffTag.IMAGEWIDTH, width);
					tiff.SetField(TiffTag.IMAGELENGTH, height);
					tiff.SetField(TiffTag.BITSPERSAMPLE, 1);
					tiff.SetField(TiffTag.SAMPLESPERPIXEL, 1);
					tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISWHITE);
					tiff.SetField(TiffTag.COMPRESSION, ccitt4 ? Compression.CCITTFAX4 : Compression.NONE);
					tiff.SetField(TiffTag.ROWSPERSTRIP, height);
					tiff.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
					tiff.SetField(TiffTag.PAGENUMBER, page, pages.Count);
					byte[] row = new byte[(width + 7) / 8];
					for (int y = 0; y < height; y++)
						tiff.WriteScanline(row, y);
					tiff.WriteDirectory();
				}
			}
		}

		/// <summary>
		/// A minimal PDF with one empty page a layout, sized in points at the dpi.
		/// </summary>
		static void WritePdf(string output, List<Size> pages, double dpi)
		{
			var pdf = new StringBuilder("%PDF-1.4\n");
			var offsets = new List<int>();
			var objects = new List<string>
			{
				"<< /Type /Catalog /Pages 2 0 R >>",
				"<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((page, i) => (i + 3) + " 0 R")) + "] /Count " + pages.Count + " >>"
			};
			foreach (Size page in pages)
				objects.Add(string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0:0.##} {1:0.##}] >>", page.Width * 72 / dpi, page.Height * 72 / dpi));
			for (int i = 0; i < objects.Count; i++)
			{
				offsets.Add(pdf.Length);
				pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
			}
			int xref = pdf.Length;
			pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
			foreach (int offset in offsets)
				pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
			pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
			File.WriteAllText(output, pdf.ToString(), Encoding.ASCII);
		}
	}
}
