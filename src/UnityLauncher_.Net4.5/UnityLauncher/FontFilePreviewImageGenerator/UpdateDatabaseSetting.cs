/*
 * Holds process-wide static options that the font preview generator reads, and parses command-line
 * arguments into them. MaySetConfig treats key=value arguments as settings and the bare word
 * foldermod as a switch; anything else is ignored. Values pass through GetBool, so each option
 * accepts an integer or true/false. An unreadable value falls back to a default that differs per
 * option.
 */
using System;
using System.Drawing;
using System.Linq;

/// <summary>
/// 更新字库设置
/// </summary>
public class UpdateDatabaseSetting
{
    /// <summary>
    /// 当前使用的画笔
    /// </summary>
    public static Brush pen = Brushes.White;

    /// <summary>
    /// 是否显示进度
    /// </summary>
    public static bool showProgress = true;

    /// <summary>
    /// 是否以文件夹的方式处理
    /// </summary>
    public static bool handleAsFolders = false;

    /// <summary>
    /// 是否使用 Console 输出进度
    /// </summary>
    public static bool ConsoleOutput = false;

    /// <summary>
    /// 生成字体支持的语言信息
    /// </summary>
    public static bool GenMediaInfo = false;
    /// <summary>
    /// 生成缩略图信息
    /// </summary>
    public static bool GenThumbInfo = false;



    /// <summary>
    /// 通过 = 分割的字符串，可以设置已经注册的选项。不合法的选项会被忽略
    /// </summary>
    /// <param name="arg"></param>
    internal static void MaySetConfig(string arg)
    {
        // Only the first two parts of the split are used, so dialog=0=x acts like dialog=0; key
        // and value are lowercased, so PEN=Black selects black.
        if (arg.Contains("="))
        {
            var kvs = arg.Split('=');

            // Unknown keys fall through the switch and change nothing.
            try
            {
                string key = kvs[0].ToLower();
                string val = kvs[1].ToLower();

                //具体设置
                switch (key)
                {
                    //画笔
                    case "pen":
                        SetPenColor(val);
                        break;
                    //对话框
                    case "dialog":
                        SetDialogOptions(val);
                        break;
                    //输出
                    case "console":
                        SetConsoleOption(val);
                        break;
                    //是否生成语言信息
                    case "langs":
                    case "languages":
                        SetGenLanDetails(val);
                        break;
                    //是否生成缩略图信息
                    case "thumb":
                    case "thumbnail":
                        SetGenThumbInfo(val);
                        break;
                }
            }
            catch
            {

            }

        }
        else if (!string.IsNullOrEmpty(arg) && arg == "foldermod")
        {
            // foldermod is matched exactly and case-sensitively, unlike the lowercased key=value
            // settings.
            EnableFolderMode();
        }
        else
        {
            //不是设置命令，不处理
        }
    }

    /// <summary>
    /// 设置是否生成缩略图信息
    /// </summary>
    /// <param name="value"></param>
    private static void SetGenThumbInfo(string value)
    {
        GenThumbInfo = GetBool(value, GenThumbInfo);
    }

    /// <summary>
    /// 设置是否生成语言支持列表文件
    /// </summary>
    /// <param name="value"></param>
    private static void SetGenLanDetails(string value)
    {
        // Unlike the thumbnail and console setters, an unreadable value here resets the option to
        // false instead of keeping its current value.
        GenMediaInfo = GetBool(value, false);
    }

    /// <summary>
    /// 设置输出选项
    /// </summary>
    /// <param name="value"></param>
    private static void SetConsoleOption(string value)
    {
        ConsoleOutput = GetBool(value, ConsoleOutput);
    }

    /// <summary>
    /// Integers are tried first, so 2 gives true and 0 or -1 gives false; then true/false is tried;
    /// anything else, such as yes, returns def.
    /// </summary>
    static bool GetBool(string value, bool def = true)
    {
        int i;
        if (int.TryParse(value, out i))
        {
            return i > 0;
        }

        bool b;
        if (bool.TryParse(value, out b))
        {
            return b;
        }


        return def;
    }

    /// <summary>
    /// 设置对话框的输出样式
    /// </summary>
    /// <param name="value"></param>
    static void SetDialogOptions(string value)
    {
        // An unreadable value turns the dialog on, so only a number of 0 or less, or false,
        // disables it; ConsoleOutput takes effect only while the dialog is off.
        showProgress = GetBool(value, true);
    }

    /// <summary>
    /// 设置 文件夹模式
    /// </summary>
    static void EnableFolderMode()
    {
        handleAsFolders = true;
    }

    /// <summary>
    /// 设置 画笔的颜色
    /// </summary>
    /// <param name="value"></param>
    static void SetPenColor(string value)
    {
        // Only white and black are recognised; any other value keeps the current brush.
        switch (value)
        {
            case "white":
                pen = Brushes.White;
                break;
            case "black":
                pen = Brushes.Black;
                break;

        }
    }

}
