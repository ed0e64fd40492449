/*
 * A Windows Forms window lets the user pick a source drawing, a destination path and an output
 * format, then runs the dd2raster library to convert the file and shows a log of what happened.
 * The format dropdown holds OutputFormatInfo items, whose ToString gives the text shown in the
 * list. On Convert, btnGO_Click does the following in order: it initializes the library, builds a
 * dd2rasterParams from library defaults plus format-specific settings, and rewrites the output
 * extension. It then registers static error and phase callbacks that append to one shared static
 * log, runs the conversion, and passes that log to LogForm. For PDF and TIFF it opens the input
 * first to count layouts and can emit each layout as a page of one multi-page output; other
 * formats use a single conversion call. The finally block terminates the library whether or not
 * the conversion succeeded.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

using dd2raster;

// This class represents main application window
namespace dd2raster_SimpleExample
{
	/// <summary>
	/// Main application window.
	/// </summary>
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
		private System.Windows.Forms.ComboBox cbOutputType;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;

		/// <summary>
		/// Static because errorCallback and phaseCallback are static and have no window instance;
		/// btnGO_Click clears it just before the conversion calls and copies it into LogForm
		/// afterwards.
		/// </summary>
		private static ArrayList simpleLog = new ArrayList();	// logging buffer

		private System.ComponentModel.Container components = null;

		public MainWnd()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// addding selectable output formats
			cbOutputType.Items.Add( new OutputFormatInfo(	dd2rasterEnumOutputFormat.EnumOutputFormatBmp, 
																										"BMP (Windows Bitmap)"));
			cbOutputType.Items.Add( new OutputFormatInfo(	dd2rasterEnumOutputFormat.EnumOutputFormatJpeg, 
																										"JPEG (Joint Photographic Experts Group)"));
			cbOutputType.Items.Add( new OutputFormatInfo(	dd2rasterEnumOutputFormat.EnumOutputFormatPng, 
																										"PNG (Portable Network Graphics)"));
			cbOutputType.Items.Add( new OutputFormatInfo(	dd2rasterEnumOutputFormat.EnumOutputFormatEmf, 
																										"EMF (Portable Network Graphics)"));
			cbOutputType.Items.Add( new OutputFormatInfo(	dd2rasterEnumOutputFormat.EnumOutputFormatPdfVector, 
																										"PDF (Portable Document Format)"));
			cbOutputType.Items.Add( new OutputFormatInfo(	dd2rasterEnumOutputFormat.EnumOutputFormatTiff, 
																										"TIFF"));
			
			// Selecting the first entry (BMP) makes SelectedItem non-null from the start; with the
			// DropDownList style the user can change the choice but not type a value.
			cbOutputType.SelectedIndex = 0;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
			// Blocks until the main window closes, so the process lifetime is the window's
			// lifetime.
			Application.Run(new MainWnd());
		}

		// error callback for dd2raster
		public static void errorCallback( dd2rasterEnumError errId, string txt1, string txt2, string txt3)
    {
			// Maps each library error code to one tab-indented log line so it sits under the last
			// phase header. Only the font error uses txt1, and codes not listed here reach default
			// and add nothing.
			switch( errId)
			{
				case dd2rasterEnumError.EnumErrConversionNotComplete :
					simpleLog.Add("\tConversion failed");
					break;
				case dd2rasterEnumError.EnumErrInternal :
					simpleLog.Add("\tIntenral error occured");
					break;
				case dd2rasterEnumError.EnumErrCreateInput :
					simpleLog.Add("\tCan not open intput file");
					break;
				case dd2rasterEnumError.EnumErrLoadFont :
					// txt1 carries the font name for this error and is appended as given.
					simpleLog.Add("\tCan not load font file : " + txt1);
					break;
				case dd2rasterEnumError.EnumErrCreateXRef :
					simpleLog.Add("\tCan not open xref file");
					break;
				case dd2rasterEnumError.EnumErrInitialization :
					simpleLog.Add("\tInitialization failed");
					break;
				case dd2rasterEnumError.EnumErrConversion :
					simpleLog.Add("\tConversion failed");
					break;
				case dd2rasterEnumError.EnumErrOutOfMemory :
					simpleLog.Add("\tOut of memory");
					break;
				case dd2rasterEnumError.EnumErrLoadCtb :
					simpleLog.Add("\tCan not load ctb file");
					break;
				case dd2rasterEnumError.EnumErrCreateFolder :
					simpleLog.Add("\tCan not create output folder");
					break;
				case dd2rasterEnumError.EnumErrLoadExporter :
					simpleLog.Add("\tCan not load specified exporter module");
					break;
				case dd2rasterEnumError.EnumErrWriteToOutput :
					simpleLog.Add("\tCan not write to output file");
					break;
				case dd2rasterEnumError.EnumErrFormatNotSupported :
					simpleLog.Add("\tUnknown output format");
					break;
				case dd2rasterEnumError.EnumErrFileSave :
					simpleLog.Add("\t.Error during file saving");
					break;
				case dd2rasterEnumError.EnumErrUserAborted :
					simpleLog.Add("\tOperation aborted");
					break;
				case dd2rasterEnumError.EnumErrDoDecrypt :
					simpleLog.Add( "\tCan not decrypt file. Wrong password");
					break;
				case dd2rasterEnumError.EnumErrEncryptedFile :
					simpleLog.Add( "\tSpecified intput file is encrypted");
					break;

				default:
					break;
			}
    }

		// phase callback for dd2raster
		public static void phaseCallback( dd2rasterEnumPhase phase)
		{
			// Each phase adds one unindented header line. Detecting and Vectorizing share the same
			// header, so both can produce "Vectorization..." twice in a row. Phases not listed add
			// nothing.
			switch( phase)
			{
				case dd2rasterEnumPhase.EnumPhaseUnknown :
				{
					simpleLog.Add( "Loading...");
					break;
				}
				case dd2rasterEnumPhase.EnumPhaseDetecting :
				case dd2rasterEnumPhase.EnumPhaseVectorizing :
				{
					simpleLog.Add( "Vectorization...");
					break;
				}
				case dd2rasterEnumPhase.EnumPhaseRasterizing :
				{
					simpleLog.Add( "Rasterization...");
					break;
				}
			}
		}

		// output file name editor ( change file extension )
		private void SetOutputFileNameExtension( dd2rasterEnumOutputFormat format)
		{
			// With an empty box there is no name to re-extend, so the text is left untouched.
			if( txtOutput.Text.Length == 0)
				return;

			string		strName = txtOutput.Text;
			// Forward slashes are turned into backslashes so the separator check below sees every
			// folder boundary; the normalized form is what gets written back.
			strName = strName.Replace( '/', '\\');

			// A dot counts as an extension only after the last backslash. For example,
			// C:\out.v2\plan keeps its name and becomes C:\out.v2\plan.png for PNG, while
			// C:\out\plan.bmp becomes C:\out\plan.png.
			int				nDotPos = strName.LastIndexOf( '.');

			// remove current extension
			if( nDotPos != -1 && nDotPos > strName.LastIndexOf( '\\'))
				strName = strName.Substring( 0, nDotPos);

			// For a format not listed here the text box is not assigned, so the old name and
			// extension stay as they were.
			switch( format)
			{
				case dd2rasterEnumOutputFormat.EnumOutputFormatBmp :
					txtOutput.Text = strName + ".bmp";
					break;

				case dd2rasterEnumOutputFormat.EnumOutputFormatJpeg :
					txtOutput.Text = strName + ".jpg";
					break;

				case dd2rasterEnumOutputFormat.EnumOutputFormatPng :
					txtOutput.Text = strName + ".png";
					break;

				case dd2rasterEnumOutputFormat.EnumOutputFormatEmf :
					txtOutput.Text = strName + ".emf";
					break;

				case dd2rasterEnumOutputFormat.EnumOutputFormatPdfVector :
					txtOutput.Text = strName + ".pdf";
					break;

				case dd2rasterEnumOutputFormat.EnumOutputFormatTiff :
					txtOutput.Text = strName + ".tif";
					break;
			}
		}

		/// <summary>
		/// Fills a fixed page of 841 × 1189 in millimetre units at 300 DPI with true color, then
		/// applies format settings. Any format other than JPEG or PDF reaches the default branch,
		/// which forces the format to TIFF.
		/// </summary>
		private void SetParameters( dd2rasterParams param)
		{
			param.Parameters.m_fDpiResolution = 300;
			param.Parameters.m_fWidth = 841;	// A0
			param.Parameters.m_fHeight = 1189;
			param.Parameters.m_enumColorDepth = dd2rasterEnumColorDepth.EnumColorDepthTrueColor;
			param.Parameters.m_nAutoFitOrientation = 1;
			param.Parameters.m_enumUnits = dd2rasterEnumSizeUnits.EnumSizeUnitMillimeter;
			// File output only; m_lpTargetHandle is not used here.
			param.Parameters.m_nTargetToMemory = 0;	// 0 - convert to file 1 - to memory ( not used in simple example)

			// process indiidual settings by ouput format
			OutputFormatInfo		ofInfo = cbOutputType.SelectedItem as OutputFormatInfo;
			// A cleared dropdown stops setup with a plain Exception carrying this message.
			if( ofInfo == null)
				throw new Exception("Output file type is not specified");
			
			param.Parameters.m_enumOutputFormat = ofInfo.outputFormat;
			param.Parameters.m_enumColorMode = dd2rasterEnumColorMode.EnumColorBlackWhite;

			switch( ofInfo.outputFormat)
			{
				case dd2rasterEnumOutputFormat.EnumOutputFormatJpeg :	
				{
					// ... nothing special 
					param.Parameters.m_enumOutputFormat = dd2rasterEnumOutputFormat.EnumOutputFormatJpeg;
					break;
				}
				case dd2rasterEnumOutputFormat.EnumOutputFormatPdfVector :	
				{
					param.Parameters.m_enumOutputFormat = dd2rasterEnumOutputFormat.EnumOutputFormatPdfVector;
					param.Parameters.m_enumOutputLayoutConversion = dd2rasterEnumLayoutConversionMode.EnumLayoutConversionOriginal;
					break;
				}
				// TIFF and every unlisted format share this branch, so BMP, PNG and EMF selections
				// are replaced by TIFF here.
				case dd2rasterEnumOutputFormat.EnumOutputFormatTiff :	
				default :
				{
					param.Parameters.m_enumOutputFormat = dd2rasterEnumOutputFormat.EnumOutputFormatTiff;
					param.Parameters.m_enumOutputCompression = dd2rasterEnumCompression.EnumCompressionCCITT4;
					param.Parameters.m_enumOutputLayoutConversion = dd2rasterEnumLayoutConversionMode.EnumLayoutConversionOriginal;
					param.Parameters.m_enumColorMode = dd2rasterEnumColorMode.EnumColorBlackWhiteDitheredRandom;
					break;
				}
			}
		}

		// visibility editor ( in this example only one)
		private int SetVisibility( dd2rasterPreconversionParams preConvParams)
		{
			// Sets one flag on the pre-conversion parameters and always returns 0.
			preConvParams.Parameters.m_nHideViewportBoundry = 1;
			return 0;
		}

		// override with another call if needed
		private void SetEntityLineWidthMode( ref dd2rasterParams param)
		{
			// Selects entity mode; no color-to-width table is passed in this mode.
			param.Parameters.m_enumColorToWidthMappingMode = dd2rasterEnumColorToWidthMappingMode.EnumColorToWidthModeEntity;
		}

		// override with another call if needed
		private void SetColorMapLineWidthMode( ref dd2rasterParams param)
		{
			// Switches to mapping mode and hands over a nine-entry table in one call. Each entry
			// pairs a color index with a width; for example, index 1 (nRed) maps to 0.15 and index
			// 10 (nBlack) to 0.5.
			param.Parameters.m_enumColorToWidthMappingMode = dd2rasterEnumColorToWidthMappingMode.EnumColorToWidthModeMapping;

			// fill color mapping array
			dd2rasterColorToWidthMap[]			nColorDef = new dd2rasterColorToWidthMap[9];

			// The index values are passed to the library exactly as written here.
			int			nRed = 1, nYellow = 3, nGreen = 2, nCyan = 5, nBlue = 6, 
							nMagenta = 11, nDarkGray = 8, nLightGray = 4, nBlack = 10;

			nColorDef[0] = new dd2rasterColorToWidthMap( nRed, 0.15, "");
    nColorDef[1] = new dd2rasterColorToWidthMap( nYellow, 0.7, "");
    nColorDef[2] = new dd2rasterColorToWidthMap( nGreen, 1.2, "");
    nColorDef[3] = new dd2rasterColorToWidthMap( nCyan, 2.11, "");
    nColorDef[4] = new dd2rasterColorToWidthMap( nBlue, 0.18, "");
    nColorDef[5] = new dd2rasterColorToWidthMap( nMagenta, 1.06, "");
    nColorDef[6] = new dd2rasterColorToWidthMap( nDarkGray, 1.58, "");
    nColorDef[7] = new dd2rasterColorToWidthMap( nLightGray, 2.0, "");
    nColorDef[8] = new dd2rasterColorToWidthMap( nBlack, 0.5, "");

			param.Parameters.SetColorToWidthMapping( nColorDef);
		}

		/// <summary>
		/// The single place btnGO_Click goes through to choose the width mode; calling
		/// SetColorMapLineWidthMode here instead would switch the conversion to the table.
		/// </summary>
		private void SetLineWidthMode( ref dd2rasterParams param)
		{
			SetEntityLineWidthMode( ref param);
		}

		/// <summary>
		/// Declared unsafe because the multi-layout loop takes the address of its loop counter.
		/// </summary>
		private unsafe void btnGO_Click(object sender, System.EventArgs e)
		{
			try
			{
				// something quick is to come
				this.Cursor = Cursors.WaitCursor;

				// These checks run before dd2rasterInit. The finally block still calls
				// dd2rasterTerminate when they throw.
				if( txtInput.Text.Length == 0)
					throw new Exception("Input file name is not specified.");

				if( txtOutput.Text.Length == 0)
					throw new Exception("Output file name is not specified.");

				// initialize dd2raster
				dd2rasterNET.dd2rasterInit( null, 0);
				// set password for encrypted files
				dd2rasterNET.dd2rasterSetPassword( "");
				
				// initialize parameters
				dd2rasterParams  param = new dd2rasterParams();
				// Defaults must be loaded first, because every assignment below overrides one of
				// their fields.
				dd2rasterNET.dd2rasterSetDefaultParams( ref param);

				// fill output format from dropdown box
				OutputFormatInfo	ofInfo = cbOutputType.SelectedItem as OutputFormatInfo;
				if( ofInfo == null)
					throw new Exception("Output file type is not specified");

				// BMP, PNG and EMF fall through the switch below, keeping the defaults plus
				// black-and-white color and fit-to-drawing zoom.
				param.Parameters.m_enumOutputFormat = ofInfo.outputFormat;

				// default conversion settings
				param.Parameters.m_enumColorMode = dd2rasterEnumColorMode.EnumColorBlackWhite;
				param.Parameters.m_enumZoomMode = dd2rasterEnumZoomMode.EnumZoomFitDrawing;
				
				// process indiidual settings by ouput format
				switch( ofInfo.outputFormat)
				{
					case dd2rasterEnumOutputFormat.EnumOutputFormatJpeg :	
					{
						// commit output settings
						param.Parameters.m_nOutputJpegQuality = 80;
						// Quality 80 is set only for JPEG.
						param.Parameters.m_enumOutputFormat = dd2rasterEnumOutputFormat.EnumOutputFormatJpeg;
						break;
					}
					
					case dd2rasterEnumOutputFormat.EnumOutputFormatPdfVector :	
					{
						// commit output settings
	          			param.Parameters.m_enumOutputLayoutConversion = dd2rasterEnumLayoutConversionMode.EnumLayoutConversionOriginal;
						// PDF keeps the original layout conversion mode.
						param.Parameters.m_enumOutputFormat = dd2rasterEnumOutputFormat.EnumOutputFormatPdfVector;
						break;
					}
							
					// CCITT Group 4 is a bilevel compression, which is why the color mode becomes
					// dithered black and white. Unlike PDF, layout conversion is Enabled here.
					case dd2rasterEnumOutputFormat.EnumOutputFormatTiff :	
					{
						// commit output settings
						param.Parameters.m_enumOutputFormat = dd2rasterEnumOutputFormat.EnumOutputFormatTiff;
						param.Parameters.m_enumOutputCompression = dd2rasterEnumCompression.EnumCompressionCCITT4;
						param.Parameters.m_enumOutputLayoutConversion = dd2rasterEnumLayoutConversionMode.EnumLayoutConversionEnabled;
						param.Parameters.m_enumColorMode = dd2rasterEnumColorMode.EnumColorBlackWhiteDitheredRandom;
						break;
					}
				}
				// conversion to memory not used in this example
				param.Parameters.m_nTargetToMemory = 0;	// 0 - convert to file 1 - to memory

				// override this call to Test Entiy<->Color mapping settings
				SetLineWidthMode( ref param);

				// remove current extension and insert APPROPIATE one based on output type
				SetOutputFileNameExtension( param.Parameters.m_enumOutputFormat);

				// Runs after the extension rewrite, so it receives the final output path.
				dd2rasterNET.dd2rasterSetPdf2Dxf( ref param, txtOutput.Text);

				// set fonts path
				dd2rasterNET.dd2rasterSetFontsPath(".\\Fonts");
				// Both paths start with .\, so they resolve against the process working directory.
				dd2rasterNET.dd2rasterSetDefaultFont(".\\Fonts\\default.shx");

				// SET ERROR CALLBACK
				dd2rasterNET.dd2rasterSetErrorCallback( new ErrorDelegate(errorCallback));

				// SET PHASE CALLBACK
				dd2rasterNET.dd2rasterSetPhaseCallback( new PhaseDelegate( phaseCallback));

				// Emptied here, after the callbacks are set and just before any conversion call.
				simpleLog.Clear();

				// PROCESS CONVERSION
				if( param.Parameters.m_enumOutputFormat == 
												dd2rasterEnumOutputFormat.EnumOutputFormatPdfVector ||
						param.Parameters.m_enumOutputFormat == 
												dd2rasterEnumOutputFormat.EnumOutputFormatTiff)
				{

					// Only PDF and TIFF open the input here, because only they are converted page
					// by page when there are several layouts.
					dd2rasterNET.dd2rasterOpen( txtInput.Text);

					int		layoutCount = dd2rasterNET.dd2rasterGetLayoutCount();
					// With one layout or none, the else branch detects size on layout 0, closes
					// the file, then converts by path.
					if( layoutCount > 1)
					{
						// convert all layouts
						int			indexOfLayout; 

						// paging param ONLY Tiff and PDF supporting paging
						for( indexOfLayout = 0; indexOfLayout < layoutCount; indexOfLayout++)
						{
							// The mode is reset each pass, then exactly one flag is ORed in. With
							// 3 layouts: 0 Start, 1 Middle, 2 End. With 2 layouts: 0 Start, 1 End,
							// and no Middle page.
							param.Parameters.m_enumMultiPageMode = dd2rasterEnumMultiPageMode.EnumMultiPageNone;

							if( indexOfLayout == 0)
								param.Parameters.m_enumMultiPageMode |= dd2rasterEnumMultiPageMode.EnumMultiPageStart;
							else if( indexOfLayout == layoutCount - 1)
								param.Parameters.m_enumMultiPageMode |= dd2rasterEnumMultiPageMode.EnumMultiPageEnd;
							else 
								param.Parameters.m_enumMultiPageMode |= dd2rasterEnumMultiPageMode.EnumMultiPageMiddle;

							// The target handle receives the address of the loop counter
							// indexOfLayout.
							void* lpTarget = &indexOfLayout;
							param.Parameters.m_lpTargetHandle = new IntPtr( lpTarget);

							// This loop ignores plot rotation and caps the size at the paper size;
							// the single-layout branch turns both of these off.
							dd2rasterAutoSizeDetectInfo		pAutoSizeDetectInfo = new dd2rasterAutoSizeDetectInfo( );
							pAutoSizeDetectInfo.m_bIgonrePlotSettingsRotation = true;
							pAutoSizeDetectInfo.m_bUsePaperSizeAsMax = true;
							pAutoSizeDetectInfo.m_bCalculatePaperSize = false;
							pAutoSizeDetectInfo.m_bPlotSettingsOverrides = true;

							//The following two modes must always be set if you want layout AND model space conversion.
							param.Parameters.m_enumOutputSizeDetection = dd2rasterEnumOutputSize.EnumOuputSizePaperSize;
							param.Parameters.m_nAutoSizeDetectFromInputFormat = 1;

							// Writes the detected size into param by ref for this layout only, so
							// each page gets its own size before it is converted.
							dd2rasterNET.dd2rasterDetectSizeFromDrawing( ref param,
																														indexOfLayout,
																														ref pAutoSizeDetectInfo);

							// convert the draiwng
              dd2rasterNET.dd2rasterConvertLayout( txtOutput.Text,
              																			param,
        																						indexOfLayout,
        																						layoutCount);
						}

						// destroy file handler
						dd2rasterNET.dd2rasterClose();
					}
					else
					{
					  //This function allows the dynamic adjustment of the conversion size, corresponding to the detected drawing size. 
						dd2rasterAutoSizeDetectInfo	sizeDetectInfo = new dd2rasterAutoSizeDetectInfo();
					  sizeDetectInfo.m_bIgonrePlotSettingsRotation = false;
					  sizeDetectInfo.m_bUsePaperSizeAsMax = false;
					  sizeDetectInfo.m_bCalculatePaperSize = false;
					  sizeDetectInfo.m_bPlotSettingsOverrides = true;

						//The following two modes must always be set if you want layout AND model space conversion.
					  param.Parameters.m_enumOutputSizeDetection = dd2rasterEnumOutputSize.EnumOuputSizePaperSize;
				  	param.Parameters.m_nAutoSizeDetectFromInputFormat = 1;

					  dd2rasterNET.dd2rasterDetectSizeFromDrawing( ref param,
							                                               0,		//nLayoutIndex
							                                               ref sizeDetectInfo);

						// destroy file handler before the file is converted from its path
						dd2rasterNET.dd2rasterClose();

						// The conversion here works from the input path, after the opened handle
						// has been closed.
						dd2rasterNET.dd2rasterConvert( txtInput.Text, txtOutput.Text, param);
					}

				}
				else
					dd2rasterNET.dd2rasterConvert( txtInput.Text, txtOutput.Text, param);													

				param.Dispose();

				LogForm		lForm = new LogForm();
				// The cast to string[] holds because both callbacks add only strings.
				lForm.LogData = (string[])simpleLog.ToArray( typeof( string));

				// Modal, so the log window must be closed before the finally block resets the
				// cursor.
				lForm.ShowDialog();

				lForm.Dispose();
			}
			catch (Exception ex)
			{
				// The user sees only the message, while Trace receives the full exception with its
				// stack.
				MessageBox.Show( ex.Message, "Error occured...", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Trace.WriteLine( ex, "Exception");
			}
			finally
			{
				// release dd2raster
	      		dd2rasterNET.dd2rasterTerminate();
				// release cursor
				this.Cursor = Cursors.Default;
			}
		}

		private void btnSrcBrowse_Click(object sender, System.EventArgs e)
		{
			// The text box changes only when the user confirms; Cancel leaves the previous path.
			if( openFileDialog.ShowDialog( this) == DialogResult.OK)
				txtInput.Text = openFileDialog.FileName;
			openFileDialog.Dispose();
		}

		private void btnDstBrowse_Click(object sender, System.EventArgs e)
		{
			if( saveFileDialog.ShowDialog( this) == DialogResult.OK)
				txtOutput.Text = saveFileDialog.FileName;
			saveFileDialog.Dispose();
		}
	

	}		// end of MainWnd class

	// info class for output types 
	public class OutputFormatInfo
	{
		/// <summary>
		/// The value put into m_enumOutputFormat when this entry is selected.
		/// </summary>
		public dd2rasterEnumOutputFormat	outputFormat;
		public string		formatName;

		public OutputFormatInfo( dd2rasterEnumOutputFormat format_, string name_)
		{
			outputFormat = format_;
			formatName = name_;
		}

		/// <summary>
		/// The ComboBox shows this text for the entry.
		/// </summary>
		public override string ToString()
		{
			return formatName;
		}
	}

	// class for displaying conversiion reselts
	public class LogForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtLog;

		private System.ComponentModel.Container components = null;

		public LogForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// Write-only: it empties the box, then appends each line followed by CRLF. An empty array
		/// leaves the box blank, and a null array would throw at value.Length.
		/// </summary>
		public string[]		LogData
		{
			set 
			{
				txtLog.Text = "";
				for( int i = 0; i< value.Length; ++i)
					txtLog.Text += value[i] + "\r\n";	
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// btnCancel returns Cancel and is also the form's CancelButton, so both clicking Close and
		/// pressing Esc end ShowDialog.
		/// </summary>
		private void InitializeComponent()
		{
      this.btnCancel = new System.Windows.Forms.Button();
      this.txtLog = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(211, 424);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.TabIndex = 0;
      this.btnCancel.Text = "Close";
      // 
      // txtLog
      // 
      this.txtLog.Location = new System.Drawing.Point(8, 8);
      this.txtLog.Multiline = true;
      this.txtLog.Name = "txtLog";
      this.txtLog.ReadOnly = true;
      this.txtLog.Size = new System.Drawing.Size(480, 408);
      this.txtLog.TabIndex = 1;
      this.txtLog.Text = "";
      // 
      // LogForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(496, 454);
      this.Controls.Add(this.txtLog);
      this.Controls.Add(this.btnCancel);
      this.MaximizeBox = false;
      this.Name = "LogForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Conversion sumary...";
      this.ResumeLayout(false);

		}
		#endregion
	}		// end of LogForm class
}
