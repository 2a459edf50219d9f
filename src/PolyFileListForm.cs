using System;
using System.IO;
using System.Windows.Forms;

namespace NordeBex
{
    /// <summary>
    /// Lists the device wave files (*.wave) of the program's folder. OK, or a double-click on an
    /// item, hands the chosen file's full path back in Data.
    /// </summary>
    public partial class PolyFileListForm : Form
    {
        public string Data = "";

        private string[] waveFiles;

        public PolyFileListForm()
        {
            InitializeComponent();

            waveFiles = Directory.GetFiles(Application.StartupPath, "*.wave");
            foreach (string file in waveFiles)
            {
                listBoxWaveFile.Items.Add(Path.GetFileName(file));
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (listBoxWaveFile.SelectedIndex < 0) return;

            Data = waveFiles[listBoxWaveFile.SelectedIndex];
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
