/*
 * Reads font families from a directory with WPF's Fonts.GetFontFamilies and copies each family's
 * source and localized names, keyed by IETF tag string, into a FontFamilyMediaInfo. It then picks
 * one display name in a fixed order: zh-CN, zh-HK, zh-SG, zh-TW, then en-US, else "noname". The
 * two listing methods differ only in how they copy names: one lets a repeated tag overwrite the
 * earlier value, and the other calls Dictionary.Add, which throws on a repeat. GetTags turns a
 * '|'-separated string into XmlLanguageTag values and drops the entries that fail to parse.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Evravel
{
    public static class FontFamilyHelper
    {
        public static List<FontFamilyMediaInfo> ListFontFamilyMediaInfos(string directory)
        {
            var families = Fonts.GetFontFamilies(directory);
            var result = new List<FontFamilyMediaInfo>();
            foreach (var family in families)
            {
                var f = new FontFamilyMediaInfo();
                f.Source = family.Source;
                // FamilyNames must be filled before the next line, because GetFamilyNameFrom picks
                // the display name from this dictionary.
                f.FamilyNames = GetFamilyNamesFrom(family);
                f.FamilyName = GetFamilyNameFrom(f.FamilyNames);
                result.Add(f);
            }
            return result;

        }

       

        /// <summary>
        /// Copies the family's names into a plain dictionary keyed by IetfLanguageTag; if two
        /// entries give the same tag string, the later value overwrites the earlier one instead of
        /// throwing.
        /// </summary>
        private static Dictionary<string, string> GetFamilyNamesFrom(System.Windows.Media.FontFamily fml)
        {
            var dic = new Dictionary<string, string>();
            foreach (var kv in fml.FamilyNames)
            {
                var key = kv.Key.IetfLanguageTag;

                if (!dic.ContainsKey(key))
                {
                    dic.Add(key, string.Empty);
                }

                dic[key] = kv.Value;
            }
            return dic;
        }

     

        /// <summary>
        /// Returns an empty array for null or empty input; for "a|b|c" where only b fails to parse,
        /// the result holds the tags for a and c in that order.
        /// </summary>
        public static XmlLanguageTag[] GetTags(string desc)
        {
            if (string.IsNullOrEmpty(desc))
            {
                return new XmlLanguageTag[0];
            }

            // Split keeps empty pieces, so "a||b" passes an empty token to the parser, and the
            // parser decides whether it is dropped.
            var tagList = desc.Split('|');

            var result = new List<XmlLanguageTag>();
            foreach (var tag in tagList)
            {
                if (XmlLanguageHelper.TryParseToXmlLanguageTag(tag, out XmlLanguageTag t))
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Extension on Evravel.FontFamily, not the WPF type; a null family gives an empty array
        /// rather than an exception.
        /// </summary>
        public static XmlLanguageTag[] GetTags(this FontFamily family)
        {
            if (family == null)
            {
                return new XmlLanguageTag[0];
            }
            return GetTags(family.LangTags);
        }



      

        public static List<FontFamilyMediaInfo> ListFamilies(string path)
        {
            var families = Fonts.GetFontFamilies(path);
            var result = new List<FontFamilyMediaInfo>();
            foreach (var g in families)
            {
                var f = new FontFamilyMediaInfo();
                foreach (var name in g.FamilyNames)
                {
                    // Dictionary.Add throws ArgumentException if the same tag string comes up
                    // twice for one family.
                    f.FamilyNames.Add(name.Key.IetfLanguageTag, name.Value);
                }
                f.Source = g.Source;
                f.FamilyName = GetFamilyNameFrom(f.FamilyNames);
                result.Add(f);
            }
            return result;
        }
        /// <summary>
        /// Keys that do not parse to an XmlLanguageTag are ignored. If several keys parse to the
        /// same tag, the one enumerated last wins. Example: for {"en-us":"A", "zh-tw":"B"}, if both
        /// keys parse, zh_tw is checked before en_us, so "B" is returned.
        /// </summary>
        static string GetFamilyNameFrom(Dictionary<string, string> familyNames)
        {
            var dic = new Dictionary<XmlLanguageTag, string>();
            foreach (var l in familyNames)
            {
                if (XmlLanguageHelper.TryParseToXmlLanguageTag(l.Key, out XmlLanguageTag tag))
                {
                    if (!dic.ContainsKey(tag))
                    {
                        dic.Add(tag, string.Empty);
                    }
                    dic[tag] = l.Value;
                }

            }

            // The check order sets the preference: zh_cn, zh_hk, zh_sg, zh_tw, en_us. This differs
            // from the enum's declared order of zh_tw before zh_sg.
            if (dic.ContainsKey(XmlLanguageTag.zh_cn))
            {
                return dic[XmlLanguageTag.zh_cn];
            }

            if (dic.ContainsKey(XmlLanguageTag.zh_hk))
            {
                return dic[XmlLanguageTag.zh_hk];
            }
            if (dic.ContainsKey(XmlLanguageTag.zh_sg))
            {
                return dic[XmlLanguageTag.zh_sg];
            }
            if (dic.ContainsKey(XmlLanguageTag.zh_tw))
            {
                return dic[XmlLanguageTag.zh_tw];
            }
            if (dic.ContainsKey(XmlLanguageTag.en_us))
            {
                return dic[XmlLanguageTag.en_us];
            }

            // Reached when none of the five checked tags is present, for example when a family has
            // only ko_kr or ja_jp names.
            return "noname";

        }
    }
}
