/*
 * A small fixed-size dialog that shows one line of log text above a progress bar. Callers create
 * and show it, then feed it text and a 0..1 fraction through SetLog from any thread.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FontFilePreviewImageGenerator
{
    /// <summary>
    /// 进度对话框：显示当前日志和进度条
    /// </summary>
    internal class ProcessDisplayer : Form
    {
        private readonly Label logLabel = new Label { Dock = DockStyle.Top, Height = 40, AutoEllipsis = true };

        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Bottom, Maximum = 100 };

        public ProcessDisplayer()
        {
            Text = "FontFilePreviewImageGenerator";
            ClientSize = new Size(480, 72);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(logLabel);
            Controls.Add(progressBar);
        }

        /// <summary>
        /// 设置日志和进度（0..1），可从其他线程调用
        /// </summary>
        public void SetLog(string log, float progress)
        {
            if (InvokeRequired)
            {
                // Invoke blocks until the UI thread runs this same call again, where
                // InvokeRequired is false and the controls are set directly.
                Invoke((MethodInvoker)(() => SetLog(log, progress)));
                return;
            }

            logLabel.Text = log;
            // The fraction is scaled and truncated, so 0.456 gives 45. It must stay within 0..1,
            // because ProgressBar rejects values outside 0..100.
            progressBar.Value = (int)(progress * 100);
        }
    }
}
