/*
 * Turns a list of "fontPath|savePath" entries into PNG images of each font's name, and can show a
 * progress window on its own STA thread while it works. Handle first applies "key=value" configs
 * (save folder and the dialog toggle) to static fields, then walks the entries. For each entry,
 * the font file is loaded into a private font collection, the font's name is drawn in white at 14
 * points on a 1080x64 bitmap and cropped to the measured text, and the image is saved, into the
 * configured folder if one was set. Errors while loading, rendering or saving are caught per file,
 * so the loop goes on to the next entry. The settings live in static fields, so they carry over
 * into later Handle calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Threading;

namespace FontFilePreviewImageGenerator
{
    internal static class MutipleFontFileHandle
    {
        #region HelperClasses
        /// <summary>
        /// Wraps a raw window handle so WinForms can use it as the owner of a dialog.
        /// </summary>
        private class win32Window : System.Windows.Forms.IWin32Window
        {
            public IntPtr Handle
            {
                get;
                set;
            }

            public win32Window(IntPtr ptr)
            {
                Handle = ptr;
            }
		}
		#endregion

        #region Fields

        /// <summary>
        /// Both this key and the "sdir" key below set the same save folder.
        /// </summary>
        private const string n_SaveLocation = "savelocation";

        private const string n_SaveDir = "sdir";

        /// <summary>
        /// bool var. if true a progress displayer will showup to display process log + progressbar.
        /// </summary>
        private const string s_ShowProgress = "dialog";

        /// <summary>
        /// When non-empty, this replaces the directory part of every save path, and only the file
        /// name is kept.
        /// </summary>
        private static string saveFolder = string.Empty;

        /// <summary>
        /// Assigned on the progress thread in ThreadEnter and read on the calling thread, so it can
        /// still be null right after StartProgressBar returns.
        /// </summary>
        private static ProcessDisplayer processer = null;

        private static bool showProgressBar = true;

        /// <summary>
        /// When true, the dialog is shown without an owner; otherwise win32Handle is wrapped and
        /// used as its owner.
        /// </summary>
        private static bool overWin32Window = false;

        private static IntPtr win32Handle = IntPtr.Zero;
        #endregion

        /// <summary>
        /// The order matters: the configs must be applied first because saveFolder and
        /// showProgressBar are read during the file loop.
        /// </summary>
        public static void Handle(List<string> lst, List<string> cfg = null, List<string> parms = null)
        {
            makeConfig(cfg);
            handleParms(parms);
            handleFileLists(lst);
        }

        internal static void Handle(string[] files, string[] configs, string[] parms)
        {
            // Null config or parameter arrays become null lists, which makeConfig treats as having
            // no configuration.
            Handle(new List<string>(files), configs == null ? null : new List<string>(configs), parms == null ? null : new List<string>(parms));
        }

        private static void handleFileLists(List<string> lst)
        {
            var pairs = new Dictionary<string, string>();

            // The window is started before parsing so it is likely up before the first SetLog; the
            // null-conditional calls cover the case where it is not.
            if (showProgressBar)
                StartProgressBar();

            // Only entries containing '|' are treated as files; configs and other arguments in the
            // same list are ignored here.
            var qry = from n in lst
                      where n.Contains("|")
                      select n;

            foreach (var n in qry)
            {
                var sp = n.Split('|');

                // An entry with more than one '|', such as "a|b|c", splits into three parts and is
                // skipped.
                if (sp.Length != 2)
                    continue;

                // Duplicate font paths collapse into one entry and the last save path wins:
                // "f.ttf|a.png" then "f.ttf|b.png" renders once, to b.png.
                if (!pairs.ContainsKey(sp[0]))
                    pairs.Add(sp[0], string.Empty);

                pairs[sp[0]] = sp[1];
            }

            int index = 0;
            foreach (var n in pairs)
            {
                // This is the fraction done before the current file: with 4 pairs it reports 0,
                // 0.25, 0.5 and 0.75, then 1.0 after the loop.
                float progressValue = index * 1.0f / pairs.Count;

                if (showProgressBar)
                    processer?.SetLog(n.Key, progressValue);

                HandleFile(n.Key, n.Value);
                index++;
            }

            if (showProgressBar)
            {
                processer?.SetLog("finished", 1.0f);
                // Once finished, double-clicking the window ends the whole process at once.
                if (processer != null)
                    processer.MouseDoubleClick += Processer_MouseDoubleClick;
            }
        }

        private static void Processer_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        private static void HandleFile(string fontPath, string saveLocation)
        {
            Font font;
            Image img;

            // Each step runs only if the previous one succeeded, and the outcome is not reported
            // back to the caller.
            if (tryGetFontFromFile(fontPath, out font))
                if (tryGetFontPreviewFromFont(font, out img))
                    trySaveImageToLocation(img, saveLocation);
        }

        private static bool trySaveImageToLocation(Image img, string saveLocation)
        {
            try
            {
                // Example: saveFolder "out" with saveLocation "x/y/a.png" gives "out/a.png".
                if (!string.IsNullOrEmpty(saveFolder))
                {
                    // We just need the filename, folder was specified in configs ('sdir=' or 'savelocation=')
                    saveLocation = Path.Combine(saveFolder, Path.GetFileName(saveLocation));
                }

                var fileinfo = new FileInfo(saveLocation);
                // A missing directory is created; any exception here, such as from a bad path or
                // denied access, makes the method return false.
                if (!fileinfo.Directory.Exists)
                    fileinfo.Directory.Create();

                img.Save(saveLocation, ImageFormat.Png);
                return true;
            }
            catch { }

            return false;
        }

        private static bool tryGetFontPreviewFromFont(Font font, out Image img)
        {
            img = null;

            // The crop below must fit inside this 1080x64 canvas; a larger measured size makes
            // Clone throw, which is caught and gives false.
            Bitmap bmp = new Bitmap(1080, 64);
            SizeF stringSize = Size.Empty;

            try
            {
                using var g = Graphics.FromImage(bmp);
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                // With a width limit of 1080, long names wrap onto more lines instead of growing
                // wider.
                stringSize = g.MeasureString(font.Name, font, 1080);
                g.Clear(Color.Transparent);
                g.DrawString(font.Name, font, Brushes.White, Point.Empty);
                g.Flush();

                // Cropping to the measured size keeps the image only as large as the text.
                img = bmp.Clone(new RectangleF(PointF.Empty, stringSize), bmp.PixelFormat);

                return true;
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Only the first family in the file is used, at 14 points; a file that yields no family
        /// makes Families[0] throw and returns false.
        /// </summary>
        private static bool tryGetFontFromFile(string fontPath, out Font font)
        {
            font = null;

            if (!File.Exists(fontPath))
                return false;

            try
            {
                var col = new PrivateFontCollection();

                col.AddFontFile(fontPath);
                var family = col.Families[0];
                font = new Font(family, 14);
            }
            catch { return false; }

            return true;
        }

        #region ProcessDialog
        private static void StartProgressBar()
        {
            // WinForms dialogs need an STA thread; as a background thread, it does not keep the
            // process alive after the main thread ends.
            var thrd = new Thread(ThreadEnter) { IsBackground = true };
            thrd.SetApartmentState(ApartmentState.STA);
            thrd.Start();

            // The short pause gives the thread time to assign processer, but this is not
            // guaranteed, which is why callers check it for null.
            Thread.Sleep(50);
        }

        private static void ThreadEnter()
        {
            // ShowDialog blocks this thread and runs the window's message loop until the window
            // closes.
            processer = new ProcessDisplayer();

            if (overWin32Window)
            {
				processer.ShowDialog();
				return;
			}

            win32Window owner = new win32Window(win32Handle);
            processer.ShowDialog(owner);
        }
        #endregion

        #region ParameterHandle

        private static void handleParms(List<string> parms)
        {
            // Nothing to handle here for the moment.
        }

        private static void makeConfig(List<string> cfg)
        {
            if (cfg == null || cfg.Count == 0)
                return;

            var pairs = new Dictionary<string, string>();

            foreach (var n in cfg)
            {
                if (string.IsNullOrEmpty(n))
                    continue;

                if (!n.Contains("="))
                    continue;

                // In "a=b=c", the split gives three parts and only "b" is kept as the value; with
                // a duplicate key, the last value wins.
                var sp = n.Split('=');
                if (!pairs.ContainsKey(sp[0]))
                    pairs.Add(sp[0], string.Empty);

                pairs[sp[0]] = sp[1];
            }

            foreach (var n in pairs)
            {
                switch (n.Key)
                {
                    case n_SaveLocation:
                    case n_SaveDir:
                        saveFolder = n.Value;
                        // A quoted value such as "\"C:\out\"" has its first and last characters
                        // removed, which gives C:\out.
                        if (saveFolder.StartsWith("\"") || saveFolder.EndsWith("\""))
                            saveFolder = saveFolder.Substring(1, saveFolder.Length - 2);
                        break;
                    case s_ShowProgress:
                        SetDialogOption(n.Value);
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Accepts "true"/"false" or an integer: "1" turns the dialog on, while "0" or "-1" turn it
        /// off; any other text leaves the setting unchanged.
        /// </summary>
        private static void SetDialogOption(string value)
        {
            if (string.IsNullOrEmpty(value))
				return;

			if (bool.TryParse(value, out var boolValue))
            {
                showProgressBar = boolValue;
                return;
            }

            if (int.TryParse(value, out var intValue))
                showProgressBar = intValue > 0;
        }
    }
}
