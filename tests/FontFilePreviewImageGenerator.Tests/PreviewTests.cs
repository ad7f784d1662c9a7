/*
 * End-to-end tests of the preview command. Each test starts the program through ExeRunner with
 * "font|output" pairs or a JSON batch file, then checks the exit codes and that the written files
 * begin with the PNG signature.
 */
using System.IO;
using Xunit;

namespace FontFilePreviewImageGenerator.Tests
{
    public class PreviewTests
    {
        private static void AssertPng(string path)
        {
            var bytes = File.ReadAllBytes(path);
            // Only the first four bytes are compared. A file shorter than four bytes fails with an
            // index exception rather than an assertion.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });
        }

        [Fact]
        public void SingleFileWritesPreview()
        {
            var runner = new ExeRunner();
            Assert.Equal(0, runner.Run(ExeRunner.Sans + "|out/a.png"));
            AssertPng(runner.PathOf("out/a.png"));
        }

        [Fact]
        public void ArgumentErrorsGiveTheirExitCodes()
        {
            var runner = new ExeRunner();
            File.WriteAllText(runner.PathOf("notes.txt"), "not a font");
            // 退出码在这里只保留一个字节：-1 为 255
            Assert.Equal(255, runner.Run());
            // The codes follow the same wrap: 254 is -2, 253 is -3, 252 is -4, 239 is -17 and 223
            // is -33. The cases are a font without an output, three parts, a missing font, a
            // non-font file and a missing JSON file.
            Assert.Equal(254, runner.Run("font.ttf"));
            Assert.Equal(253, runner.Run("a|b|c"));
            Assert.Equal(252, runner.Run("missing.ttf|x.png"));
            Assert.Equal(239, runner.Run("notes.txt|x.png"));
            Assert.Equal(223, runner.Run("missing.json"));
            // None of these failing runs may leave an output file behind.
            Assert.False(File.Exists(runner.PathOf("x.png")));
        }

        [Fact]
        public void JsonBatchSavesIntoQuotedFolderAndSkipsMissingFonts()
        {
            var runner = new ExeRunner();
            // The quoted savelocation config sends every image into "out dir" by file name only,
            // so the a and b folders from the entries are never made. The missing font is skipped
            // and the run still exits 0.
            File.WriteAllText(runner.PathOf("batch.json"),
                "{\"Files\":[\"" + ExeRunner.Sans + "|a/a.png\",\"" + ExeRunner.Mono + "|b/b.png\",\"missing.ttf|c.png\"]," +
                "\"Configs\":[\"savelocation=\\\"out dir\\\"\",\"dialog=0\"],\"Parms\":[]}");
            Assert.Equal(0, runner.Run("batch.json"));
            AssertPng(runner.PathOf("out dir/a.png"));
            AssertPng(runner.PathOf("out dir/b.png"));
            Assert.False(File.Exists(runner.PathOf("out dir/c.png")));
            Assert.False(Directory.Exists(runner.PathOf("a")));
        }

        [Fact]
        public void ArgumentBatchWithDialogSavesToOwnPaths()
        {
            var runner = new ExeRunner();
            // No dialog=0 is passed here, and each pair still saves to its own relative path.
            Assert.Equal(0, runner.Run(ExeRunner.Sans + "|a/a.png", ExeRunner.Serif + "|b/b.png"));
            AssertPng(runner.PathOf("a/a.png"));
            AssertPng(runner.PathOf("b/b.png"));
        }
    }
}
