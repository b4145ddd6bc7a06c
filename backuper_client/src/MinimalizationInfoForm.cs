/*
 * Shows a localized notice with a don't-show-again checkbox, titled like the main window. The OK
 * handler stores the inverted checkbox state in the settings, saves them and disposes the form. A
 * timer, enabled from the start, polls the main window and disposes this form as soon as that
 * window becomes visible.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace backuper_client
{
	class MinimalizationInfoForm : Form
	{		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(backuper_client.MinimalizationInfoForm));
			this.label_info = new System.Windows.Forms.Label();
			this.checkBox_dontShow = new System.Windows.Forms.CheckBox();
			this.button1 = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// label_info
			// 
			this.label_info.Location = new System.Drawing.Point(12, 9);
			this.label_info.Name = "label_info";
			this.label_info.Size = new System.Drawing.Size(315, 65);
			this.label_info.TabIndex = 0;
			this.label_info.Text = "label1";
			// 
			// checkBox_dontShow
			// 
			this.checkBox_dontShow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkBox_dontShow.AutoSize = true;
			this.checkBox_dontShow.Location = new System.Drawing.Point(12, 107);
			this.checkBox_dontShow.Name = "checkBox_dontShow";
			this.checkBox_dontShow.Size = new System.Drawing.Size(80, 17);
			this.checkBox_dontShow.TabIndex = 1;
			this.checkBox_dontShow.Text = "checkBox1";
			this.checkBox_dontShow.UseVisualStyleBackColor = true;
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.button1.Location = new System.Drawing.Point(132, 80);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 2;
			this.button1.Text = "OK";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// MinimalizationInfoForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(339, 128);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.checkBox_dontShow);
			this.Controls.Add(this.label_info);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MinimalizationInfoForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MinimalizationInfoForm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label_info;
		private System.Windows.Forms.CheckBox checkBox_dontShow;
		private System.Windows.Forms.Button button1;
		MainWindow mainwindow;
		private System.Windows.Forms.Timer timer1;
		
		/// <summary>
		/// InitializeComponent must run first because localize writes into the controls it creates,
		/// and mainwindow is set before localize reads its title.
		/// </summary>
		public MinimalizationInfoForm(MainWindow mainw)
		{
			InitializeComponent();
			mainwindow = mainw;
			localize();
		}
		
		void localize(){
            this.Icon = Icons.backuper; 
			label_info.Text = Config.Cfg.RM.GetString("MinimInfoForm_TextInfo"); 
			checkBox_dontShow.Text = Config.Cfg.RM.GetString("MinimInfoForm_DontShowAgainText");
			this.Text = mainwindow.Text;
		}
		
		void button1_Click(object sender, EventArgs e)
		{
			// A checked box stores false, so the notice is not shown again; an unchecked box
			// stores true.
			Config.Cfg.Settings.MinimalizationInfo = !(checkBox_dontShow.Checked);
			Config.Cfg.saveSettings(); 
			this.Dispose();
		}

        //if mainwindow is opened, close this dialog
		void timer1_Tick(object sender, EventArgs e)
		{
			if(mainwindow.Visible){
				this.Dispose();
			}
		}
	}
}
