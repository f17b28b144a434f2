/*
 * Tests of the thesaurus through the checker and through Thesaurus directly: synonyms are found,
 * sorted and per language, and the synonym groups are ordered with the headword's own group first,
 * followed by groups that only contain the word.
 */
using System;
using System.Collections.Generic;
using SuperSpellCheckerLibrary;
using Xunit;

namespace SuperSpellCheckerLibrary.Tests
{
    public class ThesaurusTests
    {
        [Fact]
        public void ThesaurusSynonyms()
        {
            var checker = new SuperSpellChecker();
            string[] big = checker.getThesaurusSynonyms("big");
            Assert.Contains("large", big);
            var sorted = (string[])big.Clone();
            Array.Sort(sorted);
            // The synonyms must come back already in Array.Sort order.
            Assert.Equal(sorted, big);
            Assert.Empty(checker.getThesaurusSynonyms("zzzq"));
            checker.ThesaurusLanguage = THESAURUS_AVAILABLE_LANG.Spanish;
            Assert.Contains("vivienda", checker.getThesaurusSynonyms("casa"));
        }

        [Fact]
        public void HeadwordGroupFirstThenGroupsHoldingTheWord()
        {
            var thesaurus = new Thesaurus();
            List<string> groups = thesaurus.doGetSynonymGroups("big", THESAURUS_AVAILABLE_LANG.English);
            Assert.StartsWith("big,", groups[0]);
            Assert.True(groups.Count > 1);
            // Every later group contains the word between commas, as a member rather than as its
            // head.
            Assert.All(groups.GetRange(1, groups.Count - 1), g => Assert.Contains(",big,", g));
            // "displease" heads no group, yet stands in others.
            List<string> onlySynonym = thesaurus.doGetSynonymGroups("displease", THESAURUS_AVAILABLE_LANG.English);
            Assert.True(onlySynonym.Count > 1);
            // With no group of its own, every group returned holds the word as a member.
            Assert.All(onlySynonym, g => Assert.Contains(",displease,", g));
            Assert.Contains("displease", new SuperSpellChecker().getThesaurusSynonyms("displease"));
        }
    }
}
