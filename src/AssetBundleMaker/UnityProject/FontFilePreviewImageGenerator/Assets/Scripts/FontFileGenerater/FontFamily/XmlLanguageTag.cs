/// <summary>
/// Language tags that FontFamilyHelper parses from strings and uses to rank family names.
/// </summary>
public enum XmlLanguageTag
{
    en_us=0,
    zh_cn=16,
    zh_hk=17,
    zh_tw,
    zh_sg,
    ko_kr=32,
    ja_jp=64


}
