using System;
using System.Windows.Forms;
using Torvoza.Core;
using Torvoza.Eip;

namespace Torvoza.Start
{
    /// <summary>The shell's part and no more: the user named on the command line is signed in and the form runs.</summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            GlobalObject.UserID = args.Length > 0 ? args[0] : "";
            Application.EnableVisualStyles();
            Application.Run(new SortingByPartRulesDetailForm());
        }
    }
}
