/*
 * A Windows Forms window that drives a card reader ActiveX control. Each button handler makes one
 * call on axCardReader1 and shows the returned value or status text in a text box. Activating the
 * form opens the device and sets the key and FID values that block reads and writes use. The block
 * buttons start disabled and are enabled once a segment is picked in the combo box. The segment
 * comes from the first character of the combo box text, and the block comes from the numeric box,
 * limited to 1 through 3.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WindowsApplication1
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox gBBlockCommands;
		private System.Windows.Forms.Button bBlockDataWrite;
		private System.Windows.Forms.TextBox tbBlockRead;
		private System.Windows.Forms.Button bBlockDataRead;
		private System.Windows.Forms.Label LReadBlockData;
		private System.Windows.Forms.GroupBox gBMisc;
		private System.Windows.Forms.Button BReadCash1Value;
		private System.Windows.Forms.Label LReadCashValue;
		private System.Windows.Forms.TextBox tbCashValue;
		private System.Windows.Forms.Label lUniqueNbr;
		private System.Windows.Forms.TextBox tbUniqueNbr;
		private System.Windows.Forms.Button BReadUniqueNbr;
		private System.Windows.Forms.Label lInfo;
		/// <summary>
		/// This is the control that every handler calls; its initial state is loaded from the
		/// form's resources in InitializeComponent.
		/// </summary>
		private AxSolviNia.AxCardReader axCardReader1;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form1()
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.gBBlockCommands = new System.Windows.Forms.GroupBox();
			this.bBlockDataWrite = new System.Windows.Forms.Button();
			this.tbBlockRead = new System.Windows.Forms.TextBox();
			this.bBlockDataRead = new System.Windows.Forms.Button();
			this.LReadBlockData = new System.Windows.Forms.Label();
			this.gBMisc = new System.Windows.Forms.GroupBox();
			this.BReadCash1Value = new System.Windows.Forms.Button();
			this.LReadCashValue = new System.Windows.Forms.Label();
			this.tbCashValue = new System.Windows.Forms.TextBox();
			this.lUniqueNbr = new System.Windows.Forms.Label();
			this.tbUniqueNbr = new System.Windows.Forms.TextBox();
			this.BReadUniqueNbr = new System.Windows.Forms.Button();
			this.lInfo = new System.Windows.Forms.Label();
			this.axCardReader1 = new AxSolviNia.AxCardReader();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.button3 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.gBBlockCommands.SuspendLayout();
			this.gBMisc.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axCardReader1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// gBBlockCommands
			// 
			this.gBBlockCommands.Controls.Add(this.label2);
			this.gBBlockCommands.Controls.Add(this.label1);
			this.gBBlockCommands.Controls.Add(this.numericUpDown1);
			this.gBBlockCommands.Controls.Add(this.comboBox1);
			this.gBBlockCommands.Controls.Add(this.bBlockDataWrite);
			this.gBBlockCommands.Controls.Add(this.tbBlockRead);
			this.gBBlockCommands.Controls.Add(this.bBlockDataRead);
			this.gBBlockCommands.Controls.Add(this.LReadBlockData);
			this.gBBlockCommands.Location = new System.Drawing.Point(8, 168);
			this.gBBlockCommands.Name = "gBBlockCommands";
			this.gBBlockCommands.Size = new System.Drawing.Size(400, 120);
			this.gBBlockCommands.TabIndex = 15;
			this.gBBlockCommands.TabStop = false;
			this.gBBlockCommands.Text = "Segment Block access";
			// 
			// bBlockDataWrite
			// 
			this.bBlockDataWrite.Enabled = false;
			this.bBlockDataWrite.Location = new System.Drawing.Point(240, 88);
			this.bBlockDataWrite.Name = "bBlockDataWrite";
			this.bBlockDataWrite.Size = new System.Drawing.Size(144, 23);
			this.bBlockDataWrite.TabIndex = 18;
			this.bBlockDataWrite.Text = "Write Block";
			this.bBlockDataWrite.Click += new System.EventHandler(this.bBlockDataWrite_Click);
			// 
			// tbBlockRead
			// 
			this.tbBlockRead.Location = new System.Drawing.Point(88, 29);
			this.tbBlockRead.Name = "tbBlockRead";
			this.tbBlockRead.Size = new System.Drawing.Size(296, 20);
			this.tbBlockRead.TabIndex = 17;
			this.tbBlockRead.Text = "?";
			// 
			// bBlockDataRead
			// 
			this.bBlockDataRead.Enabled = false;
			this.bBlockDataRead.Location = new System.Drawing.Point(88, 88);
			this.bBlockDataRead.Name = "bBlockDataRead";
			this.bBlockDataRead.Size = new System.Drawing.Size(144, 23);
			this.bBlockDataRead.TabIndex = 16;
			this.bBlockDataRead.Text = "Read Block";
			this.bBlockDataRead.Click += new System.EventHandler(this.bBlockData_Click);
			// 
			// LReadBlockData
			// 
			this.LReadBlockData.Location = new System.Drawing.Point(8, 29);
			this.LReadBlockData.Name = "LReadBlockData";
			this.LReadBlockData.Size = new System.Drawing.Size(72, 23);
			this.LReadBlockData.TabIndex = 15;
			this.LReadBlockData.Text = "Data:";
			// 
			// gBMisc
			// 
			this.gBMisc.Controls.Add(this.BReadCash1Value);
			this.gBMisc.Controls.Add(this.LReadCashValue);
			this.gBMisc.Controls.Add(this.tbCashValue);
			this.gBMisc.Controls.Add(this.lUniqueNbr);
			this.gBMisc.Controls.Add(this.tbUniqueNbr);
			this.gBMisc.Controls.Add(this.BReadUniqueNbr);
			this.gBMisc.Location = new System.Drawing.Point(8, 8);
			this.gBMisc.Name = "gBMisc";
			this.gBMisc.Size = new System.Drawing.Size(400, 88);
			this.gBMisc.TabIndex = 16;
			this.gBMisc.TabStop = false;
			this.gBMisc.Text = "Misc";
			// 
			// BReadCash1Value
			// 
			this.BReadCash1Value.Location = new System.Drawing.Point(240, 56);
			this.BReadCash1Value.Name = "BReadCash1Value";
			this.BReadCash1Value.Size = new System.Drawing.Size(144, 23);
			this.BReadCash1Value.TabIndex = 15;
			this.BReadCash1Value.Text = "Read Cash1 Value";
			this.BReadCash1Value.Click += new System.EventHandler(this.BReadCash1Value_Click);
			// 
			// LReadCashValue
			// 
			this.LReadCashValue.Location = new System.Drawing.Point(16, 57);
			this.LReadCashValue.Name = "LReadCashValue";
			this.LReadCashValue.Size = new System.Drawing.Size(72, 23);
			this.LReadCashValue.TabIndex = 14;
			this.LReadCashValue.Text = "Cash Value:";
			// 
			// tbCashValue
			// 
			this.tbCashValue.Location = new System.Drawing.Point(96, 57);
			this.tbCashValue.Name = "tbCashValue";
			this.tbCashValue.Size = new System.Drawing.Size(128, 20);
			this.tbCashValue.TabIndex = 13;
			this.tbCashValue.Text = "?";
			// 
			// lUniqueNbr
			// 
			this.lUniqueNbr.Location = new System.Drawing.Point(16, 25);
			this.lUniqueNbr.Name = "lUniqueNbr";
			this.lUniqueNbr.Size = new System.Drawing.Size(72, 16);
			this.lUniqueNbr.TabIndex = 12;
			this.lUniqueNbr.Text = "Unique Nbr:";
			// 
			// tbUniqueNbr
			// 
			this.tbUniqueNbr.Location = new System.Drawing.Point(96, 25);
			this.tbUniqueNbr.Name = "tbUniqueNbr";
			this.tbUniqueNbr.Size = new System.Drawing.Size(128, 20);
			this.tbUniqueNbr.TabIndex = 11;
			this.tbUniqueNbr.Text = "?";
			// 
			// BReadUniqueNbr
			// 
			this.BReadUniqueNbr.Location = new System.Drawing.Point(240, 24);
			this.BReadUniqueNbr.Name = "BReadUniqueNbr";
			this.BReadUniqueNbr.Size = new System.Drawing.Size(144, 23);
			this.BReadUniqueNbr.TabIndex = 10;
			this.BReadUniqueNbr.Text = "GET Unique Number";
			this.BReadUniqueNbr.Click += new System.EventHandler(this.BReadUniqueNbr_Click);
			// 
			// lInfo
			// 
			this.lInfo.Location = new System.Drawing.Point(8, 296);
			this.lInfo.Name = "lInfo";
			this.lInfo.Size = new System.Drawing.Size(400, 24);
			this.lInfo.TabIndex = 17;
			this.lInfo.Text = "A lot more features you will find in the Delphi sample";
			// 
			// axCardReader1
			// 
			this.axCardReader1.Location = new System.Drawing.Point(200, 320);
			this.axCardReader1.Name = "axCardReader1";
			this.axCardReader1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axCardReader1.OcxState")));
			this.axCardReader1.Size = new System.Drawing.Size(208, 24);
			this.axCardReader1.TabIndex = 18;
			// 
			// comboBox1
			// 
			this.comboBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.ButtonDropDownGrid;
			this.comboBox1.AllowDrop = true;
			this.comboBox1.DisplayMember = "1";
			this.comboBox1.Items.AddRange(new object[] {
														   "0 = Access ",
														   "1 = Fitness User",
														   "2 = Cash1",
														   "5 = Cash2",
														   "3 = Locker"});
			this.comboBox1.Location = new System.Drawing.Point(88, 56);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(144, 21);
			this.comboBox1.TabIndex = 20;
			this.comboBox1.Text = "?";
			this.comboBox1.ValueMember = "1";
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new System.Drawing.Point(304, 56);
			this.numericUpDown1.Maximum = new System.Decimal(new int[] {
																		   3,
																		   0,
																		   0,
																		   0});
			this.numericUpDown1.Minimum = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   0});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(64, 20);
			this.numericUpDown1.TabIndex = 21;
			this.numericUpDown1.Value = new System.Decimal(new int[] {
																		 1,
																		 0,
																		 0,
																		 0});
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(248, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 24);
			this.label1.TabIndex = 22;
			this.label1.Text = "Block";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 23);
			this.label2.TabIndex = 23;
			this.label2.Text = "Segment:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.button3);
			this.groupBox1.Controls.Add(this.button2);
			this.groupBox1.Controls.Add(this.button1);
			this.groupBox1.Location = new System.Drawing.Point(8, 104);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(400, 56);
			this.groupBox1.TabIndex = 19;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Control";
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(160, 24);
			this.button3.Name = "button3";
			this.button3.TabIndex = 21;
			this.button3.Text = "LED green";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(304, 24);
			this.button2.Name = "button2";
			this.button2.TabIndex = 20;
			this.button2.Text = "Beep";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(16, 24);
			this.button1.Name = "button1";
			this.button1.TabIndex = 19;
			this.button1.Text = "LED red";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 354);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.axCardReader1);
			this.Controls.Add(this.lInfo);
			this.Controls.Add(this.gBMisc);
			this.Controls.Add(this.gBBlockCommands);
			this.Name = "Form1";
			this.Text = "GAT Writer 5250 OCX .NET minisample";
			this.Activated += new System.EventHandler(this.Form1_Activated);
			this.gBBlockCommands.ResumeLayout(false);
			this.gBMisc.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axCardReader1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		private void BReadCash1Value_Click(object sender, System.EventArgs e)
		{
			int error=0; 
			int value=0;

			// A status of zero means value holds the amount; any other status is turned into
			// readable text instead.
			error = axCardReader1.ReadCash(2, out value);
			tbCashValue.Text = error == 0 ? value.ToString() : axCardReader1.GetStatusText(error);
		}

		private void bBlockData_Click(object sender, System.EventArgs e)
		{
			string buffer;
			int error=0; 
			int segment=0;
			int block=0;

			// The leading digit of the chosen item becomes the segment, so "5 = Cash2" gives 5;
			// typed text such as "?" gives 15 ('?' minus '0') and an empty box gives -1, and both
			// fall outside the range checked below.
			segment = comboBox1.Text.Length > 0 ? comboBox1.Text[0]-'0' : -1;
			block = (int)(numericUpDown1.Value);
			// This resets the box first, so a failed read never leaves the previous block's data
			// on screen.
			tbBlockRead.Text="?";	// clear screen

			if (segment >= 0 && segment < 6)	// possible 0-5
			{
				error = axCardReader1.ReadSegmentBlock(segment, block, out buffer);

				if(error == 0)
				{
					tbBlockRead.Text = buffer;
					axCardReader1.Beep(200);
					// A short beep with a green LED signals success, while a long beep with a red
					// LED signals failure.
					axCardReader1.LEDGreen(1000);
				}
				else
				{
					tbBlockRead.Text = axCardReader1.GetStatusText(error);
					axCardReader1.Beep(1000);
					axCardReader1.LEDRed(1000);
				}
			}

			else
				tbBlockRead.Text="BLOCK NOT FOUND";
		}

		private void bBlockDataWrite_Click(object sender, System.EventArgs e)
		{
			string buffer;
			int error=0;
			int segment=0;
			int block=0;

			segment = comboBox1.Text.Length > 0 ? comboBox1.Text[0]-'0' : -1;
			block = (int)(numericUpDown1.Value);

			if (segment >= 0 && segment < 6)	// possible 0-5
			{
				// Whatever is in the data box is written as the block content, including status
				// text left by an earlier failed read.
				buffer = tbBlockRead.Text;

				error = axCardReader1.WriteSegmentBlock(segment, block, buffer);

				// Only a positive status counts as failure here; zero or a negative value takes
				// the success path.
				if (error > 0)
				{
					tbBlockRead.Text = axCardReader1.GetStatusText(error);
					axCardReader1.Beep(1000);
					axCardReader1.LEDRed(1000);
				}

				else
				{
					axCardReader1.Beep(200);
					axCardReader1.LEDGreen(1000);
				}

			}
		}

		private void BReadUniqueNbr_Click(object sender, System.EventArgs e)
		{
			tbUniqueNbr.Text = axCardReader1.GetUniqueNumber();
		}

		/// <summary>
		/// Activated fires every time the form regains focus, so the device open and these settings
		/// run again on each activation.
		/// </summary>
		private void Form1_Activated(object sender, System.EventArgs e)
		{
			// Global settings for DLL/OCX
			axCardReader1.CryptKey = "YOUR_CRYPT_KEY";
			axCardReader1.OpenDevice();

			// Default value for block write/read
			axCardReader1.FID = "9999";
			axCardReader1.FID_SUB = "00";
		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// init buttons
			bBlockDataRead.Enabled = true;
			// Both buttons stay enabled from then on, because no handler disables them again.
			bBlockDataWrite.Enabled = true;
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			axCardReader1.LEDRed(1000);
		}

		private void button3_Click(object sender, System.EventArgs e)
		{
			axCardReader1.LEDGreen(1000);
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			axCardReader1.Beep(1000);
		}
	}
}
