/*
 * Dialog that asks for a .reg file path and whether to convert values. The file picker opens as
 * soon as the form loads. The chosen path and the checkbox state are copied into Path and
 * ParseValues when the form closes, and the caller reads them afterwards.
 */
using System;
using System.Windows.Forms;

namespace BelviRio.UI
{
    public partial class ImportRegFileForm : Form
    {
        public string Path { get { return _path; } }
        public bool ParseValues { get { return _parseValues; } }

        private string _path = "";
        private bool _parseValues = true;

        public ImportRegFileForm()
        {
            this.InitializeComponent();
        }

        #region event handlers

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (this.openFileDialogRegFile.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            this.textBoxPath.Text = this.openFileDialogRegFile.FileName;
        }

        private void ImportRegFileForm_Load(object sender, EventArgs e)
        {
            this.checkBoxParse.Checked = this._parseValues;

            if (this.openFileDialogRegFile.ShowDialog() != DialogResult.OK)
            {
                this.Close();
            }

            this.textBoxPath.Text = this.openFileDialogRegFile.FileName;
        }

        private void ImportRegFileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // These values are copied on every close, whether by OK or Cancel, so callers should
            // check the DialogResult before using Path.
            this._parseValues = this.checkBoxParse.Checked;
            this._path = this.textBoxPath.Text;
        }
        #endregion event handlers
    }
}
