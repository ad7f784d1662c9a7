using LitJson;
using Evravel;
using System;
using System.Collections.Generic;
using System.IO;


/// <summary>
/// 以文件夹模式运行
/// </summary>
public class DatabaseUpdateFolder
{

    /// <summary>
    /// Language details run first; if they fail, their error code is returned and thumbnails are
    /// not generated. With both options off this returns 0.
    /// </summary>
    internal static int UpdateDatabase(List<string> folders)
    {
        if (UpdateDatabaseSetting.GenMediaInfo)
        {
            int res = GenFontLangDetails(folders, out bool hasError);
            if (hasError) return res;
        }

        if (UpdateDatabaseSetting.GenThumbInfo)
        {
            return GenFilesThumbnailDetails(folders);
        }

        return 0;
    }

    /// <summary>
    /// Returns -258 if any folder cannot be enumerated, which aborts all folders; -259 for other
    /// failures; otherwise the result of HandleListFile.
    /// </summary>
    private static int GenFilesThumbnailDetails(List<string> folders)
    {
        try
        {


            List<string> fonts = new List<string>();

            //处理字体文件
            List<string> fontFormats = new List<string>()
                {
                    ".ttf",".ttc",".otf"
                };
            try
            {
                //遍历文件夹中所有文件
                foreach (var folder in folders)
                {
                    var files = new List<string>(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
                    //移除不符合字体格式的
                    files.RemoveAll((item) =>
                    {
                        // Lowercased so that .TTF and .OTF also match.
                        string ext = Path.GetExtension(item).ToLower();
                        return !fontFormats.Contains(ext);
                    });
                    fonts.AddRange(files);
                }
            }
            catch
            {
                return -258;
            }



            return DatabaseUpdate.HandleListFile(fonts);
        }
        catch
        {
            return -259;
        }
    }

    /// <summary>
    /// 生成列表
    /// </summary>
    /// <param name="folders"></param>
    /// <param name="hasError"></param>
    /// <returns>是否存在错误，，</returns>
    private static int GenFontLangDetails(List<string> folders, out bool hasError)
    {
        hasError = false;

        var mediaInfos = new List<FontFamilyMediaInfo>();

        try
        {
            foreach (var folder in folders)
            {
                var infos = FontFamilyHelper.ListFontFamilyMediaInfos(folder);
                mediaInfos.AddRange(infos);
            }
            string json = JsonMapper.ToJson(mediaInfos);
            try
            {
                // Relative to the working directory; the Managed folder is created if it is
                // missing.
                string fpath = "Managed/FontFamilyMediaInfo.json";
                var finfo = new FileInfo(fpath);
                if (!finfo.Directory.Exists)
                {
                    finfo.Directory.Create();
                }
                File.WriteAllText(fpath, json);
            }
            catch { hasError = true; return -257; }
        }
        catch
        {
            hasError = true;
            return -256;
        }
        return 0;
    }


}
