using System;
using System.Collections.Generic;
using System.Text;

namespace SuperSpellCheckerLibrary
{
    public class UserDictionary
    {
        string[] userDictionary; // The working user dictionary
        string m_userDictionaryFile = ""; // The property member storing the userdictionary
        const string blankLineMarker = "-blank line here-"; // Stands in memory for a blank entry

        // Constructor
        public UserDictionary(String dictFile)
        {
            m_userDictionaryFile = dictFile;
        }

        // The file with the user dictionary
        public String FileName
        {
            get { return m_userDictionaryFile; }
            // The new file's words are loaded on next use.
            set { m_userDictionaryFile = value; userDictionary = null; }
        }

        // The items in the user dictionary
        public string[] Items
        {
            get
            {
                if (userDictionary == null) loadDictionary();
                return userDictionary;
            }
        }

        // Load the dictionary
        private void loadDictionary()
        {
            try
            {
                if (userDictionary != null) return;

                // A line may hold several words separated by spaces; split them into single words

                if (System.IO.File.Exists(m_userDictionaryFile))
                {
                    userDictionary = System.IO.File.ReadAllLines(m_userDictionaryFile);

                    List<String> tmp = new List<String>();

                    for (int i = 0; i < userDictionary.Length; i++)
                    {
                        // Only a space after the first character triggers splitting, so a line
                        // starting with a space is kept whole. Runs of spaces yield empty strings,
                        // which get marked below.
                        if (userDictionary[i].IndexOf(' ')>= 1)
                        {
                            tmp.AddRange(userDictionary[i].Split(' '));
                        }
                        else
                        {
                            tmp.Add(userDictionary[i]);
                        }
                    }

                    userDictionary = tmp.ToArray();
                }
                else
                {
                    userDictionary = new String[0];
                }

                // Mark blank entries
                for (int i = 1; i <= userDictionary.Length; i++)
                {
                    // The marker stands in for the blank entry in memory; Add leaves it out of the
                    // file.
                    if (userDictionary[i - 1].Length == 0) userDictionary[i - 1] = blankLineMarker;
                }
            }
            catch
            {
            }
        }

        // Add a word to the dictionary
        public void Add(String wordToAdd)
        {
            // The file is loaded first so that saving keeps the existing words.
            if (userDictionary == null) loadDictionary();

            var newWords = new List<string>();
            newWords.AddRange(userDictionary);
            newWords.RemoveAll(w => w == blankLineMarker);

            // The match is case-sensitive; a word already present leaves the file untouched.
            if (!newWords.Contains(wordToAdd))
            {
                newWords.Add(wordToAdd);
                userDictionary = newWords.ToArray();

                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < userDictionary.Length; i++)
                {
                    if (i > 0)
                        sb.Append(" " + userDictionary[i]);
                    else
                        sb.Append(userDictionary[i]);
                }

                // All words go onto one line joined by single spaces; loading splits it back into
                // words.
                System.IO.File.WriteAllText(m_userDictionaryFile, sb.ToString());
            }
        }
    }
}
