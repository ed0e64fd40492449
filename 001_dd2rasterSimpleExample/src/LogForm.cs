/*
 * Shows a list of log lines in a read-only multiline text box inside a modal-style window whose
 * only button, Close, is also the form's cancel button, so pressing Escape closes it too.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace dd2raster_SimpleExample
{
	public class LogForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtLog;
		private System.ComponentModel.Container components = null;

		public LogForm()
		{
			InitializeComponent();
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
		/// Rebuilds the text from scratch and puts "\r\n" after each entry, so an empty array
		/// leaves the box blank and a null array throws on value.Length.
		/// </summary>
		public string[] LogData
		{
			set
			{
				txtLog.Text = "";
				for (int i = 0; i < value.Length; i++)
					txtLog.Text += (value[i] + "\r\n");
			}
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
	}
}
