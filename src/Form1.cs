/*
 * Main window: the folder typed in the text box is scanned when the button is clicked, then the
 * report folder is shown.
 */
using System;
using System.Windows.Forms;

namespace Galdetec.ListGraphic
{
    /// <summary>
    /// メイン画面。スクリプトのフォルダーを入れて、スキャンする。
    /// </summary>
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// スキャンして、レポートを書き出す。
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Scan runs on the UI thread, so the window waits and the message appears only after
            // every report is handled.
            Actions_Scan.Scan(textBox1.Text);

            MessageBox.Show(
                "レポートを書き出しました。" + Environment.NewLine + Actions_File.Path_ReportDirectory,
                "ListGraphic");
        }
    }
}
