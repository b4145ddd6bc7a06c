/*
 * Lets the user pick a pause length from three fixed options or a custom value, and on OK passes
 * it in minutes to Main.pause before closing. Cancel closes without pausing. The custom spinner is
 * enabled only while its radio button is checked. Its unit label is localized as hours.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace backuper_client
{
    class PauseDialog:Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private RadioButton btnPause15;
        private RadioButton btnPause60;
        private RadioButton btnPause300;
        private Button btnPauseOK;
        private Button btnPauseCancel;
        private RadioButton btnPauseCustom;
        private NumericUpDown numericUpDownPauseCustom;
        private Label labelPauseCustomMinutes;

        private Main main;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PauseDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.btnPause15 = new System.Windows.Forms.RadioButton();
            this.btnPause60 = new System.Windows.Forms.RadioButton();
            this.btnPause300 = new System.Windows.Forms.RadioButton();
            this.btnPauseOK = new System.Windows.Forms.Button();
            this.btnPauseCancel = new System.Windows.Forms.Button();
            this.btnPauseCustom = new System.Windows.Forms.RadioButton();
            this.numericUpDownPauseCustom = new System.Windows.Forms.NumericUpDown();
            this.labelPauseCustomMinutes = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPauseCustom)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(198, 53);
            this.label1.TabIndex = 0;
            // 
            // btnPause15
            // 
            this.btnPause15.AutoSize = true;
            this.btnPause15.Checked = true;
            this.btnPause15.Location = new System.Drawing.Point(33, 77);
            this.btnPause15.Name = "btnPause15";
            this.btnPause15.Size = new System.Drawing.Size(14, 13);
            this.btnPause15.TabIndex = 1;
            this.btnPause15.TabStop = true;
            this.btnPause15.UseVisualStyleBackColor = true;
            // 
            // btnPause60
            // 
            this.btnPause60.AutoSize = true;
            this.btnPause60.Location = new System.Drawing.Point(33, 100);
            this.btnPause60.Name = "btnPause60";
            this.btnPause60.Size = new System.Drawing.Size(14, 13);
            this.btnPause60.TabIndex = 2;
            this.btnPause60.UseVisualStyleBackColor = true;
            // 
            // btnPause300
            // 
            this.btnPause300.AutoSize = true;
            this.btnPause300.Location = new System.Drawing.Point(33, 123);
            this.btnPause300.Name = "btnPause300";
            this.btnPause300.Size = new System.Drawing.Size(14, 13);
            this.btnPause300.TabIndex = 3;
            this.btnPause300.UseVisualStyleBackColor = true;
            // 
            // btnPauseOK
            // 
            this.btnPauseOK.Location = new System.Drawing.Point(25, 181);
            this.btnPauseOK.Name = "btnPauseOK";
            this.btnPauseOK.Size = new System.Drawing.Size(75, 23);
            this.btnPauseOK.TabIndex = 4;
            this.btnPauseOK.UseVisualStyleBackColor = true;
            this.btnPauseOK.Click += new System.EventHandler(this.btnPauseOK_Click);
            // 
            // btnPauseCancel
            // 
            this.btnPauseCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnPauseCancel.Location = new System.Drawing.Point(119, 181);
            this.btnPauseCancel.Name = "btnPauseCancel";
            this.btnPauseCancel.Size = new System.Drawing.Size(75, 23);
            this.btnPauseCancel.TabIndex = 5;
            this.btnPauseCancel.UseVisualStyleBackColor = true;
            this.btnPauseCancel.Click += new System.EventHandler(this.btnPauseCancel_Click);
            // 
            // btnPauseCustom
            // 
            this.btnPauseCustom.AutoSize = true;
            this.btnPauseCustom.Location = new System.Drawing.Point(33, 146);
            this.btnPauseCustom.Name = "btnPauseCustom";
            this.btnPauseCustom.Size = new System.Drawing.Size(14, 13);
            this.btnPauseCustom.TabIndex = 7;
            this.btnPauseCustom.TabStop = true;
            this.btnPauseCustom.UseVisualStyleBackColor = true;
            this.btnPauseCustom.CheckedChanged += new System.EventHandler(this.btnPauseCustom_CheckedChanged);
            // 
            // numericUpDownPauseCustom
            // 
            this.numericUpDownPauseCustom.Enabled = false;
            this.numericUpDownPauseCustom.Location = new System.Drawing.Point(54, 145);
            this.numericUpDownPauseCustom.Maximum = new decimal(new int[] {
            40320,
            0,
            0,
            0});
            this.numericUpDownPauseCustom.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownPauseCustom.Name = "numericUpDownPauseCustom";
            this.numericUpDownPauseCustom.Size = new System.Drawing.Size(85, 20);
            this.numericUpDownPauseCustom.TabIndex = 8;
            this.numericUpDownPauseCustom.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelPauseCustomMinutes
            // 
            this.labelPauseCustomMinutes.AutoSize = true;
            this.labelPauseCustomMinutes.Location = new System.Drawing.Point(146, 149);
            this.labelPauseCustomMinutes.Name = "labelPauseCustomMinutes";
            this.labelPauseCustomMinutes.Size = new System.Drawing.Size(0, 13);
            this.labelPauseCustomMinutes.TabIndex = 9;
            // 
            // PauseDialog
            // 
            this.AcceptButton = this.btnPauseOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnPauseCancel;
            this.ClientSize = new System.Drawing.Size(217, 217);
            this.Controls.Add(this.labelPauseCustomMinutes);
            this.Controls.Add(this.numericUpDownPauseCustom);
            this.Controls.Add(this.btnPauseCustom);
            this.Controls.Add(this.btnPauseCancel);
            this.Controls.Add(this.btnPauseOK);
            this.Controls.Add(this.btnPause300);
            this.Controls.Add(this.btnPause60);
            this.Controls.Add(this.btnPause15);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(223, 229);
            this.Name = "PauseDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPauseCustom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        public PauseDialog(Main main)
        {
            this.main = main;
            InitializeComponent();
            localize();
        }

        private void btnPauseCancel_Click(object sender, EventArgs e)
        {
            // Nothing is passed to main here, so the pause state stays as it was.
            this.Close();
        }

        private void btnPauseOK_Click(object sender, EventArgs e)
        {
            
            main.pause(this.getMinutes());
            this.Close();
        }
		
		/// <summary>
		/// Converts the checked option to minutes. The custom value is read as hours and multiplied
		/// by 60, so 2 becomes 120. The spinner's 1 to 40320 range gives 60 to 2419200 minutes.
		/// Returns 0 if no option is checked, which the designer's default check on btnPause15
		/// avoids.
		/// </summary>
		int getMinutes(){
			if(this.btnPause15.Checked){
                return 15;
            }
            else if(this.btnPause60.Checked){
                return 60;
            }
            else if(this.btnPause300.Checked){
                return 300;
            }
            else if(btnPauseCustom.Checked){
            	return Convert.ToInt32(numericUpDownPauseCustom.Value*60);
            }
			return 0;
		}
		
		void localize(){
            Icon = Icons.backuper;
            labelPauseCustomMinutes.Text = Config.Cfg.RM.GetString("HOURS"); 


			label1.Text = Config.Cfg.RM.GetString("PDlabel1");
			btnPause15.Text = Config.Cfg.RM.GetString("PDbtnPause15");
			btnPause60.Text = Config.Cfg.RM.GetString("PDbtnPause60");
			btnPause300.Text = Config.Cfg.RM.GetString("PDbtnPause300");
			btnPauseOK.Text = Config.Cfg.RM.GetString("PDbtnPauseOK");
			btnPauseCancel.Text = Config.Cfg.RM.GetString("PDbtnPauseCancel");
            Text = Config.Cfg.RM.GetString("PDTitle");
		}

        private void btnPauseCustom_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the spinner usable only for the custom option; the designer starts it disabled
            // to match the default selection.
            if (btnPauseCustom.Checked) { numericUpDownPauseCustom.Enabled = true; }
            else { numericUpDownPauseCustom.Enabled = false; }
        }
    }
}
