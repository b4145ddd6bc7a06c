namespace backuper_client
{
    partial class EncryptionKey
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.textBox_key4 = new System.Windows.Forms.TextBox();
			this.textBox_key3 = new System.Windows.Forms.TextBox();
			this.textBox_key2 = new System.Windows.Forms.TextBox();
			this.textBox_key1 = new System.Windows.Forms.TextBox();
			this.button_browse = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.button_zapisz = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.label3 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBox1.Image = global::backuper_client.Properties.Resources.creator_logo;
			this.pictureBox1.Location = new System.Drawing.Point(230, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(157, 93);
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.Color.Transparent;
			this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.textBox_key4);
			this.panel1.Controls.Add(this.textBox_key3);
			this.panel1.Controls.Add(this.textBox_key2);
			this.panel1.Controls.Add(this.textBox_key1);
			this.panel1.Controls.Add(this.button_browse);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.button_zapisz);
			this.panel1.Location = new System.Drawing.Point(12, 143);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(364, 127);
			this.panel1.TabIndex = 4;
			// 
			// textBox_key4
			// 
			this.textBox_key4.BackColor = System.Drawing.Color.White;
			this.textBox_key4.Location = new System.Drawing.Point(278, 19);
			this.textBox_key4.MaxLength = 4;
			this.textBox_key4.Name = "textBox_key4";
			this.textBox_key4.Size = new System.Drawing.Size(65, 20);
			this.textBox_key4.TabIndex = 4;
			this.textBox_key4.TextChanged += new System.EventHandler(this.textBox_key4_TextChanged);
			this.textBox_key4.Leave += new System.EventHandler(this.textBox_key4_Leave);
			this.textBox_key4.Enter += new System.EventHandler(this.textBox_key4_Enter);
			// 
			// textBox_key3
			// 
			this.textBox_key3.BackColor = System.Drawing.Color.White;
			this.textBox_key3.Location = new System.Drawing.Point(195, 19);
			this.textBox_key3.MaxLength = 4;
			this.textBox_key3.Name = "textBox_key3";
			this.textBox_key3.Size = new System.Drawing.Size(65, 20);
			this.textBox_key3.TabIndex = 3;
			this.textBox_key3.TextChanged += new System.EventHandler(this.textBox_key3_TextChanged);
			this.textBox_key3.Leave += new System.EventHandler(this.textBox_key3_Leave);
			this.textBox_key3.Enter += new System.EventHandler(this.textBox_key3_Enter);
			// 
			// textBox_key2
			// 
			this.textBox_key2.BackColor = System.Drawing.Color.White;
			this.textBox_key2.Location = new System.Drawing.Point(108, 19);
			this.textBox_key2.MaxLength = 4;
			this.textBox_key2.Name = "textBox_key2";
			this.textBox_key2.Size = new System.Drawing.Size(65, 20);
			this.textBox_key2.TabIndex = 2;
			this.textBox_key2.TextChanged += new System.EventHandler(this.textBox_key2_TextChanged);
			this.textBox_key2.Leave += new System.EventHandler(this.textBox_key2_Leave);
			this.textBox_key2.Enter += new System.EventHandler(this.textBox_key2_Enter);
			// 
			// textBox_key1
			// 
			this.textBox_key1.BackColor = System.Drawing.Color.White;
			this.textBox_key1.Location = new System.Drawing.Point(18, 19);
			this.textBox_key1.MaxLength = 4;
			this.textBox_key1.Name = "textBox_key1";
			this.textBox_key1.Size = new System.Drawing.Size(65, 20);
			this.textBox_key1.TabIndex = 1;
			this.textBox_key1.TextChanged += new System.EventHandler(this.textBox_key1_TextChanged);
			this.textBox_key1.Leave += new System.EventHandler(this.textBox_key1_Leave);
			this.textBox_key1.Enter += new System.EventHandler(this.textBox_key1_Enter);
			// 
			// button_browse
			// 
			this.button_browse.BackColor = System.Drawing.SystemColors.Control;
			this.button_browse.Location = new System.Drawing.Point(270, 50);
			this.button_browse.Name = "button_browse";
			this.button_browse.Size = new System.Drawing.Size(75, 23);
			this.button_browse.TabIndex = 6;
			this.button_browse.Text = "Przeglądaj...";
			this.button_browse.UseVisualStyleBackColor = false;
			this.button_browse.Click += new System.EventHandler(this.button_browse_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(87, 55);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(162, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "... lub wczytaj z pliku tekstowego";
			// 
			// button_zapisz
			// 
			this.button_zapisz.BackColor = System.Drawing.SystemColors.Control;
			this.button_zapisz.Location = new System.Drawing.Point(142, 88);
			this.button_zapisz.Name = "button_zapisz";
			this.button_zapisz.Size = new System.Drawing.Size(75, 23);
			this.button_zapisz.TabIndex = 5;
			this.button_zapisz.Text = "OK";
			this.button_zapisz.UseVisualStyleBackColor = false;
			this.button_zapisz.Click += new System.EventHandler(this.button_zapisz_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label1.Location = new System.Drawing.Point(12, 118);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(196, 16);
			this.label1.TabIndex = 5;
			this.label1.Text = "Wprowadź klucz szyfrujący:";
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point(15, 9);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(193, 68);
			this.label3.TabIndex = 6;
			this.label3.Text = "Aby uzyskać dostęp do plików zabezpieczonych przez Auto-Backup lub zabezpieczyć ko" +
    "lejne pliki niezbędny jest klucz szyfrujący";
			// 
			// toolTip1
			// 
			this.toolTip1.AutomaticDelay = 0;
			this.toolTip1.AutoPopDelay = 10000;
			this.toolTip1.InitialDelay = 0;
			this.toolTip1.IsBalloon = true;
			this.toolTip1.ReshowDelay = 0;
			// 
			// EncryptionKey
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = global::backuper_client.Properties.Resources.window_bg;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(387, 279);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(393, 307);
			this.MinimumSize = new System.Drawing.Size(393, 307);
			this.Name = "EncryptionKey";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Wprowadź klucz szyfrujący pliki";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EncryptionKey_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion



    }
}
