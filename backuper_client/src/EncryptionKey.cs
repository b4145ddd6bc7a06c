/*
 * Collects a 16-character cipher key split across four 4-character boxes, either typed or loaded
 * from the first 16 characters of a text file. Filling a box moves focus onward, and leaving a box
 * that does not hold exactly four characters tints it pink and shows a balloon tooltip. On OK, the
 * key is checked through main.FileSender.checkCipherKey after an internet check; an accepted key
 * is written to Config settings and saved, and the form closes. The saved flag lets FormClosing
 * tell a successful close from an abandoned one, which shuts the application down.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;



namespace backuper_client
{
	partial class EncryptionKey:Form {
		Main main;
		/// <summary>
		/// Set true before Close after a key is saved, and before Application.Exit on abandon, so a
		/// later FormClosing on this form skips the question.
		/// </summary>
		bool saved;
		PictureBox pictureBox1;
		Panel panel1;
		Label label1;
		Button button_browse;
		Label label2;
		Button button_zapisz;
		OpenFileDialog openFileDialog1;
		Label label3;
		TextBox textBox_key4;
		TextBox textBox_key3;
		TextBox textBox_key2;
		TextBox textBox_key1;
		ToolTip toolTip1;

		public EncryptionKey(Main m) {
			this.main = m;
			this.InitializeComponent();
			// Must run after InitializeComponent because it writes to the labels and button
			// created there.
			localize();
		}

		private void localize() {
			Icon = Icons.backuper;
			label1.Text = Config.Cfg.RM.GetString("EKformlabel1");
			label2.Text = Config.Cfg.RM.GetString("EKformlabel2");
			label3.Text = Config.Cfg.RM.GetString("EKformlabel3");
			button_browse.Text = Config.Cfg.RM.GetString("EKformBtn_browse");
		}

		private void button_browse_Click(object sender, EventArgs e) {
			String files_path = String.Empty;
			openFileDialog1.Filter = "*.txt|*.txt";
			openFileDialog1.Multiselect = false;
			openFileDialog1.Title = Config.Cfg.RM.GetString("EKform_OpenDialog_Title");
			openFileDialog1.FileName = "";
			if (openFileDialog1.ShowDialog() == DialogResult.OK) {
				files_path = openFileDialog1.FileName;
				try {
					String txt;
					using (StreamReader sr = new StreamReader(files_path, Encoding.ASCII)) {
						txt = sr.ReadToEnd();
					}
					// Substring throws if the file holds fewer than 16 characters, which lands in
					// the catch that clears all boxes and shows the wrong-file message. Characters
					// after the 16th are ignored.
					txt = txt.Substring(0, 16);
					textBox_key1.Text = txt.Substring(0, 4);
					textBox_key1.BackColor = System.Drawing.Color.White;
					textBox_key2.Text = txt.Substring(4, 4);
					textBox_key2.BackColor = System.Drawing.Color.White;
					textBox_key3.Text = txt.Substring(8, 4);
					textBox_key3.BackColor = System.Drawing.Color.White;
					textBox_key4.Text = txt.Substring(12, 4);
					textBox_key4.BackColor = System.Drawing.Color.White;

				}
				catch {
					textBox_key1.Clear();
					textBox_key2.Clear();
					textBox_key3.Clear();
					textBox_key4.Clear();
					MessageBox.Show(Config.Cfg.RM.GetString("EKform_msg_WrongFileKey"), Config.Cfg.RM.GetString("EKform_msg_ErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}



		/// <summary>
		/// Builds a string of size letters from A to Z. Bytes of 234 or more are redrawn because
		/// 234 = 9 × 26, so the kept values 0–233 map onto each letter exactly nine times. For
		/// example, byte 27 gives 65 + 1, which is 'B'.
		/// </summary>
		public String GenerateRandomPassword(int size) {
			StringBuilder builder = new StringBuilder();
			using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider()) {
				byte[] buffer = new byte[1];
				for (int i = 0; i < size; i++) {
					do {
						random.GetBytes(buffer);
					} while (buffer[0] >= 234);
					char ch = Convert.ToChar(65 + buffer[0] % 26);
					builder.Append(ch);
				}
			}
			return builder.ToString();
		}

		private void button_zapisz_Click(object sender, EventArgs e) {
			
			// MaxLength 4 already caps longer input, so this catches boxes that are short or
			// empty.
			if(textBox_key1.Text.Length!=4 || textBox_key2.Text.Length != 4 || textBox_key3.Text.Length != 4 || textBox_key4.Text.Length != 4)
			{
				MessageBox.Show(Config.Cfg.RM.GetString("EKform_msg_KeyToShort"), Config.Cfg.RM.GetString("EKform_msg_ErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			String key = textBox_key1.Text + textBox_key2.Text + textBox_key3.Text + textBox_key4.Text;

			try
			{
				// A missing connection is thrown into the catch below, so it shows the same
				// verification-error message as an exception from checkCipherKey.
				if (!main.checkInternetConnection()) 
					throw new Exception();

				if (main.FileSender.checkCipherKey(key))
				{

					// Only a key accepted by checkCipherKey is persisted. saved is set before
					// Close so FormClosing lets the form go without asking.
					Config.Cfg.Settings.StringCipherKey = key;
					Config.Cfg.saveSettings();
					saved = true;
					Close();
				}
				else
				{
					MessageBox.Show(Config.Cfg.RM.GetString("EKFform_msg_WrongKey"), Config.Cfg.RM.GetString("EKform_msg_ErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}catch{
				MessageBox.Show(Config.Cfg.RM.GetString("EKform_msg_VerifyError"), Config.Cfg.RM.GetString("EKform_msg_ErrorTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void textBox_key1_Leave(object sender, EventArgs e)
		{
			if (textBox_key1.Text.Length != 4)
			{
				klucz_za_krotki((TextBox)sender);
			}
			else
			{
				klucz_ok((TextBox)sender);
			}
		}


		/// <summary>
		/// Removes any earlier tooltip so only one balloon shows, then places the warning 10 px
		/// left and 40 px above the box and tints the box pink.
		/// </summary>
		private void klucz_za_krotki(TextBox tb)
		{
			if (toolTip1.Active)
			{
				toolTip1.UseAnimation = false;
				toolTip1.RemoveAll();
			}
			toolTip1.Show(Config.Cfg.RM.GetString("EKform_msg_KeyToShort"), tb, -10, -40);
			tb.BackColor = System.Drawing.Color.MistyRose;
		}
		/// <summary>
		/// Clears any balloon and restores the white background once the box holds four characters.
		/// </summary>
		private void klucz_ok(TextBox tb)
		{
			if (toolTip1.Active)
			{
				toolTip1.UseAnimation = false;
				toolTip1.RemoveAll();
			}
			tb.BackColor = System.Drawing.Color.White;
		}

		/// <summary>
		/// Runs on every close attempt until saved is true. Answering Yes cancels the close and
		/// keeps the form open. Answering No calls main.closeApp when main is set, then exits the
		/// application.
		/// </summary>
		private void EncryptionKey_FormClosing(object sender, FormClosingEventArgs e) {
			if (!saved) {
				if (MessageBox.Show(Config.Cfg.RM.GetString("EKform_msg_MainQuestion"), Config.Cfg.RM.GetString("EKform_msg_ErrorTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes) {
					e.Cancel = true;
				} else {
					saved = true;
					if (main!=null)
						main.closeApp();
					Application.Exit();
				}
			}
		}

		/// <summary>
		/// Entering a box drops the pink warning, so it only shows while focus is elsewhere.
		/// </summary>
		private void textBox_key1_Enter(object sender, EventArgs e)
		{
			textBox_key1.BackColor = Color.White;
		}

		private void textBox_key2_Enter(object sender, EventArgs e)
		{
			textBox_key2.BackColor = Color.White;
		}

		private void textBox_key3_Enter(object sender, EventArgs e)
		{
			textBox_key3.BackColor = Color.White;
		}

		private void textBox_key4_Enter(object sender, EventArgs e)
		{
			textBox_key4.BackColor = Color.White;
		}

		private void textBox_key2_Leave(object sender, EventArgs e)
		{
			if (textBox_key2.Text.Length != 4)
			{
				klucz_za_krotki((TextBox)sender);
			}
			else
			{
				klucz_ok((TextBox)sender);
			}
		}

		private void textBox_key3_Leave(object sender, EventArgs e)
		{
			if (textBox_key3.Text.Length != 4)
			{
				klucz_za_krotki((TextBox)sender);
			}
			else
			{
				klucz_ok((TextBox)sender);
			}
		}

		/// <summary>
		/// From the fourth box, the next control in the panel's tab order is the OK button
		/// (TabIndex 5).
		/// </summary>
		private void textBox_key4_TextChanged(object sender, EventArgs e)
		{
			if (((TextBox)sender).Text.Length == 4)
			{
				SelectNextControl((TextBox)sender, true, true, true, true);
			}
		}

		/// <summary>
		/// Reaching four characters moves focus forward in tab order, wrapping, so the user can
		/// type the key without pressing Tab.
		/// </summary>
		private void textBox_key1_TextChanged(object sender, EventArgs e)
		{
			if (((TextBox)sender).Text.Length == 4)
			{
				SelectNextControl((TextBox)sender, true, true, true, true);
			}
		}

		private void textBox_key2_TextChanged(object sender, EventArgs e)
		{
			if (((TextBox)sender).Text.Length == 4)
			{
				SelectNextControl((TextBox)sender, true, true, true, true);
			}
		}

		private void textBox_key3_TextChanged(object sender, EventArgs e)
		{
			if (((TextBox)sender).Text.Length == 4)
			{
				SelectNextControl((TextBox)sender, true, true, true, true);
			}
		}

		private void textBox_key4_Leave(object sender, EventArgs e)
		{
			if (textBox_key4.Text.Length != 4)
			{
				klucz_za_krotki((TextBox)sender);
			}
			else
			{
				klucz_ok((TextBox)sender);
			}
		}
	}
}
