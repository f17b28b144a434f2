/*
 * Tests that drive the library's modal dialogs from inside a running check. Drive starts a Windows
 * Forms timer that polls the open forms every 50 ms and hands the newest window waiting for input
 * to the next queued step, while the job is blocked on that window. Click, Replace and Message
 * build those steps, and OnForm puts a control on a shown host form with a checker that has its
 * own user dictionary file. Failures raised inside the timer are collected and asserted only after
 * the job returns, together with a check that every step was used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SuperSpellCheckerLibrary;
using Xunit;

namespace SuperSpellCheckerLibrary.Tests
{
    public class DialogTests
    {
        // Runs job; each time it waits on a window (Suggestions ready for input, Synonyms or a
        // message box), a timer hands that window to the next step. Every step must be taken.
        internal static void Drive(Action job, params Action<Form>[] steps)
        {
            // Steps are taken strictly in the order given, one for each window that waits.
            var queue = new Queue<Action<Form>>(steps);
            // Filled from the tick handler and the thread-exception handler, then asserted on the
            // test's own thread once the job has returned.
            var failures = new List<Exception>();
            // Mono's text layout can throw from a window's message handler when a line of the
            // preview kerns; any other exception there fails the test.
            ThreadExceptionEventHandler onFailure = (s, e) =>
            {
                if (!e.Exception.StackTrace.Contains("System.Windows.Forms.Line.RecalculateLine")) failures.Add(e.Exception);
            };
            Application.ThreadException += onFailure;
            // This timer ticks through the message loop that the waiting window runs, so steps run
            // while job is still blocked inside its call.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            // Until this deadline a tick that finds no waiting window just returns; after it, the
            // tick goes on with a null window, so the "no window opened" assertion fails.
            DateTime end = DateTime.Now.AddSeconds(60);
            timer.Tick += (s, e) =>
            {
                // LastOrDefault takes the most recently opened waiting form, e.g. a message box
                // opened over Suggestions.
                Form window = Application.OpenForms.Cast<Form>().LastOrDefault(Waiting);
                if (window == null && DateTime.Now < end) return;
                // Stopped while a step runs, so a step that opens or closes windows is not
                // re-entered by the next tick.
                timer.Stop();
                try
                {
                    Assert.True(window != null, "no window opened");
                    // More waiting windows than steps fails here, naming the window by its title.
                    Assert.True(queue.Count > 0, "one window more than the steps: " + window.Text);
                    queue.Dequeue()(window);
                }
                catch (Exception ex)
                {
                    // A failed step cancels its window, so that the job returns and the test fails.
                    failures.Add(ex);
                    // Suggestions is cancelled through its own button rather than closed.
                    if (window is Suggestions) Click("btCancel")(window);
                    else if (window != null) window.Close();
                }
                // With no window the deadline has passed and polling ends for good; otherwise it
                // resumes for the next window.
                if (window != null) timer.Start();
            };
            timer.Start();
            try
            {
                job();
            }
            finally
            {
                // Every open form whose type is more than a plain Form is disposed; the plain host
                // forms made by OnForm stay open.
                timer.Dispose();
                Application.ThreadException -= onFailure;
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType() != typeof(Form)).ToList()) f.Dispose();
            }
            Assert.Empty(failures);
            // A step left over means fewer windows opened than expected; with no steps at all,
            // this asserts that the job opened no window.
            Assert.Empty(queue);
        }

        /// <summary>
        /// Suggestions counts only once visible, with canContinue false and its Cancel button
        /// enabled; Synonyms and Mono's message box count as soon as they are open.
        /// </summary>
        static bool Waiting(Form f)
        {
            var suggestions = f as Suggestions;
            if (suggestions != null) return f.Visible && !suggestions.canContinue && Find<Button>(f, "btCancel").Enabled;
            return f is Synonyms || f.GetType().Name == "MessageBoxForm";
        }

        internal static T Find<T>(Form f, string name) where T : Control
        {
            // Searches nested controls too; a missing name throws on index 0 and a control of
            // another type throws on the cast.
            return (T)f.Controls.Find(name, true)[0];
        }

        internal static Action<Form> Click(string button)
        {
            return f => Find<Button>(f, button).PerformClick();
        }

        internal static Action<Form> Replace(string word, string proposal, string button = "btReplace")
        {
            return f =>
            {
                // The label must quote the word, and the list must hold between 1 and 13
                // proposals.
                Assert.Contains("\"" + word + "\"", Find<Label>(f, "lblReplaceWith").Text);
                ListBox list = Find<ListBox>(f, "lstSuggestions");
                Assert.InRange(list.Items.Count, 1, 13);
                list.SelectedItem = proposal;
                // SelectedItem stays null when the proposal is not in the list, so this fails
                // rather than clicking with no selection.
                Assert.Equal(proposal, list.SelectedItem);
                Find<Button>(f, button).PerformClick();
            };
        }

        // Mono's message box keeps its text in the field msgbox_text.
        internal static Action<Form> Message(string text)
        {
            return f =>
            {
                Assert.Equal("MessageBoxForm", f.GetType().Name);
                Assert.Equal(text, f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                // The first button on the box closes it, letting the job go on.
                f.Controls.OfType<Button>().First().PerformClick();
            };
        }

        internal static SuperSpellChecker OnForm(Control control)
        {
            // The host is shown so that the checker has a live form and window to work with.
            var host = new Form();
            host.Controls.Add(control);
            host.Show();
            // An empty user dictionary file, so words added by one test cannot reach another.
            SuperSpellChecker checker = SpellingTests.WithUserDictionary();
            checker.Form = host;
            return checker;
        }

        [Fact]
        public void SpellCheckTextBox()
        {
            var box = new TextBox { Multiline = true, Text = "I saw teh cat" };
            SuperSpellChecker checker = OnForm(box);
            // One "teh", so one Suggestions window; Replace puts the chosen proposal in its place.
            Drive(() => checker.doSpellCheck(box), Replace("teh", "the"));
            Assert.Equal("I saw the cat", box.Text);
            // Replace All takes both words away, so no dialog opens for the second.
            box.Text = "teh cat and teh dog";
            Drive(() => checker.doSpellCheck(box), Replace("teh", "the", "btReplaceAll"));
            Assert.Equal("the cat and the dog", box.Text);
        }

        [Fact]
        public void SpellCheckRichTextBoxKeepsFormatting()
        {
            var box = new RichTextBox { Text = "I saw teh cat and teh dog" };
            SuperSpellChecker checker = OnForm(box);
            box.Select(2, 3);
            box.SelectionFont = new System.Drawing.Font(box.Font, System.Drawing.FontStyle.Bold);
            // The first "teh" is replaced on its own and the second through Replace All, while the
            // bold run over "saw" must survive both.
            Drive(() => checker.doSpellCheck(box), Replace("teh", "the"), Replace("teh", "the", "btReplaceAll"));
            // Mono's RTF reader ends the text with a new line.
            Assert.Equal("I saw the cat and the dog", box.Text.TrimEnd('\n'));
            box.Select(2, 3);
            Assert.True(box.SelectionFont.Bold);
        }

        [Fact]
        public void SpellCheckGridColumnRowByRowUntilCancel()
        {
            var grid = new DataGridView();
            grid.Columns.Add("text", "Text");
            grid.Rows.Add("teh cat");
            grid.Rows.Add("a dgo");
            grid.Rows.Add("teh end");
            SuperSpellChecker checker = OnForm(grid);
            // Row one is corrected, then Cancel at "dgo" ends the whole column, so rows two and
            // three stay as they were.
            Drive(() => checker.doSpellCheck(grid, 0), Replace("teh", "the"), Click("btCancel"));
            Assert.Equal(new object[] { "the cat", "a dgo", "teh end" }, grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value));
            // The cell shown busy while the dictionary loaded has its colour back.
            Assert.Equal(System.Drawing.Color.Empty, grid[0, 1].Style.BackColor);
        }

        [Fact]
        public void SpellCheckTextControl()
        {
            var control = new Stubs.TextControl { Text = "I saw teh cat" };
            SuperSpellChecker checker = OnForm(control);
            Drive(() => checker.doSpellCheck(control), Replace("teh", "the"));
            Assert.Equal("I saw the cat", control.Text.TrimEnd('\n'));
        }

        [Fact]
        public void ActionKeysOnTheFocusedControl()
        {
            var box = new TextBox { Text = "a big dgo" };
            SuperSpellChecker checker = OnForm(box);
            checker.SpellCheckerActionKey = Keys.F7;
            Form host = box.FindForm();
            host.ActiveControl = box;
            MethodInfo keyUp = typeof(Form).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance);
            // The action key is now F7, so F5 opens nothing: Drive has no steps and fails if a
            // window waits.
            Drive(() => keyUp.Invoke(host, new object[] { new KeyEventArgs(Keys.F5) }));
            Drive(() => keyUp.Invoke(host, new object[] { new KeyEventArgs(Keys.F7) }), Replace("dgo", "dog"));
            Assert.Equal("a big dog", box.Text);
            box.SelectionStart = 3;
            // The caret at 3 sits in "big", so F4 opens the thesaurus on it, which is cancelled.
            Drive(() => keyUp.Invoke(host, new object[] { new KeyEventArgs(Keys.F4) }), Click("btCancel"));
            // On a form with no control focused, a key does nothing.
            var empty = new Form();
            checker.Form = empty;
            // No Drive here: if a window opened, the call would block with nothing to close it.
            keyUp.Invoke(empty, new object[] { new KeyEventArgs(Keys.F5) });
        }

        [Fact]
        public void TextIsFineMessage()
        {
            var box = new TextBox { Text = "The cat's house." };
            SuperSpellChecker checker = OnForm(box);
            Drive(() => checker.doSpellCheck(box), Message("The spelling check is complete: the text is fine."));
            checker.setSpellingCorrectMessage("All right");
            Drive(() => checker.doSpellCheck(box), Message("All right"));
            checker.setSpellingCorrectMessage("");
            // An empty message shows no box at all, so this Drive has no steps.
            Drive(() => checker.doSpellCheck(box));
        }

        [Fact]
        public void IgnoreIgnoreAllAndCancel()
        {
            var box = new TextBox { Text = "teh cat and teh dog" };
            SuperSpellChecker checker = OnForm(box);
            // Ignore passes one occurrence: the next is the one replaced.
            Drive(() => checker.doSpellCheck(box), Click("btIgnore"), Replace("teh", "the"));
            Assert.Equal("teh cat and the dog", box.Text);
            box.Text = "teh cat and teh dog";
            Drive(() => checker.doSpellCheck(box), Click("btIgnoreAll"));
            // A new check opens a window again, which is cancelled, leaving the text as it was.
            Drive(() => checker.doSpellCheck(box), Click("btCancel"));
            Assert.Equal("teh cat and teh dog", box.Text);
            // An ignored word after a longer one: the search goes on from the ignored word's end.
            box.Text = "teh mistaaake teh dgo is here";
            // Ignore All covers both "teh", Ignore covers "mistaaake", and only "dgo" reaches
            // Replace.
            Drive(() => checker.doSpellCheck(box), Click("btIgnoreAll"), Click("btIgnore"), Replace("dgo", "dog"));
            Assert.Equal("teh mistaaake teh dog is here", box.Text);
        }

        [Fact]
        public void AddWritesTheUserDictionary()
        {
            var box = new TextBox { Text = "zorblat cat" };
            SuperSpellChecker checker = OnForm(box);
            Assert.False(checker.isWordSpellingCorrect("zorblat"));
            // A file set after the first one was read is read in its turn, and Add keeps its words.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "quixlet");
            checker.setUserDictionaryFile(file);
            Drive(() => checker.doSpellCheck(box), Click("btAdd"), Click("btIgnore"));
            // The file ends as one space-separated line, with the added word after the word that
            // was already there.
            Assert.Equal(new[] { "quixlet", "zorblat" }, File.ReadAllText(file).Split(' '));
            Assert.True(checker.isWordSpellingCorrect("zorblat"));
        }

        [Fact]
        public void ThesaurusDialog()
        {
            var box = new TextBox { Text = "a big house" };
            SuperSpellChecker checker = OnForm(box);
            box.SelectionStart = 3;
            Drive(() => checker.doThesaurus(box), f =>
            {
                Assert.Equal("Synonyms of big", f.Text);
                ListBox list = Find<ListBox>(f, "listBox1");
                list.SelectedItem = "large";
                // OnDoubleClick is protected, so it is raised by reflection; the double click
                // takes the selected synonym in place of the word.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
            });
            Assert.Equal("a large house", box.Text);
            // The word at the caret after a line break, and with a ñ in it.
            box.Text = "grande,\r\nniño";
            // The caret at the very end must still find "niño" across the comma and the line
            // break.
            box.SelectionStart = box.Text.Length;
            checker.ThesaurusLanguage = THESAURUS_AVAILABLE_LANG.Spanish;
            Drive(() => checker.doThesaurus(box), f =>
            {
                Assert.Equal("Synonyms of niño", f.Text);
                Find<Button>(f, "btCancel").PerformClick();
            });
        }

        [Fact]
        public void ThesaurusCancelAndNoResults()
        {
            var box = new RichTextBox { Text = "a big house" };
            SuperSpellChecker checker = OnForm(box);
            box.SelectionStart = 4;
            Drive(() => checker.doThesaurus(box), Click("btCancel"));
            Assert.Equal("a big house", box.Text);
            box.Text = "a zzzq house";
            box.SelectionStart = 3;
            // With no synonyms a message box opens instead of Synonyms, quoting the word.
            Drive(() => checker.doThesaurus(box), Message("No synonyms were found for \"zzzq\"."));
        }
    }
}
