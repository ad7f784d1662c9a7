/*
 * Command-line entry point that reports results as exit codes. A single argument is either a
 * ".json" file listing files, configs and parameters, or one "font|png" pair rendered directly by
 * HandleFontFile. Two or more arguments go to the database updater when the first is "updatedb",
 * and to MutipleFontFileHandle otherwise. The single-font path returns a different negative code
 * for each stage that can fail. The CreatePreview overloads draw the family name in black and crop
 * it to the measured size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using LitJson;

namespace FontFilePreviewImageGenerator
{
    internal static class Program
    {
        /// <summary>
        /// The field names must match the JSON keys "Files", "Configs" and "Parms" for JsonMapper
        /// to fill them.
        /// </summary>
        [Serializable]
        private struct baseJson
        {
            public string[] Files;
            public string[] Configs;
            public string[] Parms;
        }

        [STAThread]
        private static int Main(string[] args)
        {
            // Exit codes from Main: -1 when there are no arguments, -2 for a single argument with
            // no '|' that is not ".json", and -3 for a '|' argument that does not split into
            // exactly two parts.
            if (args == null || args.Length == 0)
                return -1;

            if (args.Length == 1)
            {
                var str = args[0];
                if (str.EndsWith(".json"))
                    return HandleJsonConfigs(str);
                if (str.Contains('|'))
                {
                    var param = str.Split('|');
                    if (param.Length == 2)
                        return HandleFontFile(param[0], param[1], 14);
                    return -3;
                }

                return -2;
            }

            // "updatedb" is recognised only with at least one more argument; on its own, it is a
            // single argument without '|' and returns -2.
            if (args[0] == "updatedb")
                return DatabaseUpdate.UpdateDatabase(args);

            return HandleMultipleArgs(args);
        }

        private static int HandleMultipleArgs(string[] args)
        {
            var lst = new List<string>(args);
            var cfgs = new List<string>();
            var parms = new List<string>();
            var files = new List<string>();

            // The '=' check comes first, so "a=b|c" counts as a config rather than a file.
            foreach (var n in lst)
            {
                if (string.IsNullOrEmpty(n))
                    continue;

                if (n.Contains("="))
                {
                    cfgs.Add(n);
                }
                else if (n.Contains("|"))
                    files.Add(n);
                else
                    parms.Add(n);
            }

            // This returns 0 regardless of the outcome, because failures for individual files
            // inside Handle are not reported.
            MutipleFontFileHandle.Handle(lst, cfgs, parms);
            return 0;
        }

        /// <summary>
        /// Exit codes: -4 for a missing font file, -20 when the font fails to load, -17 when there
        /// is no family, -18 when the directory or delete step fails, -19 when rendering or saving
        /// fails, and 0 on success.
        /// </summary>
        private static int HandleFontFile(string fontName, string saveLocations, int fntSize = 14)
        {
            if (!File.Exists(fontName))
                return -4;

            var privateFontCollection = new PrivateFontCollection();

            try
            {
                privateFontCollection.AddFontFile(fontName);
            }
            catch
            {
                return -20;
            }

            var family = privateFontCollection.Families.FirstOrDefault();
            if (family == null)
                return -17;

            var fileinfo = new FileInfo(saveLocations);

            try
            {
                if (!fileinfo.Directory.Exists)
                    fileinfo.Directory.Create();

                // An existing file is deleted first so that the new PNG replaces it.
                if (File.Exists(fileinfo.FullName))
                    fileinfo.Delete();
            }
            catch
            {
                return -18;
            }

            try
            {
                // CreatePreview returns null on failure, so Save then throws and the result is
                // -19.
                var png = CreatePreview(new Font(family, fntSize), family.Name);
                png.Save(fileinfo.FullName, ImageFormat.Png);

                return 0;
            }
            catch
            {
                return -19;
            }
        }

        private static int HandleJsonConfigs(string fname)
        {
            if (!File.Exists(fname))
                return -33;

            var configs = JsonMapper.ToObject<baseJson>(File.ReadAllText(fname));

            MutipleFontFileHandle.Handle(configs.Files, configs.Configs, configs.Parms);
            return 0;
        }

        /// <summary>
        /// The int.MaxValue width keeps the text on one line, but the crop must still fit the
        /// 1080x64 canvas or Clone throws and null is returned; the clone is taken before bmp is
        /// disposed.
        /// </summary>
        private static Image CreatePreview(Font font, string text)
        {
            try
            {
                using (var bmp = new Bitmap(1080, 64))
                {
					SizeF stringSize;
					using (Graphics g = Graphics.FromImage(bmp))
					{
						g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

						stringSize = g.MeasureString(text, font, int.MaxValue);

						g.Clear(Color.Transparent);

						g.DrawString(text, font, Brushes.Black, Point.Empty);
						g.Flush();
					}

					return bmp.Clone(new RectangleF(PointF.Empty, stringSize), bmp.PixelFormat);
                }
            }
            catch { return null; }
        }

        /// <summary>
        /// Uses a wider 2450-pixel canvas and saves to imgs/&lt;family name&gt;.png, relative to
        /// the working directory.
        /// </summary>
        private static void CreatePreview(FontFamily family)
        {
            Font font = new Font(family, 14);
            using (var bmp = new Bitmap(2450, 64))
            {
				SizeF stringSize;
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

					stringSize = g.MeasureString(family.Name, font, int.MaxValue);

					g.Clear(Color.Transparent);

					g.DrawString(family.Name, font, Brushes.Black, Point.Empty);
					g.Flush();
				}

				var fileinfo = new FileInfo($"imgs/{family.Name}.png");
				if (!fileinfo.Directory.Exists)
					fileinfo.Directory.Create();

				using (var cloneBMP = bmp.Clone(new RectangleF(PointF.Empty, stringSize), bmp.PixelFormat))
					cloneBMP.Save(fileinfo.FullName, ImageFormat.Png);
            }
        }
    }
}
