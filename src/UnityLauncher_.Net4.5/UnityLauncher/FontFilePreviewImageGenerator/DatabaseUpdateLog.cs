/*
 * Init picks, once per run, where progress messages go: a dialog shown on its own background STA
 * thread, the console, or nowhere, with the dialog taking precedence. SetLog forwards each message
 * and fraction there and swallows any error.
 */
using System;

/// <summary>
/// 处理数据库更新日志
/// </summary>
public class DatabaseUpdateLoger
{
    static Action<string, float> handler;

    public static void Init()
    {
        if (UpdateDatabaseSetting.showProgress)
        {
            var showProgress = new FontFilePreviewImageGenerator.ProcessDisplayer();
            handler = showProgress.SetLog;

            var t = new System.Threading.Thread(() =>
            {
                showProgress.ShowDialog();
            })
            { IsBackground = true };
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
        }
        else if (UpdateDatabaseSetting.ConsoleOutput)
        {
            handler = (l, p) =>
            {
                // p is truncated to a whole percent, so 0.256 prints as 25%.
                Console.WriteLine($"{(int)(p * 100)}% {l}");
            };
        }
        else
        {
            handler = (a, b) =>
            {

            };
        }

    }

    internal static void SetLog(string log, float p)
    {
        try
        {
            handler?.Invoke(log, p);
        }
        catch
        {

        }
    }
}
