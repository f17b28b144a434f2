/*
 * Looks up synonyms in a compressed word list embedded in the assembly, one list per language, and
 * replaces the word at the caret with a chosen synonym. doThesaurus selects the word around the
 * caret and gets its groups from doGetSynonymGroups. It shows them in the Synonyms dialog, and the
 * chosen entry overwrites the selection. loadThesaurus decompresses a language's list on first use
 * and caches its lines in myThes, where each line is a comma-separated group.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO.Compression;
using System.IO;
using System.Collections;
using System.Reflection;

namespace SuperSpellCheckerLibrary
{
    class Thesaurus
    {
        /// <summary>
        /// Maps a language to its array of lines; entries are only added, in loadThesaurus.
        /// </summary>
        Hashtable myThes;

        public Thesaurus()
        {
            myThes = new Hashtable();
        }

        private void getWordPos(string txt,int caretPos, out int wordPos, out int endPos)
        {
            // Steps back one character so a caret just after a word still picks that word. For
            // "big cat" with the caret at 7, this gives wordPos 4 and endPos 6. The word starts
            // after the last character up to there that is not a letter: a space, a line break, a
            // tab or punctuation.
            if (caretPos > 0) caretPos--;
            wordPos = Math.Min(caretPos + 1, txt.Length);
            while (wordPos > 0 && Utils.getNextNonAlphaCharPos(txt, wordPos - 1) >= wordPos) wordPos--;
            endPos = Utils.getNextNonAlphaCharPos(txt, wordPos) - 1;
        }

        public bool doThesaurus(Control c, THESAURUS_AVAILABLE_LANG lang, int rowIndex, int columnIndex)
        {
            string word = "";
            int wordPos = 0, endPos = 0;
            TextBox tb;
            RichTextBox rtb;

            // Only an exact TextBox, or a type whose name starts with RichTextBox, gets a
            // selection; any other control leaves word empty and is still looked up.
            if (c.GetType() == typeof(TextBox))
            {
                tb = (TextBox)c;
                getWordPos(tb.Text, tb.SelectionStart, out wordPos, out endPos);
                tb.SelectionStart = wordPos;
                // When the caret is on no letter, endPos is wordPos - 1, so the length is 0 and
                // the selection stays empty.
                tb.SelectionLength = endPos - wordPos + 1;
                word = tb.SelectedText;
            }
            else if (c.GetType().Name.Substring(0, Math.Min(11, c.GetType().Name.Length)) == "RichTextBox")
            {
                rtb = (RichTextBox)c;
                getWordPos(rtb.Text, rtb.SelectionStart, out wordPos, out endPos);
                rtb.SelectionStart = wordPos;
                rtb.SelectionLength = endPos - wordPos + 1;
                word = rtb.SelectedText;
            }
            // Lets the new selection repaint before the lookup, which on first use decompresses
            // the list.
            Application.DoEvents();

            List<string> l = doGetSynonymGroups(word, lang);
            Synonyms s = new Synonyms(word, l);
            // The dialog here only supplies its localized no-results texts, and it is disposed
            // before the message box opens.
            if (l.Count == 0)
            {
                s.Dispose();
                MessageBox.Show(s.s_AuxLabelNoResults.Replace("$", word), s.s_AuxLabelNoResultsTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            else
            {
                // Only an OK result, which comes from a double-click, writes the synonym over the
                // selected word.
                if (s.ShowDialog() == DialogResult.OK)
                {
                    if (c.GetType() == typeof(TextBox))
                    {
                        tb = (TextBox)c;
                        tb.SelectedText = s.Synonym;
                    }
                    else if (c.GetType().Name.Substring(0, Math.Min(11, c.GetType().Name.Length)) == "RichTextBox")
                    {
                        rtb = (RichTextBox)c;
                        rtb.SelectedText = s.Synonym;
                    }
                    s.Dispose();
                    return true;
                }
            }
            s.Dispose();
            return false;
        }

        public List<string> doGetSynonymGroups(string word, THESAURUS_AVAILABLE_LANG lang)
        {
            int wordLength = word.Length;
            string[] wordsArray = loadThesaurus(lang);

            List<string> l = new List<string>();

            //busqueda exacta
            int index = 0;
            for (; index < wordsArray.Length; index++)
            {
                // The first line that starts with the word and a comma is the word's own group; if
                // none matches, index ends at wordsArray.Length and no line is skipped below.
                if (wordsArray[index].StartsWith(word + ","))
                {
                    l.Add(wordsArray[index]);
                    break;
                }
            }

            //busqueda de synonimos similares
            for (int subIndex = 0; subIndex < wordsArray.Length; subIndex++)
            {
                if (subIndex != index)
                {
                    // Other lines that hold the word between two commas follow the exact match, in
                    // file order.
                    if (wordsArray[subIndex].IndexOf("," + word + ",") >= 0)
                    {
                        l.Add(wordsArray[subIndex]);
                    }
                }
            }
            return l;
        }



        private string[] loadThesaurus(THESAURUS_AVAILABLE_LANG lang)
        {
            if (!myThes.Contains(lang))
            {
                string thes_text;
                // The decompressed text must fit in thes_buffer.
                byte[] thes_buffer = new byte[99999999], thes_block = new byte[4096];

                Assembly assembly = Assembly.GetExecutingAssembly();
                // The resource name is built from the enum value's name.
                Stream decfileStream = assembly.GetManifestResourceStream("SuperSpellCheckerLibrary.Thes." + lang + ".bin");
                BinaryReader reader = new BinaryReader(decfileStream);

                MemoryStream ms = new MemoryStream();
                // Copies the whole compressed resource into memory in 4096-byte blocks before
                // inflating it.
                int len = reader.Read(thes_block, 0, thes_block.Length);
                while (len > 0)
                {
                    ms.Write(thes_block, 0, len);
                    len = reader.Read(thes_block, 0, thes_block.Length);
                }
                ms.Position = 0;
                DeflateStream decompressedStream = new DeflateStream(ms, CompressionMode.Decompress);

                int bytesRead = Utils.ReadAllBytesFromStream(decompressedStream, thes_buffer);
                decompressedStream.Dispose();
                reader.Dispose();
                thes_text = Encoding.UTF8.GetString(thes_buffer, 0, bytesRead);
                List<string> l = new List<string>();
                // Splits on line feeds only, so any carriage return stays at the end of its line.
                l.AddRange(thes_text.Split('\n'));
                myThes.Add(lang, l.ToArray());                
            }
            return (string[])myThes[lang];
        }
    }
}
