/*
 * Modal dialog that MainWindow shows while a process named Outlook is running. Its close button
 * stores the restart checkbox choice in MainWindow.bRestartOulook, locks the controls and starts a
 * worker that asks every such process to close its main window, repeating every 100 ms until none
 * remain. When the worker completes, the dialog closes and MainWindow's constructor continues. The
 * abort button ends the whole process with exit code 0.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Threading;

namespace Signature_Wizard
{
    /// <summary>
    /// Interaktionslogik für OulookRunning.xaml
    /// </summary>
    public partial class OulookRunning : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// The window that opened this dialog: its sLang picks the language, so it must already be
        /// set, as MainWindow's constructor does before showing the dialog, and its bRestartOulook
        /// receives the checkbox choice.
        /// </summary>
        private MainWindow _previousWindow;
        private BackgroundWorker backgroundWorker = new BackgroundWorker();

        public OulookRunning(MainWindow wPreviousWindow)
        {
            _previousWindow = wPreviousWindow;
            this.backgroundWorker.DoWork += new DoWorkEventHandler(this.BackgroundWorker_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);

            InitializeComponent();
            //set language dictionary
            Shared.SetLanguageDictionary(_previousWindow.sLang, this);
        }

        private void Button_Close_Outlook_Click(object sender, RoutedEventArgs e)
        {
            // Only a checked box sets the flag; leaving the box unchecked never clears a value
            // that is already true.
            if (Checkbox_RestartOulook.IsChecked == true)
            {
                _previousWindow.bRestartOulook = true;
            }

            WaiterRing.IsActive = true;
            Button_Close_Outlook.IsEnabled = false;
            Checkbox_RestartOulook.IsEnabled = false;
            Button_Close_Outlook.Content = FindResource("WaitingForOutlook").ToString();

            this.backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Button abort.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Abort_Click(object sender, RoutedEventArgs e)
        {
            // Ends the process at once rather than closing the dialog, so the wizard window is
            // never shown.
            System.Environment.Exit(0);
        }

        /// <summary>
        /// In background called. Will close outlook for signature edit.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // CloseMainWindow only sends a close request, so the process list is polled again
            // every 100 ms, and the loop keeps going as long as any such process remains.
            while (Process.GetProcessesByName("Outlook").Length != 0)
            {
                foreach (Process myProc in Process.GetProcessesByName("Outlook"))
                {
                    myProc.CloseMainWindow();
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Background worker finished its job. Close window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Close();
        }


    }
}
