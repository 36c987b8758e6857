using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Npgsql;
using Torvoza.Controls;
using Torvoza.Core;
using Torvoza.Eip;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torvoza.Eip.Tests
{
    /// <summary>Each test starts on the sample data and opens the form as the start program does, signed in as admin.</summary>
    public abstract class FormTest : IDisposable
    {
        protected SortingByPartRulesDetailForm Form;
        protected DataGridView Grid;

        protected FormTest()
        {
            // The src folder is five levels above the test output directory.
            string src = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../src/");
            // Every test rebuilds the public schema from these scripts. Tests share one database,
            // so they must run one at a time, as the assembly attribute enforces.
            Sql("DROP SCHEMA public CASCADE; CREATE SCHEMA public;" + File.ReadAllText(src + "schema.sql") + File.ReadAllText(src + "sample-data.sql"));
        }

        protected void Open(string userId = "admin")
        {
            GlobalObject.UserID = userId;
            Form = new SortingByPartRulesDetailForm();
            Form.Show();
            // Lets the form finish loading before the grid is looked up.
            Application.DoEvents();
            Grid = Form.Controls.OfType<DevGridControl>().Single().Controls.OfType<DataGridView>().Single();
        }

        public void Dispose() { Form?.Dispose(); }

        protected static DataTable Sql(string sql)
        {
            var table = new DataTable();
            // Fill opens and closes the connection itself.
            using (var connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Torvoza"].ConnectionString))
                new NpgsqlDataAdapter(sql, connection).Fill(table);
            return table;
        }

        protected DataTable Rules { get { return (DataTable)Form.Controls.OfType<DevGridControl>().Single().DataSource; } }

        protected ToolStripItem Item(string caption)
        {
            // Matching is by prefix because captions carry an accelerator such as "(E)".
            return Form.Controls.OfType<Bar>().First().Items.Cast<ToolStripItem>().Single(i => i.Text.StartsWith(caption));
        }

        /// <summary>Clicks a toolbar item and answers the modal windows that it opens, in turn; returns what each window said.</summary>
        protected List<string> Click(string caption, params Action<Form>[] answers)
        {
            return Answer(() => Item(caption).PerformClick(), answers);
        }

        /// <summary>Focuses a cell and types a value into its editor, as a user does; leaving the cell posts it.</summary>
        protected void Type(int row, string field, string text)
        {
            Grid.CurrentCell = Grid[field, row];
            Grid.BeginEdit(true);
            Grid.EditingControl.Text = text;
            Application.DoEvents();
        }

        protected void Focus(int row, string field)
        {
            Grid.CurrentCell = Grid[field, row];
            Application.DoEvents();
        }

        /// <summary>Presses Delete on a row, as a user does, and answers the question with Yes or No.</summary>
        protected void Delete(int row, string answer = "Yes")
        {
            Focus(row, "Brand");
            // OnKeyDown is protected. Calling it by reflection delivers Delete to the grid without
            // real keyboard focus.
            MethodInfo keyDown = typeof(DataGridView).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            Answer(() => keyDown.Invoke(Grid, new object[] { new KeyEventArgs(Keys.Delete) }), f => Press(f, answer));
        }

        protected static IEnumerable<Control> All(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        protected static void Press(Form form, string text)
        {
            All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        /// <summary>Runs the action; a timer answers each modal window that it opens with the next answer (else closes it) and
        /// records its message. A window still open after 30 seconds is closed, so that a stuck dialog fails instead of hanging.</summary>
        protected static List<string> Answer(Action action, params Action<Form>[] answers)
        {
            var said = new List<string>();
            var queue = new Queue<Action<Form>>(answers);
            var seen = new HashSet<Form>();
            DateTime started = DateTime.Now;
            // A Forms timer ticks on the UI thread, so it still runs inside the modal loop that
            // action() blocks in.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    // The 30 seconds count from the start of the action, not from when each window
                    // opened.
                    if (DateTime.Now - started > TimeSpan.FromSeconds(30))
                    {
                        said.Add("timed out: " + form.Text);
                        form.Close();
                    }
                    else if (seen.Add(form))
                    {
                        // A window with a private msgbox_text field reports that text. Any other
                        // window reports its caption.
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        said.Add(text == null ? form.Text : (string)text.GetValue(form));
                        (queue.Count > 0 ? queue.Dequeue() : f => f.Close())(form);
                        return;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
                Application.DoEvents();
            }
            finally
            {
                timer.Dispose();
            }
            return said;
        }
    }
}
