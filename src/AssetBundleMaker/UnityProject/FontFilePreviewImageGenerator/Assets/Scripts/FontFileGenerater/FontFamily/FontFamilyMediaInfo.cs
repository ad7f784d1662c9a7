/*
 * Holds one listed family's source, names keyed by IETF tag, and chosen display name; the
 * constructor's empty dictionary lets ListFamilies add names directly.
 */
using System.Collections.Generic;
namespace Evravel
{
    public class FontFamilyMediaInfo
    {
        public FontFamilyMediaInfo()
        {
            this.FamilyNames = new Dictionary<string, string>();
           
        }
        public string Source;
        public Dictionary<string, string> FamilyNames;
        public string FamilyName;
    }
}
