/*
 * Turns command-line arguments into a list of font files. Each font's name is rendered to a
 * temporary PNG, and the results are written as JSON to udres.json. UpdateDatabase walks the
 * arguments, collecting paths and applying settings through UpdateDatabaseSetting. It then hands
 * the paths either to DatabaseUpdateFolder or to HandleListFile, depending on folder mode.
 * Settings are applied during that walk, so every setting argument takes effect before
 * HandleListFile calls DatabaseUpdateLoger.Init, which reads the progress options. HandleListFile
 * returns the result's quit counter after one decrement per failed file.
 */
using LitJson;
using Evravel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Media;

/// <summary>
/// 如何更新数据库
/// </summary>
public static class DatabaseUpdate
{
    /// <summary>
    /// 接收来自 cmd 的命令，运行这个命令
    /// </summary>
    /// <param name="args">命令，和字库地址</param>
    /// <returns></returns>
    internal static int UpdateDatabase(string[] args)
    {
        List<string> fontPaths = new List<string>();
        // Index 0 is skipped; only the arguments after the first are read.
        for (int i = 1; i < args.Length; i++)
        {
            string arg = args[i];

            // A trailing | marks the argument as a font path; the bar is stripped later, when the
            // names list is built.
            if (arg.EndsWith("|"))
            {
                //如果最后一个字符是 |
                fontPaths.Add(arg);
            }

            // An argument ending in < names a JSON file holding an array of path strings; for
            // example, list.json< reads list.json.
            if (arg.EndsWith("<"))
            {

                //引入一个文本文件

                string path = arg.Substring(0, arg.Length - 1);
                if (File.Exists(path))
                {
                    // The list file is deleted only after it has been read and parsed; bad JSON or
                    // a read error leaves it in place and adds nothing.
                    try
                    {
                        var list = JsonMapper.ToObject<List<string>>(File.ReadAllText(path));
                        fontPaths.AddRange(list);
                        File.Delete(path);
                    }
                    catch { }
                }
            }
            else
            {
                //可能是项目设置
                UpdateDatabaseSetting.MaySetConfig(arg);
            }
        }

        // Strips one trailing | from each collected path, so C:\a.ttf| becomes C:\a.ttf; paths
        // read from list files are kept as they are unless they also end in |.
        var names = new List<string>();
        foreach (var name in fontPaths)
        {

            if (name.EndsWith("|"))
            {
                string tname = name.Substring(0, name.Length - 1);
                names.Add(tname);
            }
            else
            {
                names.Add(name);
            }
        }

        // handleAsFolders can only have been set by a foldermod argument seen in the loop above.
        if (UpdateDatabaseSetting.handleAsFolders)
        {
            return DatabaseUpdateFolder.UpdateDatabase(names);
        }
        else
        {
            return HandleListFile(names);
        }
    }


    /// <summary>
    /// fontfiles 列表 是文件列表，将其中的文件处理，并生成
    /// udres.json
    /// </summary>
    /// <param name="fontfiles"></param>
    /// <returns></returns>
    internal static int HandleListFile(List<string> fontfiles)
    {
        // Init must run before the first SetLog, so that the progress handler is chosen from the
        // settings parsed so far.
        DatabaseUpdateLoger.Init();


        SystemWindowsFontCreateDetailsResult creater = new SystemWindowsFontCreateDetailsResult();
        creater.fails = new List<string>();
        creater.items = new List<SystemWindowsFontDetailsString>();

        int len = fontfiles.Count;
        float index = 0.0f;

        foreach (var item in fontfiles)
        {

            string log = $"处理中：{item}";

            // Progress is reported before an item is processed, so with 4 files the values are 0,
            // 0.25, 0.5 and 0.75, and 1.0 comes only after the loop; an empty list never reaches
            // this division.
            float p = index / len;
            DatabaseUpdateLoger.SetLog(log, p);
            index++;
            //每处理完一项，更新一次进度条


            try
            {
                // Each file gets its own collection and only its first family is used; a file that
                // cannot be loaded throws and lands in the catch below.
                using (PrivateFontCollection fonts = new PrivateFontCollection())
                {
                    fonts.AddFontFile(new FileInfo(item).FullName);
                    var fontFamily = fonts.Families[0];
                    var font = new Font(fontFamily, 14);


                    MemoryStream mem = new MemoryStream();
                    // The name is drawn on a fixed 1080 by 64 canvas at size 14, then cropped to
                    // the size MeasureString reports.
                    using (var img = new Bitmap(1080, 64))
                    {
                        SizeF size = SizeF.Empty;

                        using (var g = Graphics.FromImage(img))
                        {
                            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                            size = g.MeasureString(font.Name, font);
                            //绘制背景
                            g.Clear(System.Drawing.Color.Transparent);
                            //绘制文字
                            g.DrawString(
                                font.Name,
                                font, UpdateDatabaseSetting.pen, PointF.Empty);
                            g.Flush();
                        }

                        //与此同时，尝试切除多余部分
                        using (var dst = img.Clone(new RectangleF(PointF.Empty, size), img.PixelFormat))
                        {
                            dst.Save(mem, System.Drawing.Imaging.ImageFormat.Png);
                        }
                    }
                    var data = mem.ToArray();
                    //将图片保存到临时地址中，稍后进行添加
                    string fname = Path.GetTempFileName();
                    // fontThumb holds the temp file path, not the image bytes; the PNG is written
                    // to that path next.
                    var details = new SystemWindowsFontDetailsString()
                    {
                        FontFamilyName = fontFamily.Name,
                        fontHash = GetHashFromFile(item),
                        FontName = font.Name,
                        FontNameOriginal = font.OriginalFontName,
                        FontNameSystem = font.SystemFontName,
                        fontThumb = fname,
                        originPath = item
                    };
                    File.WriteAllBytes(fname, data);
                    // An item is added only after its preview file was written, so every listed
                    // item has a thumbnail file.
                    creater.items.Add(details);
                }

            }
            catch
            {
                // Any exception in the block, from loading, drawing, hashing or writing, records
                // the path in fails and lowers quit by one.
                creater.fails.Add(item);
                creater.quit--;
            }
        }
        DatabaseUpdateLoger.SetLog("完成", 1.0f);
        // udres.json is written relative to the current directory and is overwritten on each run.
        var res = JsonMapper.ToJson(creater);
        File.WriteAllText("udres.json", res);
        return creater.quit;
    }

    /// <summary>
    /// 测试一个字符能否绘制
    /// </summary>
    /// <param name="family"></param>
    /// <param name="characterToCheck"></param>
    private static void TestCharacterSupport(System.Windows.Media.FontFamily family, char characterToCheck)
    {
        // Checks every typeface of the family; at the first one whose glyph map contains the
        // character, it prints the family's en-us name and stops, and nothing is printed if none
        // has it.
        string name = string.Empty;
        int c = 0;
        ushort glyphIndex;

        var unicodeValue = Convert.ToUInt16(characterToCheck);

        foreach (var typeface in family.GetTypefaces())
        {
            GlyphTypeface glyph;
            typeface.TryGetGlyphTypeface(out glyph);

            if (glyph != null
            && glyph.CharacterToGlyphMap.TryGetValue(unicodeValue, out glyphIndex))
            {
                family.FamilyNames.TryGetValue(System.Windows.Markup.XmlLanguage.GetLanguage("en-us"), out name);
                Console.WriteLine(name + " Supports ");
                c++;
                break;

            }
        }
    }

    private static List<string> ListZHSupportFontFiles()
    {
        var fallbackFonts = new List<string>();



        // Collects the Source of each family in the Windows fonts folder that has a name in a
        // language whose tag contains zh; the break adds a family once, even if it has several
        // such names.
        foreach (var item in Fonts.GetFontFamilies(@"C:\Windows\Fonts\"))
        {
            foreach (var lg in item.FamilyNames.Keys)
            {
                if (lg.IetfLanguageTag.Contains("zh"))
                {
                    fallbackFonts.Add(item.Source);
                    break;
                }
            }
        }

        return fallbackFonts;
    }

    /// <summary>
    /// 获取哈希值
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    static string GetHashFromFile(string item)
    {
        // A missing file yields "0" and any read error yields "err", so callers get a string in
        // every case.
        if (!File.Exists(item))
        {
            return "0";
        }

        try
        {
            using (var md5 = MD5.Create())
            using (var file = File.OpenRead(item))
            {
                var sh = md5.ComputeHash(file);
                StringBuilder sb = new StringBuilder();
                // Each of the 16 MD5 bytes becomes two uppercase hex digits, e.g. 0x0A gives 0A,
                // for 32 characters in all.
                for (int i = 0; i < sh.Length; i++)
                {
                    sb.Append(sh[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }
        catch
        {
            return "err";
        }
    }
}
