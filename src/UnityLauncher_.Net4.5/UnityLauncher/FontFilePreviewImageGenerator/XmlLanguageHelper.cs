using System;
using System.Windows.Markup;
/// <summary>
/// 字库字库族语言辅助工具
/// </summary>
public static class XmlLanguageHelper
{
    /// <summary>
    /// 尝试解析为 XmlLanguageTag
    /// </summary>
    /// <param name="tagstring">语言</param>
    /// <returns></returns>
    public static bool TryParseToXmlLanguageTag(this string tagstring, out XmlLanguageTag tag)
    {
        // Enum.TryParse always assigns tag, replacing this value.
        tag = XmlLanguageTag.en_us;

        //将所有的大写字母转化为小写
        //将所有的 - 转化为 _
        tagstring = tagstring.ToLower().Replace('-', '_');

        return Enum.TryParse<XmlLanguageTag>(tagstring, out tag);
    }

    /// <summary>
    /// 转换为字符串
    /// </summary>
    /// <param name="tag">标记</param>
    /// <returns></returns>
    public static string ToLanguageTagString(this XmlLanguageTag tag)
    {
        // Reverses the mapping: en_us becomes "en-us".
        return tag.ToString().Replace('_', '-');
    }
}
