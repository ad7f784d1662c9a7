/*
 * Runs the built program as a separate mono process inside a fresh temporary folder for each
 * instance, so every test gets its own relative paths. A test creates a runner, writes input files
 * through PathOf, calls Run, then checks the exit code, the captured standard output in Output and
 * the files under WorkDir.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace FontFilePreviewImageGenerator.Tests
{
    /// <summary>
    /// 在新的临时工作目录中，用 mono 启动生成的 exe，如同用户一样
    /// </summary>
    internal class ExeRunner
    {
        // fonts-dejavu-core 安装的字体
        public const string Sans = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";
        public const string Mono = "/usr/share/fonts/truetype/dejavu/DejaVuSansMono.ttf";
        public const string Serif = "/usr/share/fonts/truetype/dejavu/DejaVuSerif.ttf";

        public readonly string WorkDir = Path.Combine(Path.GetTempPath(), "ffpig-" + Guid.NewGuid().ToString("N"));

        public string Output;

        public ExeRunner()
        {
            Directory.CreateDirectory(WorkDir);
        }

        public string PathOf(string name) => Path.Combine(WorkDir, name);

        public int Run(params string[] args)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FontFilePreviewImageGenerator.exe");
            // Each argument, the exe path included, is wrapped in double quotes with inner quotes
            // backslash-escaped, so paths with spaces or '|' stay one argument; a"b becomes
            // "a\"b".
            var info = new ProcessStartInfo("mono", string.Join(" ", new[] { exe }.Concat(args).Select(a => "\"" + a.Replace("\"", "\\\"") + "\"")))
            {
                WorkingDirectory = WorkDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            // libgdiplus 读取未初始化的内存（主机的缺陷），MALLOC_PERTURB_ 使每次运行结果相同
            info.EnvironmentVariables["MALLOC_PERTURB_"] = "255";

            using (var process = Process.Start(info))
            {
                // Standard output is read to the end before WaitForExit, so a full pipe cannot
                // leave the child blocked while this side waits.
                Output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
