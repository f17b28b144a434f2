using System.Windows.Forms;

namespace SuperSpellCheckerLibrary
{
    // Available Spell checking languages
    public enum SPELLCHECKER_AVAILABLE_LANG { English, Spanish, Italian, French, German, Japanese };

    // Available Thesauri languages
    public enum THESAURUS_AVAILABLE_LANG { English, Spanish };
}
