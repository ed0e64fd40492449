/*
 * Converts one drawing file to DXF, DWG or binary DXF at a chosen release, using the DwgExpressNET
 * singleton. Browse fills the read-only input box. Save reads the format radio buttons and the
 * version combo, asks for an output path, then calls DoConversion. DoConversion builds an XML
 * settings string and runs the library in order: Initialize, register handlers, unlock, open, run
 * the output tool, close, and Finish in every case. The Abort button and the library's abort
 * callback share m_bCancel: the button sets it to 1 after confirmation, IsCancelClicked returns
 * it, and Save resets it to 0 before each run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SimpleExample
{
	public class MainWnd : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox m_txtInputFileName;
		private System.Windows.Forms.Button m_btnBrowse;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button m_btnSave;
		private System.Windows.Forms.RadioButton m_rbDXF;
		private System.Windows.Forms.RadioButton m_rbDWG;
		private System.Windows.Forms.ComboBox m_cbVersion;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Button butAbort;
		/// <summary>
		/// Cancel flag read by the library through IsCancelClicked: 0 lets the conversion go on,
		/// and butAbort_Click sets 1 once the user confirms.
		/// </summary>
		private int m_bCancel;
		private System.Windows.Forms.RadioButton m_rbDXB;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MainWnd()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Each item is a VersionInfo, so the combo box shows the label from ToString while
			// Save reads the enum back through Version; the order of these calls sets each item's
			// index, with R.9 at 0.
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R9, "R.9"));
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R10, "R.10"));
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R11, "R.11"));
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R12, "R.12"));
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R13, "R.13"));
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R14, "R.14"));
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R2000, "R.2000"));
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R2002, "R.2002"));
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R2004, "R.2004"));
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R2005, "R.2005"));
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R2006, "R.2006"));
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R2007, "R.2007"));
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R2010, "R.2010"));
			m_cbVersion.Items.Add(new VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion.outputVersion_R2013, "R.2013"));

			// A preselected item keeps SelectedItem non-null, which m_btnSave_Click casts without
			// a check; the DropDownList style stops the user from typing a value that isn't a
			// VersionInfo.
			m_cbVersion.SelectedIndex = 0;		
		}

		/// <summary>
		/// Pairs an output version enum with the text shown for it in the combo box.
		/// </summary>
		private class VersionInfo
		{
			private DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion m_version;
			private string m_name;
			public VersionInfo(DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion version, string name)
			{
				m_version = version;
				m_name = name;
			}
			public override string  ToString()
			{
				return m_name;
			}

			public DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion Version
			{
				get
				{
					return m_version;
				}
			}
			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
			{
				if (components != null) 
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_btnBrowse = new System.Windows.Forms.Button();
			this.m_txtInputFileName = new System.Windows.Forms.TextBox();
			this.m_btnSave = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_rbDXB = new System.Windows.Forms.RadioButton();
			this.butAbort = new System.Windows.Forms.Button();
			this.m_cbVersion = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_rbDWG = new System.Windows.Forms.RadioButton();
			this.m_rbDXF = new System.Windows.Forms.RadioButton();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_btnBrowse);
			this.groupBox1.Controls.Add(this.m_txtInputFileName);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(384, 88);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Input File :";
			// 
			// m_btnBrowse
			// 
			this.m_btnBrowse.Location = new System.Drawing.Point(296, 56);
			this.m_btnBrowse.Name = "m_btnBrowse";
			this.m_btnBrowse.Size = new System.Drawing.Size(75, 23);
			this.m_btnBrowse.TabIndex = 1;
			this.m_btnBrowse.Text = "Browse...";
			this.m_btnBrowse.Click += new System.EventHandler(this.m_btnBrowse_Click);
			// 
			// m_txtInputFileName
			// 
			this.m_txtInputFileName.Location = new System.Drawing.Point(16, 24);
			this.m_txtInputFileName.Name = "m_txtInputFileName";
			this.m_txtInputFileName.ReadOnly = true;
			this.m_txtInputFileName.Size = new System.Drawing.Size(352, 20);
			this.m_txtInputFileName.TabIndex = 0;
			// 
			// m_btnSave
			// 
			this.m_btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.m_btnSave.Location = new System.Drawing.Point(208, 64);
			this.m_btnSave.Name = "m_btnSave";
			this.m_btnSave.Size = new System.Drawing.Size(75, 32);
			this.m_btnSave.TabIndex = 1;
			this.m_btnSave.Text = "Save...";
			this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.m_rbDXB);
			this.groupBox2.Controls.Add(this.butAbort);
			this.groupBox2.Controls.Add(this.m_cbVersion);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.m_rbDWG);
			this.groupBox2.Controls.Add(this.m_rbDXF);
			this.groupBox2.Controls.Add(this.m_btnSave);
			this.groupBox2.Location = new System.Drawing.Point(8, 104);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(384, 128);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Output Settings";
			// 
			// m_rbDXB
			// 
			this.m_rbDXB.Location = new System.Drawing.Point(16, 41);
			this.m_rbDXB.Name = "m_rbDXB";
			this.m_rbDXB.Size = new System.Drawing.Size(72, 24);
			this.m_rbDXB.TabIndex = 7;
			this.m_rbDXB.Text = "DXB";
			// 
			// butAbort
			// 
			this.butAbort.Location = new System.Drawing.Point(296, 64);
			this.butAbort.Name = "butAbort";
			this.butAbort.Size = new System.Drawing.Size(72, 32);
			this.butAbort.TabIndex = 6;
			this.butAbort.Text = "Abort";
			this.butAbort.Click += new System.EventHandler(this.butAbort_Click);
			// 
			// m_cbVersion
			// 
			this.m_cbVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbVersion.Location = new System.Drawing.Point(96, 32);
			this.m_cbVersion.Name = "m_cbVersion";
			this.m_cbVersion.Size = new System.Drawing.Size(121, 21);
			this.m_cbVersion.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(96, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 13);
			this.label1.TabIndex = 4;
			this.label1.Text = "Version :";
			// 
			// m_rbDWG
			// 
			this.m_rbDWG.Location = new System.Drawing.Point(16, 68);
			this.m_rbDWG.Name = "m_rbDWG";
			this.m_rbDWG.Size = new System.Drawing.Size(64, 24);
			this.m_rbDWG.TabIndex = 3;
			this.m_rbDWG.Text = "DWG";
			// 
			// m_rbDXF
			// 
			this.m_rbDXF.Checked = true;
			this.m_rbDXF.Location = new System.Drawing.Point(16, 16);
			this.m_rbDXF.Name = "m_rbDXF";
			this.m_rbDXF.Size = new System.Drawing.Size(72, 24);
			this.m_rbDXF.TabIndex = 2;
			this.m_rbDXF.Text = "DXF";
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "All supported files|*.dxf; *.dwg|DWG Files|*.dwg|DXF Files|*.dxf";
			this.openFileDialog.ShowReadOnly = true;
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Filter = "All files|*.*";
			// 
			// MainWnd
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(402, 240);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "MainWnd";
			this.Text = "DWG Express DLL - C# Simple Example";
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
			// Runs the message loop on the STA thread until the main form closes.
			Application.Run(new MainWnd());
		}

		/// <summary>
		/// The input box is read-only, so this dialog is the only way to set the input path;
		/// cancelling keeps the previous path.
		/// </summary>
		private void m_btnBrowse_Click(object sender, System.EventArgs e)
		{
			// show dialog for choosing existing drawing
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// get full path name from dialog
				m_txtInputFileName.Text = openFileDialog.FileName;
			}
		}

		private void m_btnSave_Click(object sender, System.EventArgs e)
		{
			// Clears any cancel request left by an earlier run, so that it does not stop this
			// conversion.
			m_bCancel = 0;

			// get selected output version and format
			DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion nOutVersion;
			DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputFormat nOutFormat;
			nOutVersion = ((VersionInfo)m_cbVersion.SelectedItem).Version;

			// The radio buttons set both the library format and the save dialog's default
			// extension; the final branch returns without asking for a path if no button is
			// checked.
			if (m_rbDWG.Checked)
			{
				nOutFormat = DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputFormat.outputFormat_DWG;
				saveFileDialog.DefaultExt = "dwg";
			}
			else if (m_rbDXF.Checked)
			{
				nOutFormat = DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputFormat.outputFormat_DXF;
				saveFileDialog.DefaultExt = "dxf";
			}
			else if (m_rbDXB.Checked)
			{
				// Binary DXF is written with the same "dxf" default extension as text DXF.
				nOutFormat = DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputFormat.outputFormat_BDXF;
				saveFileDialog.DefaultExt = "dxf";
			}
			else
			{
				return;
			}


			// The conversion starts only when the user confirms a path. The input text is passed
			// unchecked, so an empty path goes straight to OpenFile.
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				DoConversion(m_txtInputFileName.Text, 
					saveFileDialog.FileName, 
					nOutFormat, 
					nOutVersion);
			}
		}

		/// <summary>
		/// Performs a dxf/dwg conversion using input parameters
		/// </summary>
		/// <param name="strInput">Input File Name</param>
		/// <param name="strOut">Out File Name</param>
		/// <param name="nOutFormat">Output Format</param>
		/// <param name="nOutVersion">Output version</param>
		private void DoConversion(string strInput, string strOut, DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputFormat nOutFormat, DwgExpressNET.ToolsConstants.OutputDxfDwg.enumOutputVersion nOutVersion)
		{
			string strToolParams;

			// Enums are written as their underlying integers. For example, a version whose value
			// is 5 gives <outputVersion value="5" />.
			string strToolVersion = String.Format("<outputVersion value=\"{0}\" />", (int)nOutVersion);
			string strToolType = String.Format("<outputType value=\"{0}\"/>", (int)nOutFormat);

			// keepOutputVersion and keepOutputType are set to 0 here, and explicit outputVersion
			// and outputType elements follow before SETTINGS is closed.
			strToolParams = @"<SETTINGS><keepOutputVersion value=""0"" /><keepOutputType value=""0"" />";
			// Appending in this order gives one SETTINGS element holding the two keep flags, then
			// the version, then the type.
			strToolParams += strToolVersion;
			strToolParams += strToolType;
			strToolParams += "</SETTINGS>";

			try
			{
				// Initialize comes before handler registration and every file call. Finish in the
				// finally block ends the session even when a later step throws.
				DwgExpressNET.DwgExpress.Instance.Initialize();				
				// Register cancel event handler.
				DwgExpressNET.DwgExpress.Instance.AbortHandler += new DwgExpressNET.AbortDelegate(this.IsCancelClicked);
				// Register error event handler.
				DwgExpressNET.DwgExpress.Instance.ErrorHandler += new DwgExpressNET.ErrorDelegate(this.MakeError);

				// Unlock all available features
				DwgExpressNET.DwgExpress.Instance.UnlockLibrary("");

				// open existing drawing
				DwgExpressNET.DwgExpress.Instance.OpenFile(strInput);
				// convert to another format
				DwgExpressNET.DwgExpress.Instance.RunOutputTool("outputdxfdwg.ot", strToolParams, strOut);
				// close file
				DwgExpressNET.DwgExpress.Instance.CloseFile();
				// Reached only if OpenFile, RunOutputTool and CloseFile all return without
				// throwing.
				MessageBox.Show("Conversion completed successfully", null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (System.Exception ex)
			{
				// Any exception from the library calls is shown as a stop message, and control
				// then passes to the finally block.
				MessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			finally
			{
				// Exceptions from Finish are swallowed, so cleanup cannot hide the message already
				// shown or escape the click handler.
				try
				{
					DwgExpressNET.DwgExpress.Instance.Finish();
				}
				catch (System.Exception){}
			}
		}

		/// <summary>
		/// Abort callback for the library: it returns 0 until the user confirms Abort and 1
		/// afterwards, until the next Save resets it.
		/// </summary>
		private int IsCancelClicked()
		{
			return m_bCancel;
		}

		private void butAbort_Click(object sender, System.EventArgs e)
		{
			string strText = "Do you want to cancel conversion?";
			string strCaption = "Abort message";
			MessageBoxButtons buttons = MessageBoxButtons.YesNo;
			DialogResult result;
			 
			// Displays the MessageBox.
			result = MessageBox.Show(strText, strCaption, buttons);
			// Only a Yes answer sets the flag; No leaves the running conversion untouched.
			if(result == DialogResult.Yes)
			{
				m_bCancel = 1;
			}
		}


		/// <summary>
		/// Error callback for the library. It shows a fixed message for each listed error type and
		/// ignores the tool id and both string parameters, and any type not listed produces no
		/// message.
		/// </summary>
		private void MakeError(int nToolId, DwgExpressNET.enumDwgExpressError Type, string strParam1, string strParam2)
		{
			switch(Type)
			{
			case DwgExpressNET.enumDwgExpressError.eErrCantLoadTool:
				MessageBox.Show("Cannot load tool");
				break;

			case DwgExpressNET.enumDwgExpressError.eErrUserBreak:
				MessageBox.Show("User break");
				break;

			case DwgExpressNET.enumDwgExpressError.eErrInvalidToolType:
				MessageBox.Show("Invalid tool type");
				break;

			case DwgExpressNET.enumDwgExpressError.eErrNotInitialized:
				MessageBox.Show("Not initialized");
				break;

			case DwgExpressNET.enumDwgExpressError.eErrCantOpenFile:
				MessageBox.Show("Cannot open file");
				break;

			case DwgExpressNET.enumDwgExpressError.eErrInvalidToolId:
				MessageBox.Show("Invalid tool id");
				break;

			case DwgExpressNET.enumDwgExpressError.eErrToolError:
				MessageBox.Show("Tool error");
				break;

			case DwgExpressNET.enumDwgExpressError.eErrFileNotOpen:
				MessageBox.Show("File not opened");
				break;

			case DwgExpressNET.enumDwgExpressError.eErrInvalidParam:
				MessageBox.Show("Invalid parameter");
				break;

			case DwgExpressNET.enumDwgExpressError.eErrUserBuffToSmal:
				MessageBox.Show("Buffer to small");
				break;
			}
		}
	}
}
