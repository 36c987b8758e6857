/*
 * Provides the dialogs of an import. FormImport is shown modally, and after OK the caller reads
 * SelectFileName, FormatString and ImportType. OK closes FormImport only when the file exists,
 * while Cancel or Esc closes it at once. FormWaiting is a progress window whose bar moves one step
 * per SetProgressValue toward ProgressBarLength. FormImportError shows an error table read-only.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Torvoza.Common;
using Torvoza.Core;

namespace Torvoza.Controls
{
    /// <summary>Asks for the file to import, the column separator of a text file and the import type (追加 = 0, 覆盖 = 1).</summary>
    public class FormImport : Form
    {
        private readonly TextBox txtFileName = new TextBox { Location = new Point(80, 12), Width = 300 };
        private readonly ComboBox cbFormatString = new ComboBox { Location = new Point(80, 44), Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// Append is checked at the start, so ImportType is 0 unless the user picks overwrite. Both
        /// buttons share one parent, so checking one clears the other.
        /// </summary>
        private readonly RadioButton rbAppend = new RadioButton { Text = "追加", Location = new Point(80, 76), AutoSize = true, Checked = true };
        private readonly RadioButton rbOverwrite = new RadioButton { Text = "覆盖", Location = new Point(180, 76), AutoSize = true };

        public FormImport(string importName, string templateFile, string templateSaveName)
        {
            Name = importName;
            Text = LanguageManager.GetLanguage("", "", "导入");
            ClientSize = new Size(480, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            // Tab is shown as a word and mapped to "\t" by FormatString. With DropDownList, only
            // these four separators can be chosen, and index 0 makes Tab the default.
            cbFormatString.Items.AddRange(new object[] { "Tab", ",", ";", "|" });
            cbFormatString.SelectedIndex = 0;
            var ok = new Button { Text = "确定", Location = new Point(300, 112) };
            // This button's DialogResult closes the modal dialog directly, whereas OK has none, so
            // its Click handler decides.
            var cancel = new Button { Text = "取消", Location = new Point(390, 112), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "文件", Location = new Point(12, 15), AutoSize = true }, txtFileName,
                Button("浏览...", new Point(390, 10), (s, e) => Browse()),
                new Label { Text = "分隔符", Location = new Point(12, 47), AutoSize = true }, cbFormatString,
                new Label { Text = "导入方式", Location = new Point(12, 78), AutoSize = true }, rbAppend, rbOverwrite,
                Button("保存模板", new Point(12, 112), (s, e) => SaveTemplate(templateFile, templateSaveName)), ok, cancel,
            });
            ok.Click += (s, e) =>
            {
                // The path is trimmed first. An empty or missing path shows the message and leaves
                // the dialog open, while setting DialogResult closes it.
                if (File.Exists(SelectFileName))
                    DialogResult = DialogResult.OK;
                else
                    BusinessCommon.ShowMessage(LanguageManager.GetLanguage("", "", "请选择要导入的文件！"), "");
            };
            // Enter runs the same file check as clicking OK, and Esc cancels.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string SelectFileName { get { return txtFileName.Text.Trim(); } }

        /// <summary>The column separator of a text file.</summary>
        public string FormatString { get { return cbFormatString.Text == "Tab" ? "\t" : cbFormatString.Text; } }

        /// <summary>0 追加, 1 覆盖.</summary>
        public int ImportType { get { return rbOverwrite.Checked ? 1 : 0; } }

        private static Button Button(string text, Point location, EventHandler click)
        {
            var button = new Button { Text = text, Location = location };
            button.Click += click;
            return button;
        }

        private void Browse()
        {
            // The "All files" entry still lets the user pick any file.
            using (var dialog = new OpenFileDialog { Filter = "Excel/文本文件 (*.xls;*.xlsx;*.txt)|*.xls;*.xlsx;*.txt|All files (*.*)|*.*" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    txtFileName.Text = dialog.FileName;
        }

        /// <summary>Saves the template that ships beside the program under the name that the user chooses.</summary>
        private void SaveTemplate(string templateFile, string templateSaveName)
        {
            // The save dialog asks before replacing an existing file, so the copy may overwrite
            // it. The template is looked up in the program's base directory, and when it is absent
            // the copy throws.
            using (var dialog = new SaveFileDialog { FileName = templateSaveName, Filter = "Excel files (*.xls)|*.xls" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, templateFile), dialog.FileName, true);
        }
    }

    /// <summary>A modeless progress window.</summary>
    public class FormWaiting : Form
    {
        /// <summary>
        /// With Step 1, each SetProgressValue moves the bar by one, and PerformStep never goes past
        /// Maximum.
        /// </summary>
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Bottom, Step = 1 };

        public FormWaiting()
        {
            Text = LanguageManager.GetLanguage("", "", "正在处理，请稍候...");
            ClientSize = new Size(360, 40);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(progressBar);
        }

        /// <summary>
        /// The caller sets this to the number of steps before stepping; it defaults to 100.
        /// </summary>
        public int ProgressBarLength { get { return progressBar.Maximum; } set { progressBar.Maximum = value; } }

        public void SetProgressValue()
        {
            progressBar.PerformStep();
            // Refresh repaints at once, so the bar redraws even when the UI thread does not return
            // to its message loop between steps.
            progressBar.Refresh();
        }
    }

    /// <summary>Lists the rejected rows with their 错误信息.</summary>
    public class FormImportError : Form
    {
        public FormImportError(DataTable errorTable)
        {
            Text = LanguageManager.GetLanguage("", "", "导入错误信息");
            ClientSize = new Size(760, 400);
            StartPosition = FormStartPosition.CenterParent;
            var close = new Button { Text = "关闭", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            // The grid's columns come from errorTable, and AllowUserToAddRows false removes the
            // blank new-row line.
            Controls.Add(new DataGridView
            {
                Dock = DockStyle.Fill,
                DataSource = errorTable,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            });
            // Added after the grid, the button is docked first, and the filling grid takes the
            // space above it.
            Controls.Add(close);
            CancelButton = close;
        }
    }
}
