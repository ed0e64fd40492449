/*
 * A Windows Forms dialog that collects an input drawing path, an output path and an output format,
 * then drives the dd2raster library to convert the drawing. Pressing Convert starts the library
 * and fills a parameter block from its defaults. It then adjusts that block for the chosen format
 * and corrects the output extension. Fonts, a stamp and two callbacks are set before the
 * conversion runs. The static callbacks append messages to the shared static simpleLog, which is
 * cleared before each conversion and shown afterwards in a LogForm. PDF and TIFF outputs first
 * open the drawing to size it, converting layout by layout when there are several. The library is
 * always terminated in the finally block.
 */
namespace dd2raster_SimpleExample
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Diagnostics;
	using dd2raster;

	public class MainWnd : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtInput;
		private System.Windows.Forms.Button btnGO;
		private System.Windows.Forms.TextBox txtOutput;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnSrcBrowse;
		private System.Windows.Forms.Button btnDstBrowse;
		/// <summary>
		/// Holds OutputFormatInfo items; the drop-down shows each item's ToString text, and
		/// btnGO_Click reads the enum back through SelectedItem.
		/// </summary>
		private System.Windows.Forms.ComboBox cbOutputType;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Formats are added in a fixed order, so SelectedIndex 0 makes BMP the initial choice and
		/// SelectedItem is never null on first use.
		/// </summary>
		public MainWnd()
		{
			InitializeComponent();

			// Configure dialog
			cbOutputType.Items.Add(new OutputFormatInfo(dd2rasterEnumOutputFormat.dd2rasterOutputBmp, "BMP (Windows Bitmap)"));
			cbOutputType.Items.Add(new OutputFormatInfo(dd2rasterEnumOutputFormat.dd2rasterOutputJpeg, "JPEG (Joint Photographic Experts Group)"));
			cbOutputType.Items.Add(new OutputFormatInfo(dd2rasterEnumOutputFormat.dd2rasterOutputPng, "PNG (Portable Network Graphics)"));
			cbOutputType.Items.Add(new OutputFormatInfo(dd2rasterEnumOutputFormat.dd2rasterOutputEmf, "EMF (Portable Network Graphics)"));
			cbOutputType.Items.Add(new OutputFormatInfo(dd2rasterEnumOutputFormat.dd2rasterOutputPdf, "PDF (Portable Document Format)"));
			cbOutputType.Items.Add(new OutputFormatInfo(dd2rasterEnumOutputFormat.dd2rasterOutputTiff, "TIFF"));
			cbOutputType.Items.Add(new OutputFormatInfo(dd2rasterEnumOutputFormat.dd2rasterOutputDwg, "DWG"));
			cbOutputType.SelectedIndex = 0;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Static so that the static callback methods handed to the library can append to it
		/// without a form instance; btnGO_Click clears it before converting and copies it into the
		/// LogForm afterwards.
		/// </summary>
		static ArrayList simpleLog = new ArrayList();

		/// <summary>
		/// Turns each known error id into a tab-indented line so it reads as nested under the phase
		/// line before it; only the font-load error adds txt1 (the font name), and ids not listed
		/// add nothing.
		/// </summary>
		public static void errorCallback(dd2rasterEnumError errId, string txt1, string txt2, string txt3)
		{
			switch (errId)
			{
				case dd2rasterEnumError.dd2rasterErrInputConvertError:
					simpleLog.Add("\tConversion failed");
					break;
				case dd2rasterEnumError.dd2rasterErrInputFileOpenError:
					simpleLog.Add("\tCan not open intput file");
					break;
				case dd2rasterEnumError.dd2rasterErrFontLoadError:
					simpleLog.Add("\tCan not load font file : " + txt1);
					break;
				case dd2rasterEnumError.dd2rasterErrXrefFileOpenError:
					simpleLog.Add("\tCan not open xref file");
					break;
				case dd2rasterEnumError.dd2rasterErrInitError:
					simpleLog.Add("\tInitialization failed");
					break;
				case dd2rasterEnumError.dd2rasterErrOutputConvertError:
					simpleLog.Add("\tConversion failed");
					break;
				case dd2rasterEnumError.dd2rasterErrOutOfMemory:
					simpleLog.Add("\tOut of memory");
					break;
				case dd2rasterEnumError.dd2rasterErrFileWriteError:
					simpleLog.Add("\tCan not write to output file");
					break;
				case dd2rasterEnumError.dd2rasterErrOutputFolderCreationError:
					simpleLog.Add("\tCan not create output folder");
					break;
				case dd2rasterEnumError.dd2rasterErrExporterLoadModuleError:
					simpleLog.Add("\tCan not load specified exporter module");
					break;
				case dd2rasterEnumError.dd2rasterErrCTBLoadError:
					simpleLog.Add("\tCan not load ctb file");
					break;
				case dd2rasterEnumError.dd2rasterErrUnknownOutputFormat:
					simpleLog.Add("\tUnknown output format");
					break;
				case dd2rasterEnumError.dd2rasterErrVectorizationError:
					simpleLog.Add("\t.Error during file saving");
					break;
				case dd2rasterEnumError.dd2rasterErrInternal:
					simpleLog.Add("\tIntenral error occured");
					break;
				case dd2rasterEnumError.dd2rasterErrAborted:
					simpleLog.Add("\tOperation aborted");
					break;
				case dd2rasterEnumError.dd2rasterErrEncrypted:
					simpleLog.Add("\tSpecified intput file is encrypted");
					break;
				case dd2rasterEnumError.dd2rasterErrDecryptionFailed:
					simpleLog.Add("\tCan not decrypt file. Wrong password");
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Logs one unindented heading per phase; both vectorization phase values produce the same
		/// "Vectorization..." line, and other phases are ignored.
		/// </summary>
		public static void phaseCallback(dd2rasterEnumPhase phase)
		{
			switch (phase)
			{
				case dd2rasterEnumPhase.dd2rasterPhaseLoad:
					simpleLog.Add("Loading...");
					break;
				case dd2rasterEnumPhase.dd2rasterPhaseVectorization:
				case dd2rasterEnumPhase.dd2rasterPhaseVecotrisation2:
					simpleLog.Add("Vectorization...");
					break;
				case dd2rasterEnumPhase.dd2rasterPhaseRasterization:
					simpleLog.Add("Rasterization...");
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Replaces any extension on the output path with the one for the format. For example,
		/// "C:/out/a.b/file.txt" with PDF becomes "C:\out\a.b\file.pdf". "C:\out\a.b\file" gains
		/// ".pdf" without losing "a.b", because its last dot comes before the last backslash. An
		/// empty box is left empty.
		/// </summary>
		void SetOutputFileNameExtension(dd2rasterEnumOutputFormat format)
		{
			if (txtOutput.Text.Length == 0)
				return;

			//first strip the extension
			string fileName = txtOutput.Text;
			// Normalising separators lets a single LastIndexOf('\\') find the folder boundary for
			// paths typed with either slash.
			fileName = fileName.Replace('/', '\\');
			int extPos = fileName.LastIndexOf('.');
			// Requiring the dot to come after the last backslash stops a dot in a folder name from
			// being treated as the extension.
			if(extPos != -1 && extPos > fileName.LastIndexOf('\\'))
				fileName = fileName.Substring(0, extPos);
    
			switch (format)
			{
				case dd2rasterEnumOutputFormat.dd2rasterOutputBmp:
					txtOutput.Text = (fileName + ".bmp");
					break;
				case dd2rasterEnumOutputFormat.dd2rasterOutputJpeg:
					txtOutput.Text = (fileName + ".jpg");
					break;
				case dd2rasterEnumOutputFormat.dd2rasterOutputPng:
					txtOutput.Text = (fileName + ".png");
					break;
				case dd2rasterEnumOutputFormat.dd2rasterOutputEmf:
					txtOutput.Text = (fileName + ".emf");
					break;
				case dd2rasterEnumOutputFormat.dd2rasterOutputPdf:
					txtOutput.Text = (fileName + ".pdf");
					break;
				case dd2rasterEnumOutputFormat.dd2rasterOutputTiff:
					txtOutput.Text = (fileName + ".tif");
					break;
				case dd2rasterEnumOutputFormat.dd2rasterOutputDwg:
					txtOutput.Text = (fileName + ".dwg");
					break;
				default :
					break;
			}
		}

		void SetParameters(dd2rasterParams param)
		{
			// Set parameters
			param.Parameters.m_fDpiResolution = 300.0;
			param.Parameters.m_fWidth = 1024;
			param.Parameters.m_fHeight = 768;
			param.Parameters.m_enumColorDepth = dd2rasterEnumColorDepth.dd2rasterColorDepth256;
			param.Parameters.m_nAutoFitOrientation = 1;
			param.Parameters.m_enumUnits = dd2rasterEnumSizeUnits.dd2rasterUnitsPixel;
			param.Parameters.m_nTargetToMemory = 0;

			OutputFormatInfo fmt = cbOutputType.SelectedItem as OutputFormatInfo;
			if (fmt == null)
				throw new Exception("Output file type is not specified");

			param.Parameters.m_enumOutputFormat = fmt.outputFormat;
			param.Parameters.m_enumColorMode = dd2rasterEnumColorMode.dd2rasterColorModeBlackWhite;
			switch (fmt.outputFormat)
			{
				case dd2rasterEnumOutputFormat.dd2rasterOutputJpeg:
					param.Parameters.m_enumOutputFormat = dd2rasterEnumOutputFormat.dd2rasterOutputJpeg;
					break;
				case dd2rasterEnumOutputFormat.dd2rasterOutputPdf:
					param.Parameters.m_enumOutputFormat = dd2rasterEnumOutputFormat.dd2rasterOutputPdf;
					param.Parameters.m_enumOutputLayoutConversion = dd2rasterEnumLayoutConversionMode.dd2rasterLayoutConversionAll;
					break;
				case dd2rasterEnumOutputFormat.dd2rasterOutputTiff:
				default:
					param.Parameters.m_enumOutputFormat = dd2rasterEnumOutputFormat.dd2rasterOutputTiff;
					param.Parameters.m_enumOutputCompression = dd2rasterEnumCompression.dd2rasterCompressG4;
					param.Parameters.m_enumOutputLayoutConversion = dd2rasterEnumLayoutConversionMode.dd2rasterLayoutConversionAll;
					param.Parameters.m_enumColorMode = dd2rasterEnumColorMode.dd2rasterColorModeGrayScale;
					break;
			}
		}

		int SetVisibility(dd2rasterPreconversionParams preConvParams)
		{
			preConvParams.Parameters.m_nHideViewportBoundry = 1;
			return 0;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.txtInput = new System.Windows.Forms.TextBox();
			this.btnGO = new System.Windows.Forms.Button();
			this.txtOutput = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnSrcBrowse = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cbOutputType = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnDstBrowse = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtInput
			// 
			this.txtInput.Location = new System.Drawing.Point(16, 36);
			this.txtInput.Name = "txtInput";
			this.txtInput.Size = new System.Drawing.Size(336, 20);
			this.txtInput.TabIndex = 0;
			// 
			// btnGO
			// 
			this.btnGO.Location = new System.Drawing.Point(183, 192);
			this.btnGO.Name = "btnGO";
			this.btnGO.Size = new System.Drawing.Size(75, 23);
			this.btnGO.TabIndex = 1;
			this.btnGO.Text = "Convert";
			this.btnGO.Click += new System.EventHandler(this.btnGO_Click);
			// 
			// txtOutput
			// 
			this.txtOutput.Location = new System.Drawing.Point(16, 36);
			this.txtOutput.Name = "txtOutput";
			this.txtOutput.Size = new System.Drawing.Size(336, 20);
			this.txtOutput.TabIndex = 2;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnSrcBrowse);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.txtInput);
			this.groupBox1.Location = new System.Drawing.Point(4, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(432, 72);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Input settings";
			// 
			// btnSrcBrowse
			// 
			this.btnSrcBrowse.Location = new System.Drawing.Point(356, 36);
			this.btnSrcBrowse.Name = "btnSrcBrowse";
			this.btnSrcBrowse.Size = new System.Drawing.Size(64, 20);
			this.btnSrcBrowse.TabIndex = 2;
			this.btnSrcBrowse.Text = "Browse...";
			this.btnSrcBrowse.Click += new System.EventHandler(this.btnSrcBrowse_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(86, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Source file name";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cbOutputType);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.btnDstBrowse);
			this.groupBox2.Controls.Add(this.txtOutput);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Location = new System.Drawing.Point(4, 76);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(432, 108);
			this.groupBox2.TabIndex = 4;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Output settings";
			// 
			// cbOutputType
			// 
			this.cbOutputType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbOutputType.Location = new System.Drawing.Point(116, 64);
			this.cbOutputType.Name = "cbOutputType";
			this.cbOutputType.Size = new System.Drawing.Size(236, 21);
			this.cbOutputType.TabIndex = 5;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(40, 68);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(68, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Output type :";
			// 
			// btnDstBrowse
			// 
			this.btnDstBrowse.Location = new System.Drawing.Point(356, 36);
			this.btnDstBrowse.Name = "btnDstBrowse";
			this.btnDstBrowse.Size = new System.Drawing.Size(64, 20);
			this.btnDstBrowse.TabIndex = 3;
			this.btnDstBrowse.Text = "Browse...";
			this.btnDstBrowse.Click += new System.EventHandler(this.btnDstBrowse_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(105, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "Destination file name";
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "All supported files|*.dxf;*.dwg;*.pdf;*.dgn;*.dwf;*.hpgl;*.plt";
			this.openFileDialog.RestoreDirectory = true;
			this.openFileDialog.ShowReadOnly = true;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Filter = "All Files (*.*)|*.*";
			this.saveFileDialog.RestoreDirectory = true;
			// 
			// MainWnd
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(440, 222);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnGO);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "MainWnd";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "dd2raster Simple Example";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainWnd());
		}

		/// <summary>
		/// Marked unsafe because the multi-layout branch stores the address of a local variable in
		/// the parameter block. Every failure, including the empty-field checks, surfaces as an
		/// exception caught below.
		/// </summary>
		private unsafe void btnGO_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The wait cursor is restored in the finally block whether or not conversion
				// succeeds.
				this.Cursor = Cursors.WaitCursor;
				if (txtInput.Text.Length == 0)
					throw new Exception("Input file name is not specified.");

				if (txtOutput.Text.Length == 0)
					throw new Exception("Output file name is not specified.");

				// Init plug-in
				dd2rasterNET.dd2rasterInit(null, 0);

				dd2rasterParams param = new dd2rasterParams();
				// Defaults are loaded first so the assignments that follow override only the
				// fields they name.
				dd2rasterNET.dd2rasterSetDefaultParams(ref param);

				// Set parameters
				// An item that is not an OutputFormatInfo gives null too and is rejected.
				OutputFormatInfo fmt = cbOutputType.SelectedItem as OutputFormatInfo;
				if (fmt == null)
					throw new Exception("Output file type is not specified");

				// Black-and-white is the base colour mode for every format; only TIFF switches to
				// grayscale below, while BMP, PNG, EMF and DWG fall through the switch with the
				// format and colour mode as set here.
				param.Parameters.m_enumOutputFormat = fmt.outputFormat;
				param.Parameters.m_enumColorMode = dd2rasterEnumColorMode.dd2rasterColorModeBlackWhite;
				switch (fmt.outputFormat)
				{
					case dd2rasterEnumOutputFormat.dd2rasterOutputJpeg:
						// JPEG quality is set only for JPEG output; the other formats keep the
						// default value.
						param.Parameters.m_nOutputJpegQuality = 80;
						param.Parameters.m_enumOutputFormat = dd2rasterEnumOutputFormat.dd2rasterOutputJpeg;
						break;
					case dd2rasterEnumOutputFormat.dd2rasterOutputPdf:
						param.Parameters.m_enumOutputLayoutConversion = dd2rasterEnumLayoutConversionMode.dd2rasterLayoutConversionAll;
						param.Parameters.m_enumOutputFormat = dd2rasterEnumOutputFormat.dd2rasterOutputPdf;
						break;
					case dd2rasterEnumOutputFormat.dd2rasterOutputTiff:
						param.Parameters.m_enumOutputFormat = dd2rasterEnumOutputFormat.dd2rasterOutputTiff;
						param.Parameters.m_enumOutputCompression = dd2rasterEnumCompression.dd2rasterCompressG4;
						// TIFF uses the Layout conversion mode, unlike PDF, which uses All, and
						// also gets G4 compression.
						param.Parameters.m_enumOutputLayoutConversion = dd2rasterEnumLayoutConversionMode.dd2rasterLayoutConversionLayout;
						param.Parameters.m_enumColorMode = dd2rasterEnumColorMode.dd2rasterColorModeGrayScale;
						break;
				}

				// Output to file
				param.Parameters.m_nTargetToMemory = 0;

                // Color to width specification
                param.Parameters.m_enumColorToWidthMappingMode = dd2rasterEnumColorToWidthMappingMode.dd2rasterColorToWidthMMs;
				
				// Correct extension
				SetOutputFileNameExtension(param.Parameters.m_enumOutputFormat);
				// Passed after the extension correction, so the library receives the path with the
				// adjusted extension.
				dd2rasterNET.dd2rasterSetPdf2Dxf(ref param, txtOutput.Text);
				
				// Set Fonts
				dd2rasterNET.dd2rasterSetFontsPath(".\\Fonts");
				// These are relative paths, so they resolve against the process's current working
				// directory, not the executable's folder.
				dd2rasterNET.dd2rasterSetDefaultFont(".\\Fonts\\default.shx");

				// Set Stamps
				dd2rasterStamp stamp = new dd2rasterStamp();
				// The stamp starts from library defaults; only the fields assigned next change
				// before it is registered with SetStamp.
				dd2rasterNET.dd2rasterSetDefaultStamp(ref stamp);
				stamp.m_enumStampType = dd2rasterEnumStampType.dd2rasterEnumStampTypeStamp;
				stamp.m_enumStampMode = dd2rasterEnumStampMode.dd2rasterStampModeBlackWhite;
				stamp.m_strFontName = "Courier New";
				stamp.m_strText = "Courier New Stamp";
				stamp.m_enumStampPosition = dd2rasterEnumStampPosition.dd2rasterStampPositionBottom;
				stamp.m_nFontSize = 10;
				dd2rasterNET.dd2rasterSetStamp(ref stamp);

				// Set callbacks
				dd2rasterNET.dd2rasterSetErrorCallback(new ErrorDelegate(errorCallback));
				dd2rasterNET.dd2rasterSetPhaseCallback(new PhaseDelegate(phaseCallback));
				
				// Clearing after registration and before any drawing is opened keeps the log to
				// this run's messages only.
				simpleLog.Clear();
				
				// Only PDF and TIFF go through opening the drawing and detecting its size; every
				// other format is converted directly from the two paths.
				if(fmt.outputFormat == dd2rasterEnumOutputFormat.dd2rasterOutputPdf ||
					fmt.outputFormat == dd2rasterEnumOutputFormat.dd2rasterOutputTiff)
				{
					// Layouts can be enumerated only after drawing is opened (Init() loads and closes last opened file)

					// Open drawing
					dd2rasterNET.dd2rasterOpen(txtInput.Text);
					
					// Check layout count
					int nLayouts = dd2rasterNET.dd2rasterGetLayoutCount();
					
					// With two or more layouts each layout becomes one page of a multi-page
					// output; zero or one layout goes to the single-conversion branch, which uses
					// layout index 0.
					if (nLayouts > 1)
					{

						int i, hRet;
						for (i = 0; i < nLayouts; i++)
						{
							// Reset each pass because the flags are OR-ed in, and leftover flags
							// from the previous page would otherwise accumulate. With 3 layouts
							// the pages get Begin, Append, End; with 2 they get Begin, End.
							param.Parameters.m_enumMultiPageMode = 0;
							if (i == 0)
							{
								param.Parameters.m_enumMultiPageMode |= dd2rasterEnumMultiPageMode.dd2rasterMultiPageModeBegin;
							}
							else if (i == nLayouts - 1)
							{
								param.Parameters.m_enumMultiPageMode |= dd2rasterEnumMultiPageMode.dd2rasterMultiPageModeEnd;
							}
							else
							{
								param.Parameters.m_enumMultiPageMode |= dd2rasterEnumMultiPageMode.dd2rasterMultiPageModeAppend;
							}

							// hRet lives in this method's stack frame, so the pointer stays valid
							// through each dd2rasterConvertLayout call made in this loop.
							param.Parameters.m_lpTargetHandle = new IntPtr(&hRet); // file handles are 32-bit in Windows / indistinguishable from pointers using /clr

							// Calculate content extents and decide the orientation of paper to put this sheet there
							dd2rasterAutoSizeDetectInfo autoSizeInfo = new dd2rasterAutoSizeDetectInfo();

							// Map drawing into paper size
							autoSizeInfo.m_bCalculatePaperSize = true;
							// These autosize flags differ from the single-layout branch: here
							// plot-settings rotation is ignored and plot settings override the
							// result.
							autoSizeInfo.m_bIgonrePlotSettingsRotation = true;
							autoSizeInfo.m_bUsePaperSizeAsMax = false;
							autoSizeInfo.m_bPlotSettingsOverrides = true;

							// Set automatic output size detection 
							param.Parameters.m_enumOutputSizeDetection = dd2rasterEnumOutputSize.dd2rasterAutoSizeDetectUnlimited;
							param.Parameters.m_nAutoSizeDetectFromInputFormat = 1;
							
							// Calculate target size and adjust output size
							dd2rasterNET.dd2rasterDetectSizeFromDrawing(ref param, i, ref autoSizeInfo);

							// This is not needed for this file
							dd2rasterLayoutInfo layoutInfo = new dd2rasterLayoutInfo();
							dd2rasterNET.dd2rasterGetLayoutInfo(ref layoutInfo, i,
                                dd2rasterEnumLayoutCalculation.dd2rasterLayoutCalculationInitial | dd2rasterEnumLayoutCalculation.dd2rasterLayoutCalculationPaperSize);
							
							param.Parameters.m_nAutoSizeDetectFromInputFormat = 1;

							// Convert
							dd2rasterNET.dd2rasterConvertLayout(txtOutput.Text, param, i, nLayouts);
						}
						

						// The drawing is closed only once, after every layout has been converted.
						dd2rasterNET.dd2rasterClose();
					}
					else
					{
						// The single-layout branch keeps plot-settings rotation and does not let
						// plot settings override the result.
						dd2rasterAutoSizeDetectInfo autoSizeInfo = new dd2rasterAutoSizeDetectInfo();
						autoSizeInfo.m_bCalculatePaperSize = true;
						autoSizeInfo.m_bIgonrePlotSettingsRotation = false;
						autoSizeInfo.m_bUsePaperSizeAsMax = false;
						autoSizeInfo.m_bPlotSettingsOverrides = false;

						// Set automatic output size detection 
						param.Parameters.m_enumOutputSizeDetection = dd2rasterEnumOutputSize.dd2rasterAutoSizeDetectUnlimited;
						param.Parameters.m_nAutoSizeDetectFromInputFormat = 1;
						
						// Calculate target size and adjust output size
						dd2rasterNET.dd2rasterDetectSizeFromDrawing(ref param, 0, ref autoSizeInfo);

						// The size is known, so the opened drawing is closed before the file is
						// converted from its path.
						dd2rasterNET.dd2rasterClose();

						// Convert
						dd2rasterNET.dd2rasterConvert(txtInput.Text, txtOutput.Text, param);
					}
				}
				else
					dd2rasterNET.dd2rasterConvert(txtInput.Text, txtOutput.Text, param);

				// Reached only when conversion returns without throwing.
				param.Dispose();

				// A form shown with ShowDialog is not disposed when it closes, so it is disposed
				// explicitly once the user closes it.
				LogForm frm = new LogForm();
				frm.LogData = (string[])simpleLog.ToArray(typeof(string));
				frm.ShowDialog();
				frm.Dispose();
			}
			catch (Exception ex)
			{
				// Shows the exception's message to the user and also writes the full exception,
				// including its stack trace, to the trace output.
				MessageBox.Show(ex.Message, "Error occured...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Trace.WriteLine(ex, "Exception");
			}
			finally
			{
				// Don't forget cleanup
				dd2rasterNET.dd2rasterTerminate();
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Cancelling the dialog leaves the current input path unchanged.
		/// </summary>
		private void btnSrcBrowse_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				txtInput.Text = openFileDialog.FileName;
			}
			openFileDialog.Dispose();
		}

		/// <summary>
		/// Cancelling the dialog leaves the current output path unchanged; the extension is
		/// corrected only when Convert is pressed.
		/// </summary>
		private void btnDstBrowse_Click(object sender, System.EventArgs e)
		{
			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				txtOutput.Text = saveFileDialog.FileName;
			saveFileDialog.Dispose();
		}
	}

	/// <summary>
	/// Pairs a library output format with its display label; ToString returns the label so the
	/// combo box shows readable text while the code reads outputFormat.
	/// </summary>
	public class OutputFormatInfo
	{
		public dd2rasterEnumOutputFormat outputFormat;
		public string formatName;

		public OutputFormatInfo(dd2rasterEnumOutputFormat format_, string name_)
		{
			outputFormat = format_;
			formatName = name_;
		}

		public override string ToString()
		{
			return formatName;
		}
	}

}
