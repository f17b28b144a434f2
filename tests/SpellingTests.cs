/*
 * Tests of the checker's word calls without any dialog: correctness, ranked proposals, the user
 * dictionary file, each language's dictionary, and the Soundex, Levenshtein and stream helpers.
 * WithUserDictionary gives each checker its own temporary file, so words written by one test
 * cannot reach another. Parallel runs are turned off for the whole assembly, since the dialog
 * tests poll the process-wide list of open forms.
 */
using System;
using System.IO;
using SuperSpellCheckerLibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SuperSpellCheckerLibrary.Tests
{
    public class SpellingTests
    {
        // A checker whose user dictionary is a new file holding the given lines.
        internal static SuperSpellChecker WithUserDictionary(params string[] lines)
        {
            string file = Path.GetTempFileName();
            // With no lines the file is left empty, which gives a user dictionary with no words.
            File.WriteAllLines(file, lines);
            var checker = new SuperSpellChecker();
            checker.setUserDictionaryFile(file);
            return checker;
        }

        [Fact]
        public void SpellingCalls()
        {
            var checker = WithUserDictionary();
            Assert.True(checker.isWordSpellingCorrect("house"));
            Assert.True(checker.isWordSpellingCorrect("Cat"));
            Assert.False(checker.isWordSpellingCorrect("hosue"));
            Assert.Contains("house", checker.getSpellCheckerSuggestions("hosue"));
        }

        [Fact]
        public void ProposalsAreRanked()
        {
            var checker = WithUserDictionary();
            // The word less its last letter first; then Soundex matches ahead of the same distance.
            string[] catz = checker.getSpellCheckerSuggestions("catz");
            // "catz" less its last letter is "cat", which must be ranked first.
            Assert.Equal("cat", catz[0]);
            string[] hosue = checker.getSpellCheckerSuggestions("hosue");
            Assert.True(Array.IndexOf(hosue, "house") < Array.IndexOf(hosue, "horse"));
            // A word in capitals gets its proposals in capitals.
            Assert.Contains("HOUSE", checker.getSpellCheckerSuggestions("HOSUE"));
            Assert.Equal("R163", Soundex.ToSoundexCode("Rupert"));
            Assert.Equal("A261", Soundex.ToSoundexCode("Ashcraft"));
            // Tymczak shows a vowel parting the two 2-coded letters c and z, so both count.
            Assert.Equal("T522", Soundex.ToSoundexCode("Tymczak"));
            // In Pfister, P and f share code 1, so the f after the first letter is dropped.
            Assert.Equal("P236", Soundex.ToSoundexCode("Pfister"));
            // The apostrophe is skipped, and the three letters left give one digit padded with two
            // zeros.
            Assert.Equal("O600", Soundex.ToSoundexCode("O'Hara"));
        }

        [Fact]
        public void UserDictionaryAddsAndExcludesWords()
        {
            // One line names zorblat twice and another excludes horse with a leading minus.
            var checker = WithUserDictionary("zorblat zorblat", "-horse");
            Assert.True(checker.isWordSpellingCorrect("zorblat"));
            string[] proposals = checker.getSpellCheckerSuggestions("zorblat");
            // The word named twice must appear only once among the proposals.
            Assert.Single(Array.FindAll(proposals, w => w == "zorblat"));
            Assert.DoesNotContain("horse", checker.getSpellCheckerSuggestions("hosue"));
            Assert.False(checker.isWordSpellingCorrect("horse"));
        }

        [Theory]
        [InlineData(SPELLCHECKER_AVAILABLE_LANG.English, "house", "hosue")]
        [InlineData(SPELLCHECKER_AVAILABLE_LANG.Spanish, "casa", "csaa")]
        [InlineData(SPELLCHECKER_AVAILABLE_LANG.Italian, "casa", "csaa")]
        [InlineData(SPELLCHECKER_AVAILABLE_LANG.French, "maison", "miason")]
        [InlineData(SPELLCHECKER_AVAILABLE_LANG.German, "haus", "hasu")]
        [InlineData(SPELLCHECKER_AVAILABLE_LANG.Japanese, "言葉", "言言葉")]
        public void EachLanguageLoadsItsDictionary(SPELLCHECKER_AVAILABLE_LANG lang, string word, string wrong)
        {
            var checker = WithUserDictionary();
            checker.SpellCheckerLanguage = lang;
            Assert.True(checker.isWordSpellingCorrect(word));
            Assert.False(checker.isWordSpellingCorrect(wrong));
        }

        [Fact]
        public void ReadAllBytesFromStreamFillsAnExactBuffer()
        {
            var buffer = new byte[150];
            // A stream exactly as long as the buffer: all 150 bytes must be reported read.
            Assert.Equal(150, Utils.ReadAllBytesFromStream(new MemoryStream(new byte[150]), buffer));
        }

        [Fact]
        public void LevenshteinDistance()
        {
            var lvs = new Levenshtein();
            Assert.Equal(3, lvs.Levenshtein_distance("kitten", "sitting"));
            // From the empty string, every one of the four letters is an insertion.
            Assert.Equal(4, lvs.Levenshtein_distance("", "word"));
            // Upper and lower case differ, so "Word" and "word" are one substitution apart.
            Assert.Equal(1, lvs.Levenshtein_distance("Word", "word"));
        }
    }
}
