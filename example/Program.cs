using System;
using System.Drawing;
using System.Windows.Forms;
using Stubs;
using SuperSpellCheckerLibrary;

namespace Example
{
    /// <summary>
    /// Does the host program's part: a form with the controls that the library serves and a
    /// SuperSpellChecker set going on it. Optional arguments: the spell-check and thesaurus
    /// languages, e.g. Example.exe Spanish Spanish.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Mono's text layout can throw from a window's message handler; it is logged, and the
            // windows stay open.
            Application.ThreadException += (s, e) => Console.Error.WriteLine(e.Exception.Message);
            var form = new Form { Text = "Example: F5 spell check, F4 thesaurus", ClientSize = new Size(520, 420) };
            var textBox = new TextBox { Multiline = true, Bounds = new Rectangle(10, 10, 500, 60), Text = "I saw teh cat in a big house." };
            var richTextBox = new RichTextBox { Bounds = new Rectangle(10, 80, 500, 60), Text = "A rich text with a mistaek." };
            var textControl = new TextControl { Bounds = new Rectangle(10, 150, 500, 60), Text = "A contrl from a third party." };
            var grid = new DataGridView { Bounds = new Rectangle(10, 220, 500, 150) };
            grid.Columns.Add("text", "Text");
            grid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.Rows.Add("teh first row");
            grid.Rows.Add("the secnd row");
            var button = new Button { Bounds = new Rectangle(10, 380, 160, 28), Text = "Check the grid" };
            form.Controls.AddRange(new Control[] { textBox, richTextBox, textControl, grid, button });

            var checker = new SuperSpellChecker();
            if (args.Length > 0) checker.SpellCheckerLanguage = (SPELLCHECKER_AVAILABLE_LANG)Enum.Parse(typeof(SPELLCHECKER_AVAILABLE_LANG), args[0]);
            if (args.Length > 1) checker.ThesaurusLanguage = (THESAURUS_AVAILABLE_LANG)Enum.Parse(typeof(THESAURUS_AVAILABLE_LANG), args[1]);
            checker.Form = form;
            button.Click += (s, e) => checker.doSpellCheck(grid, 0);
            Application.Run(form);
        }
    }
}
