// Stand-in for MahApps.Metro (not served by the NuGet registry here): only the controls that
// MainWindow and OulookRunning use, as thin subclasses of the WPF controls, without Metro styles.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Base window of MainWindow and OulookRunning.
    /// </summary>
    public class MetroWindow : Window
    {
    }

    /// <summary>
    /// Tab control of the wizard steps and the preview.
    /// </summary>
    public class MetroTabControl : TabControl
    {
    }

    /// <summary>
    /// Progress bar shown while the background worker runs.
    /// </summary>
    public class MetroProgressBar : ProgressBar
    {
    }

    /// <summary>
    /// Busy indicator: while active it runs as an indeterminate progress bar.
    /// </summary>
    public class ProgressRing : ProgressBar
    {
        /// <summary>
        /// Unlike MahApps' ring control, IsActive here only toggles an indeterminate bar.
        /// </summary>
        public bool IsActive
        {
            get { return IsIndeterminate; }
            set { IsIndeterminate = value; }
        }
    }
}
