using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.IO.Compression;

namespace SuperSpellCheckerLibrary
{
    /// <summary>
    /// Component placed on a form. When the form's focused text control gets a key-up, it runs the
    /// spell checker (F5 by default) or the thesaurus (F4 by default).
    /// </summary>
    public class SuperSpellChecker : System.ComponentModel.Component
    {
        //********************
        // Member attributes and properties
        //********************
        System.Windows.Forms.Form frm;
        private SPELLCHECKER_AVAILABLE_LANG m_SpellChecker_Lang;
        private THESAURUS_AVAILABLE_LANG m_Thesaurus_Lang;

        private Keys m_SpellCheckerActionKey = Keys.F5;
        private Keys m_ThesaurusActionKey = Keys.F4;

        SpellCheck m_SpellChecker;
        Thesaurus m_Thesaurus;

        public SPELLCHECKER_AVAILABLE_LANG SpellCheckerLanguage
        {
            get { return m_SpellChecker_Lang; }
            set { m_SpellChecker_Lang = value; }
        }

        public Keys SpellCheckerActionKey
        {
            get { return m_SpellCheckerActionKey; }
            set { m_SpellCheckerActionKey = value; }
        }

        public THESAURUS_AVAILABLE_LANG ThesaurusLanguage
        {
            get { return m_Thesaurus_Lang; }
            set { m_Thesaurus_Lang = value; }
        }

        public Keys ThesaurusActionKey
        {
            get { return m_ThesaurusActionKey; }
            set { m_ThesaurusActionKey = value; }
        }

        public void setSpellingCorrectMessage(string message)
        {
            m_SpellChecker.setSpellingCorrectMessage(message);
        }

        public void setUserDictionaryFile(string fileName)
        {
            m_SpellChecker.setUserDictionaryFile(fileName);
        }

        //********************
        // Constructor
        //********************
        public SuperSpellChecker()
        {
            m_SpellChecker = new SpellCheck();
            m_Thesaurus = new Thesaurus();
        }

        [Browsable(false)]
        public Form Form        
        {
            set
            {
                // Null is ignored. The KeyUp handler moves from the previous form to the new one.
                if (value != null)
                { 
                    if (frm != null) frm.KeyUp -= new KeyEventHandler(frm_KeyUp);
                    frm = value;
                    frm.KeyUp += new KeyEventHandler(frm_KeyUp);
                    // KeyPreview lets the form receive keys before the focused control does.
                    frm.KeyPreview = true;
                }
            }
            get
            {
                try
                {
                    //to Get ContainerControl at Design Time
                    if (this.Site.DesignMode == true)
                    {
                        IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));
                        if (host != null)
                        {
                            object obj = host.RootComponent;
                            if (obj != null)
                                this.Form = (Form)(obj);
                        }
                    }
                }
                catch { }
                return frm;
            }
        }

        private void frm_KeyUp(object sender, KeyEventArgs e)
        {
            // A form with no focused control has nothing to check.
            if (frm.ActiveControl == null) return;
            Type t = frm.ActiveControl.GetType();
            // The non-short-circuit | evaluates every test. Math.Min keeps Substring valid for
            // type names shorter than 11 characters.
            if (t == typeof(TextBox) | t.Name.Substring(0, Math.Min(11, t.Name.Length)) == "RichTextBox" | t.Name == "TextControl")
            {
                // The spell key is tested first, so if both keys are equal only the spell check
                // runs.
                if (e.KeyCode == m_SpellCheckerActionKey)
                {
                    m_SpellChecker.doSpellCheck(frm.ActiveControl, m_SpellChecker_Lang, -1, -1);
                    return;
                }
                if (e.KeyCode == m_ThesaurusActionKey)
                {
                    m_Thesaurus.doThesaurus(frm.ActiveControl, m_Thesaurus_Lang, -1, -1);
                    return;
                }
            }
        }


        #region ** Checking

        /// <summary>
        /// It checks if a word is correctly spelled
        /// </summary>
        /// <param name="word">word to check</param>
        /// <returns>if the word is correctly spelled</returns>
        public bool isWordSpellingCorrect(string word)
        {
            // A word counts as correct when it appears exactly among the proposals, or, as in the
            // spell check, when it does with its first letter lowered (Cat for cat).
            string[] suggestions = m_SpellChecker.doGetProposalWordList(word, m_SpellChecker_Lang);
            string lowered = word.Substring(0, 1).ToLower() + word.Substring(1);
            foreach (string sugg in suggestions)
            {
                if (word == sugg || lowered == sugg) return true;
            }
            return false;
        }

        #endregion

        #region ** Suggestions

        /// <summary>
        /// It gets all suggested words in a array to correct a misspelled word
        /// </summary>
        /// <param name="wordToVerify">word to verify</param>
        /// <returns>suggested words</returns>
        public string[] getSpellCheckerSuggestions(string wordToVerify)
        {
            return m_SpellChecker.doGetProposalWordList(wordToVerify, m_SpellChecker_Lang);
        }

        #endregion


        #region ** Thesaurus

        /// <summary>
        /// It get all the synonyms of a word
        /// </summary>
        /// <param name="word">Word to verify</param>
        /// <returns>Array of synonyms</returns>
        public string[] getThesaurusSynonyms(string word)
        {
            // Only the first group is used: the exact headword line if there is one, otherwise the
            // first line containing the word.
            List<string> l = m_Thesaurus.doGetSynonymGroups(word, m_Thesaurus_Lang);
            List<string> receivedWords = new List<string>();

            //inicializa string receiveWords con los valores de ayudas
            if (l.Count >= 1)
            {
                string[] ret = l[0].Split(',');
                foreach (string r in ret)
                {
                    // Unlike the dialog, this keeps the word itself and one-letter entries. It
                    // drops only empty entries and duplicates.
                    if (r.Length > 0 && !receivedWords.Contains(r)) receivedWords.Add(r);
                }
            }

            receivedWords.Sort();
            return receivedWords.ToArray();
        }

        /// <summary>
        /// Shows the Thesaurus window for a Control
        /// </summary>
        /// <param name="control">Control where Thesaurus will be done</param>
        public void doThesaurus(Control control)
        {
            m_Thesaurus.doThesaurus(control, m_Thesaurus_Lang, -1, -1);
        }
        #endregion

        #region ** Spell Checker

        /// <summary>
        /// Shows the Spell Checker for a Control
        /// </summary>
        /// <param name="control">Control where Spell Check will be done</param>
        public void doSpellCheck(Control control)
        {
            m_SpellChecker.doSpellCheck(control, m_SpellChecker_Lang, -1, -1);
        }

        public void doSpellCheck(DataGridView dg, int columnIndex)
        {
            for (int row = 0; row < dg.Rows.Count; row++)
            {
                // Hidden rows and the new-row placeholder are skipped.
                if (dg.Rows[row].Visible && !dg.Rows[row].IsNewRow)
                {
                    // CurrentCell is moved first so the checker works on this row's cell.
                    dg.CurrentCell = dg[columnIndex, row];
                    // Stops at the first row for which the check returns false.
                    if (!m_SpellChecker.doSpellCheck(dg, m_SpellChecker_Lang, row, columnIndex)) return;
                }
            }
        }
        #endregion
    }
}
