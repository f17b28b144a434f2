using System;

namespace SuperSpellCheckerLibrary
{
    /// <summary>
    /// A proposed word and its score; lower scores rank first. Two entries with the same score
    /// and word are equal.
    /// </summary>
    public class DictEntry
    {
        public int distance;
        public string word;

        public DictEntry(int distance, string word)
        {
            this.distance = distance;
            this.word = word;
        }

        public override bool Equals(object obj)
        {
            DictEntry other = obj as DictEntry;
            return other != null && other.distance == distance && other.word == word;
        }

        public override int GetHashCode()
        {
            return distance ^ (word == null ? 0 : word.GetHashCode());
        }
    }
}
