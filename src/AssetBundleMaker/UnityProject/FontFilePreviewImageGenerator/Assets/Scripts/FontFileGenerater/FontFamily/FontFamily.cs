/*
 * Serializable record of one font family; FontFamilyHelper.GetTags splits its LangTags string on
 * '|'.
 */
using System;


namespace Evravel
{
    
    [Serializable]
    public class FontFamily
    {
        public string FamilyName;
        public string ObsolutePath;
        public string FileHash;
        public bool ChineseSupport;
        public string LangTags;
        public string Styles;
    }
}
