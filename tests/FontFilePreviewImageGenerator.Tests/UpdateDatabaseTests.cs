/*
 * Tests the updatedb command, which takes fonts as "path|" arguments, as a JSON list file marked
 * by a trailing '<', or as a folder in foldermod mode, and writes its result to udres.json in the
 * work folder. The last test calls FontFamilyHelper.GetTags directly instead of starting the
 * program.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Evravel;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FontFilePreviewImageGenerator.Tests
{
    public class UpdateDatabaseTests
    {
        private static JObject ReadResult(ExeRunner runner) => JObject.Parse(File.ReadAllText(runner.PathOf("udres.json")));

        [Fact]
        public void ListModeWritesItemsAndFails()
        {
            var runner = new ExeRunner();
            File.WriteAllText(runner.PathOf("notes.txt"), "not a font");
            File.WriteAllText(runner.PathOf("list.json"), "[\"" + ExeRunner.Serif + "\",\"notes.txt\"]");

            // notes.txt in the list is not a font, so the run exits 255 (-1 wrapped to a byte). It
            // still writes items for the three real fonts: the two arguments first, then the list
            // entry.
            Assert.Equal(255, runner.Run("updatedb", ExeRunner.Sans + "|", ExeRunner.Mono + "|", "list.json<", "pen=black", "console=1", "dialog=0"));

            var result = ReadResult(runner);
            Assert.Equal(-1, (int)result["quit"]);
            Assert.Equal(new[] { "notes.txt" }, result["fails"].Select(f => (string)f));
            var items = result["items"];
            Assert.Equal(new[] { "DejaVu Sans", "DejaVu Sans Mono", "DejaVu Serif" }, items.Select(i => (string)i["FontFamilyName"]));
            using (var md5 = MD5.Create())
                Assert.Equal(BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(ExeRunner.Sans))).Replace("-", ""), (string)items[0]["fontHash"]);
            Assert.True(File.Exists((string)items[0]["fontThumb"]));
            // The run deletes the list file after reading it.
            Assert.False(File.Exists(runner.PathOf("list.json")));
            // With console=1 the progress lines go to standard output, starting at 0% with the
            // first font and reaching 100% at the end.
            Assert.StartsWith("0% 处理中：" + ExeRunner.Sans, runner.Output);
            Assert.Contains("100% 完成", runner.Output);
        }

        [Fact]
        public void FolderModeTakesOnlyFontFiles()
        {
            var runner = new ExeRunner();
            Directory.CreateDirectory(runner.PathOf("fonts/sub"));
            File.Copy(ExeRunner.Sans, runner.PathOf("fonts/a.ttf"));
            File.Copy(ExeRunner.Serif, runner.PathOf("fonts/sub/b.TTF"));
            File.WriteAllText(runner.PathOf("fonts/readme.txt"), "not a font");

            // Both .ttf files are taken, including b.TTF with its upper-case extension in a
            // subfolder. readme.txt is neither taken nor reported under fails.
            Assert.Equal(0, runner.Run("updatedb", "foldermod", "thumb=1", "fonts|", "dialog=0"));

            var result = ReadResult(runner);
            Assert.Empty(result["fails"]);
            Assert.Equal(new[] { "a.ttf", "b.TTF" }, result["items"].Select(i => Path.GetFileName((string)i["originPath"])).OrderBy(n => n));
        }

        [Fact]
        public void ListModeWithDialogWritesResult()
        {
            var runner = new ExeRunner();
            Assert.Equal(0, runner.Run("updatedb", ExeRunner.Sans + "|", ExeRunner.Mono + "|"));
            Assert.Equal(2, ReadResult(runner)["items"].Count());
        }

        [Fact]
        public void GetTagsParsesKnownLanguageTags()
        {
            // The unknown tag xx-yy is dropped, and an empty string gives no tags.
            Assert.Equal(new[] { XmlLanguageTag.zh_cn, XmlLanguageTag.en_us }, FontFamilyHelper.GetTags("zh-CN|en-US|xx-yy"));
            Assert.Empty(FontFamilyHelper.GetTags(""));
            Assert.Equal("zh-cn", XmlLanguageTag.zh_cn.ToLanguageTagString());
        }
    }
}
