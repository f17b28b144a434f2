/*
 * Spell-checks the text of a TextBox, a RichTextBox-like control, a control named TextControl or
 * one DataGridView cell against per-language word lists stored as compressed embedded resources.
 * doSpellCheck gets the list from loadDictionary, which inflates and parses it once per language
 * and caches it in myDict as buckets indexed by word length. It then splits the text with getWords
 * and, for each unknown word, drives a Suggestions dialog that doGetProposalWordList fills. Words
 * found in the user dictionary are accepted without lookup, and user entries starting with '-'
 * remove suggestions. The dialog edits the control itself; this class only waits for its buttons.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using System.Timers;
using System.IO.Compression;



namespace SuperSpellCheckerLibrary
{
	public class SpellCheck
	{
		/// <summary>
		/// Cache of parsed word lists keyed by language; each value is an ArrayList[] in which
		/// index n holds the words of length n.
		/// </summary>
		private Hashtable myDict;
		private UserDictionary userDictionary;
        private String m_SpellingCorrectText = "@";       //"@" indicates that no value has been set

		//
		//-------------------------------------------------------
		#region Methods
		//----------------------------
		public SpellCheck()
		{
			this.myDict = new Hashtable();
			// Default user dictionary path in the user's Personal folder; setUserDictionaryFile
			// can point it elsewhere.
			this.userDictionary = new UserDictionary( Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/userDictionary.txt"); 
		}

		/// <summary>
		/// An empty string turns the all-correct message off, because doSpellCheck shows it only
		/// when this text is non-empty.
		/// </summary>
		public void setSpellingCorrectMessage(String value)
		{
			this.m_SpellingCorrectText = value;
		}
		//----------------------------
		public void setUserDictionaryFile(String fileName)
		{
			this.userDictionary.FileName = fileName;
		}

		/// <summary>
		/// Uses the control's Text, or for a DataGridView the cell at columnIndex, rowIndex, with a
		/// null cell counting as empty. Separators become spaces and every 's (straight or curly
		/// quote) is removed. A token is kept only if it has two or more characters and its first
		/// character is at or above 'A', so numbers and one-letter words are skipped; e.g. "Hello,
		/// 2nd world!" gives Hello and world.
		/// </summary>
		private String[] getWords(Control control, int columnIndex, int rowIndex)
		{
			String[] words;
			char[] SEPARATOR = { '\r', '\n', '\t', '.', ',', ':', ';', '!', '¡', '?', '¿', '(', ')', '{', '}', '[', ']', '®', '_' };
			int i = 0;
			String oWord;
			string textValue;
			if (control.GetType().Name == "DataGridView")
			{
				DataGridView dataGrid = (DataGridView)control;
				object dataGridCell = dataGrid[columnIndex, rowIndex].Value;
				if (dataGridCell != null) { 
					textValue = dataGridCell.ToString();
				} else {
					textValue = "";
				}
			}
			else {
				textValue = control.Text;
			}
			for (int j = 0; j < SEPARATOR.Length; j++)
			{
				textValue = textValue.Replace(SEPARATOR[j], ' ');
			}
			textValue = textValue.Replace("'s", "");
			textValue = textValue.Replace("’s", "");
			String[] wordsWithEmptyStrings = textValue.Trim().Split(' ');
			// Runs of separators leave empty strings in the split. This first pass blanks rejected
			// tokens and counts the kept ones, so the second pass can fill an array of exactly
			// that size.
			for (int j = 1; j <= wordsWithEmptyStrings.Length; j++)
			{
				wordsWithEmptyStrings[j - 1] = wordsWithEmptyStrings[j - 1].Trim();
				oWord = wordsWithEmptyStrings[j - 1];
				if (oWord != "")
				{
					if (oWord.Length > 1 & oWord[0] >= 'A')
					{
						i++;
					}
					else
					{
						wordsWithEmptyStrings[j - 1] = "";
					}
				}
			}
			String[] finalWords = new String[i];
			i = -1;
			for (int j = 1; j <= wordsWithEmptyStrings.Length; j++)
			{
				if (wordsWithEmptyStrings[j - 1] != "")
				{
					i++;
					finalWords[i] = wordsWithEmptyStrings[j - 1];
				}
			}
			return finalWords;
		}
		//
		//-------------------------------------------
		#region Client methods

		public bool doSpellCheck(Control c, SPELLCHECKER_AVAILABLE_LANG lang, int rowIndex, int columnIndex)
		{
			// This method takes rowIndex before columnIndex but passes them to getWords and the
			// dialog as columnIndex, rowIndex. A columnIndex of -1 marks a non-grid check, and it
			// is the only case in which the all-correct message appears.
			CustomPainter painter = null;
			// Accepts only an exact TextBox, type names beginning with RichTextBox, TextControl or
			// DataGridView; Math.Min keeps Substring in range for shorter names. Anything else
			// throws before the dictionary is loaded.
			if ((c.GetType() == typeof(TextBox)) 
				|| (c.GetType().Name.Substring(0, Math.Min(11, c.GetType().Name.Length)) == "RichTextBox") 
				|| c.GetType().Name == "TextControl"  || c.GetType().Name == "DataGridView")
			{
				painter = new CustomPainter(c, rowIndex, columnIndex);
				painter.PaintBusy(true);
			}
			else
			{
				throw new Exception("Error: control type is not supported for spell checking.");
			}
			ArrayList[] myDictionary = loadDictionary(lang);
			painter.PaintBusy(false);
			String[] words = this.getWords(c, columnIndex, rowIndex);
			String currentWord, updatedWord;
			int wordLength, index;
			Suggestions suggestions = new Suggestions();
			suggestions.StartPosition = FormStartPosition.CenterScreen;
			int i;
			bool allFine = true;
			for (int j = 1; j <= words.Length; j++)
			{
				currentWord = words[j - 1];
				//-----------------------------
				for (i = 1; i <= this.userDictionary.Items.Length; i++)
				{
					if (this.userDictionary.Items[i - 1].ToLower() == currentWord.ToLower())
					{
						break;
					}
				}
				if (i > this.userDictionary.Items.Length)
				{
					wordLength = currentWord.Length;
					// All-caps words are looked up in lower case and mixed-case words exactly,
					// then with only the first letter lowered; e.g. "Hello" can still match the
					// entry hello.
					if (currentWord.ToUpper() == currentWord)
					{
						index = myDictionary[wordLength].IndexOf(currentWord.ToLower());
					}
					else
					{
						index = myDictionary[wordLength].IndexOf(currentWord);
					}
					// e.g. the 3rd of 8 words gives 3 * 100 / 8 = 37.
					int percentageComplete = j * 100 / words.Length;
					if (index == -1)
					{
						if (currentWord[0] >= 'A' & currentWord[0] <= 'Z')
						{
							updatedWord = currentWord[0].ToString().ToLower() + currentWord.Substring(1);
							index = myDictionary[wordLength].IndexOf(updatedWord);
						}
						if (index == -1)
						{
							allFine = false;
							suggestions.showWorking(true);
							if(suggestions.setTextBeingChecked(c, columnIndex, rowIndex, currentWord,percentageComplete, userDictionary)) {
								suggestions.addSuggestedWords(this.doGetProposalWordList(currentWord, lang));
								suggestions.canContinue = false;
								suggestions.showWorking(false);
								// The dialog is modeless and reused for every word. The DoEvents
								// loop keeps the UI running until a button handler sets
								// canContinue.
								if (!suggestions.Visible)
								{
									suggestions.Show(c.Parent);
								}
								while (suggestions.canContinue == false)
								{
									Application.DoEvents();
								}
								// Cancel closes the dialog and reports false; changes already made
								// to the control stay.
								if (suggestions.cancelSpellChecking)
								{
									suggestions.Close();
									return false;
								}
							}
						}
					}
				} 
			}
			//
			//§	Text is fine -----------------
			if (allFine  &&  m_SpellingCorrectText.Length > 0  &&  columnIndex == -1)
			{
				// '@' is the unset marker, so the dialog's localized text is shown; any other
				// non-empty text is shown as set.
				if (m_SpellingCorrectText == "@")
				{
					MessageBox.Show(suggestions.s_lblAuxTextIsOk, suggestions.s_lblAuxVerificationOK, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					MessageBox.Show(m_SpellingCorrectText, suggestions.s_lblAuxVerificationOK, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			suggestions.Close();
			suggestions = null;
			return true;
		}

		/// <summary>
		/// Candidates come from the user dictionary and from the length buckets n-1, n and n+1.
		/// Each candidate whose Levenshtein_distance to the word is under 3 gets a score, and lower
		/// scores rank first. A matching Soundex code lowers the score by 1, and dictionary words
		/// one letter shorter or longer pay 1 extra.
		/// </summary>
		public String[] doGetProposalWordList(String word, SPELLCHECKER_AVAILABLE_LANG lang)
		{
			Levenshtein lvs = new Levenshtein(); 
			ArrayList[] myDictionary = this.loadDictionary(lang);
			//- - check if it is TitleCase
			bool toUpper = word.ToUpper() == word;
			// A word whose first two letters are upper case, such as "HEllo", counts as upper case
			// too: it is compared in lower case and every suggestion is returned upper-cased.
			if (!(toUpper) && word.Length > 1)
			{
				toUpper = word.Substring(0, 2) == word.Substring(0, 2).ToUpper();
			}
			if (toUpper)
			{
				word = word.ToLower();
			}
			int wordLength;
			ArrayList sugg = new ArrayList();
			wordLength = word.Length;
			int index;
			string currentWord;
			int distance;
			for (index = 1; index <= userDictionary.Items.Length; index++)
			{
				currentWord = userDictionary.Items[index-1];
				// Only user entries within one letter of the word's length are tried; entries
				// starting with '-' are exclusions, handled at the end.
				if (currentWord.Length >= wordLength-1 & currentWord.Length <= wordLength+1 && currentWord[0] != '-' )
				{
					distance = lvs.Levenshtein_distance(word, currentWord);
					if (distance < 3)
					{
						if (Soundex.ToSoundexCode(word) == Soundex.ToSoundexCode(currentWord))
						{
							distance--;  
						}
						if (toUpper)
						{
							currentWord = currentWord.ToUpper();
						}
						var entry = new DictEntry(distance, currentWord);
						if (!sugg.Contains(entry))
						{
							sugg.Add(entry);
						}
					}
				}
			}
			string lowerWord = word.ToLower();
			for (index = 1; index <= myDictionary[wordLength].Count; index++)
			{
				currentWord = (string)myDictionary[wordLength][index - 1];
				distance = lvs.Levenshtein_distance(word, currentWord);
				if (distance < 3)
				{
					// A match that differs only in case scores 0, ahead of real edits.
					if (lowerWord == currentWord.ToLower())
					{
						distance = 0;
					}
					else if (Soundex.ToSoundexCode(word) == Soundex.ToSoundexCode(currentWord))
					{
						distance--; 
					}
					if (toUpper)
					{
						currentWord = currentWord.ToUpper();
					}
					sugg.Add(new DictEntry(distance, currentWord));
				}
			}
			string shortWord = word.Substring(0, word.Length - 1);
			for (index = 1; index <= myDictionary[wordLength - 1].Count; index++)
			{
				currentWord = (string)myDictionary[wordLength - 1][index - 1];
				distance = lvs.Levenshtein_distance(word, currentWord);
				if (distance < 3)
				{
					// A word equal to the input minus its last letter gets a bonus of 3. e.g.
					// "cats" against "cat": distance 1, 1 - 3 = -2, stored as -1, so the stem
					// sorts ahead of ordinary edits.
					if (currentWord == shortWord)
					{
						distance = distance - 3;
					}
					else if (Soundex.ToSoundexCode(word) == Soundex.ToSoundexCode(currentWord))
					{
						distance--; 
					}
					if (toUpper)
					{
						currentWord = currentWord.ToUpper();
					}
					sugg.Add(new DictEntry(distance + 1, currentWord));
				}
			}
			for (index = 1; index <= myDictionary[wordLength + 1].Count; index++)
			{
				currentWord = (string)myDictionary[wordLength + 1][index - 1];
				distance = lvs.Levenshtein_distance(word, currentWord);
				if (distance < 3)
				{
					if (Soundex.ToSoundexCode(word) == Soundex.ToSoundexCode(currentWord))
					{
						distance = distance - 1;
					}
					if (toUpper)
					{
						currentWord = currentWord.ToUpper();
					}
					sugg.Add(new DictEntry(distance+1, currentWord));
				}
			}
			String s;
			for (index = 0; index < userDictionary.Items.Length; index++)
			{
				s = userDictionary.Items[index];
				// Each '-' entry removes the first suggestion equal to the rest of the entry,
				// ignoring case. The break is required because an ArrayList cannot be changed
				// while foreach enumerates it.
				if (s[0] == '-')
				{
					foreach (DictEntry entry in sugg)
					{
						if (entry.word.ToLower() == s.Substring(1).ToLower())
						{
							sugg.Remove(entry);
							break;
						}
					}
				}
			}
			//
			//
			// Sorting
			propWordsComparer myComparer = new propWordsComparer();
			sugg.Sort(myComparer);
			//
			//
			//-- convet it to an array
			String[] suggestions = new String[sugg.Count];
			for (int i=0; i<sugg.Count; i++) 
			{
				suggestions[i] = ((DictEntry) sugg[i]).word ;
			}
			return suggestions;
		}

        /// <summary>
        /// Orders by score ascending, then by the word's CompareTo, so ties come out in a fixed
        /// order.
        /// </summary>
        private class propWordsComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                DictEntry item1 = (DictEntry)x;
                DictEntry item2 = (DictEntry)y;
                if (item1.distance == item2.distance)
                {
                    return item1.word.CompareTo(item2.word);
                }
                else
                {
                    return item1.distance.CompareTo(item2.distance);
                }
            }
        }

        #endregion
        //
        //-------------------------------------------
        #region Private Methods
		private ArrayList[] loadDictionary(SPELLCHECKER_AVAILABLE_LANG lang)
		{
			// Parses a language at most once per SpellCheck instance; later calls return the
			// cached buckets.
			if (!myDict.Contains(lang))
			{
				String gDictionary;
				byte[] buffer = new byte[9999999];
				byte[] decBuffer = new byte[4096];
				Assembly asm = Assembly.GetExecutingAssembly();
				// The resource is copied into a MemoryStream in 4096-byte chunks and then inflated
				// into buffer. l, the count returned by Utils.ReadAllBytesFromStream, limits how
				// many bytes are decoded as UTF-8.
				BinaryReader br = new BinaryReader(asm.GetManifestResourceStream("SuperSpellCheckerLibrary.Dict." + lang + ".bin"));
				MemoryStream ms = new MemoryStream();
				int rBytes = br.Read(decBuffer, 0, decBuffer.Length);
				while (rBytes > 0)
				{
					ms.Write(decBuffer, 0, rBytes);
					rBytes = br.Read(decBuffer, 0, decBuffer.Length);
				}
				ms.Position = 0;
				DeflateStream decompressedStream = new DeflateStream(ms, CompressionMode.Decompress);
				int l = Utils.ReadAllBytesFromStream(decompressedStream, buffer);
				decompressedStream.Dispose();
				br.Dispose();
				gDictionary = System.Text.Encoding.UTF8.GetString(buffer, 0, l);
				// The buckets are indexed by word length, which is how doSpellCheck and
				// doGetProposalWordList find words of a given length.
				ArrayList[] alldict = new ArrayList[150];
				for (int i = 0; i < alldict.Length; i++)
				{
					alldict[i] = new ArrayList();
				}
				string dictWord = "";
				char oChar;
				// Characters at or above min, and '-', extend the current word; a space stores it
				// and starts afresh. Any other character stores it and trims oChar - d characters,
				// so the next word reuses the prefix; e.g. for English (d = 48), '1' after "cats"
				// stores cats and leaves cat.
				char min = 'a';
				int d = 65;
				if (lang == SPELLCHECKER_AVAILABLE_LANG.English) 
				{
					min = 'A'; 
					d = 48; 
				}
				for (int i = 0; i < gDictionary.Length; i++)
				{
					oChar = gDictionary[i];
					if (oChar >= min | oChar == '-')
					{
						dictWord = dictWord + oChar;
					}
					else
					{
						if (oChar == ' ')
						{
							alldict[dictWord.Length].Add(dictWord);
							dictWord = "";
						}
						else
						{
							alldict[dictWord.Length].Add(dictWord);
							dictWord = dictWord.Substring(0, dictWord.Length - (oChar - d));
						}
					}
				}
				// The last word has no terminator after it, so it is stored here.
				alldict[dictWord.Length].Add(dictWord);
				myDict.Add(lang, alldict);
			}
			return (ArrayList[])myDict[lang];
		}
		#endregion
		//
		//-------------------------------------------
		#endregion
	}//Class
} //Namespace
