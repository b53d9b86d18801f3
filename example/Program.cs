/*
 * Lists the command-line arguments after the first in a docked ExCheckedListBox, sets its Value
 * from the first argument, and shows that Value in the form's title at start and after each mouse
 * release.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace CustomControls
{
    /// <summary>
    /// Shows an ExCheckedListBox: Example.exe value item...
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var form = new Form();
            var list = new ExCheckedListBox { Dock = DockStyle.Fill };
            form.Controls.Add(list);
            list.DataSource = args.Skip(1).Select(name => new { Name = name }).ToList();
            list.DisplayMember = "Name";
            // Throws when no argument is given or the first is not an integer; for example,
            // Example.exe 5 a b c checks a and c.
            list.Value = int.Parse(args[0]);
            list.MouseUp += (sender, e) => form.Text = list.Value.ToString();
            form.Text = list.Value.ToString();
            Application.Run(form);
        }
    }
}
