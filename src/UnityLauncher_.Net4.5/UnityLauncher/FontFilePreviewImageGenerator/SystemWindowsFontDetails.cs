/*
 * Defines two shapes of one font record. SystemWindowsFontDetails is a SQLite4Unity3d table row
 * with an auto-increment key, a unique source path and the preview image as bytes.
 * SystemWindowsFontDetailsString is the JSON form HandleListFile writes, where fontThumb is the
 * path of a temporary PNG.
 */
using SQLite4Unity3d;

public class SystemWindowsFontDetails
{
    [Unique]
    [PrimaryKey]
    [AutoIncrement]
    public int index { get; set; }
    /// <summary>
    /// 原始字库地址
    /// </summary>
    [Unique]
    public string originPath { get; set; }
    /// <summary>
    /// 字体名字
    /// </summary>
    public string FontName { get; set; }

    /// <summary>
    /// 字体名字（原始）
    /// </summary>
    public string FontNameOriginal { get; set; }

    /// <summary>
    /// 字体名字（系统）
    /// </summary>
    public string FontNameSystem { get; set; }


    /// <summary>
    /// 字体家族名字
    /// </summary>
    public string FontFamilyName { get; set; }


    /// <summary>
    /// 字库文件的哈希值
    /// </summary>
    public string fontHash { get; set; }

    /// <summary>
    /// 字体预览图片的数据
    /// </summary>
    public byte[] fontThumb { get; set; }

}

/// <summary>
/// index is never set by HandleListFile, so it stays 0 in udres.json.
/// </summary>
public class SystemWindowsFontDetailsString
{
    public int index { get; set; }

    public string originPath { get; set; }

    public string FontName { get; set; }

    public string FontNameOriginal { get; set; }

    public string FontNameSystem { get; set; }

    public string FontFamilyName { get; set; }

    public string fontHash { get; set; }

    public string fontThumb { get; set; }

}
