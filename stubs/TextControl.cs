// Stand-in for the third-party TextControl, which cannot be had here: a Windows Forms control whose
// type is named TextControl, holding formatted text, with only the members that the library calls.
// TextControlProxy finds Save and Load by reflection (two parameters, the first named stringData)
// and passes 8, the RTF format, the only one this stand-in has; Text is the plain text.
using System.Windows.Forms;

namespace Stubs
{
    public class TextControl : RichTextBox
    {
        // Hands back the content as RTF through stringData.
        public void Save(ref string stringData, int stringFormat)
        {
            stringData = Rtf;
        }

        // Takes the content as RTF.
        public void Load(string stringData, int stringFormat)
        {
            Rtf = stringData;
        }
    }
}
