/*
 * Drives the installer window. On construction it asks PowerShell for its version, then shows
 * either an upgrade panel or the installation panel. If the version is too low, a timer repeats
 * the check every ten seconds until version 4 or later is found. Install passes the module
 * directory to a NatureModuleInstaller and streams its progress and errors into the bound log
 * list. Afterwards it locks the form and opens the examples if the installer prepared them.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Diagnostics;
using System.IO;
using System.Collections.ObjectModel;
using NaturePS.Installer.Properties;

namespace Nature.PSSetup
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Lowest PowerShell major version that unlocks installation; it is compared against the
        /// single character EnsurePSVersion parses.
        /// </summary>
        const int RequiredVersion = 4;

        /// <summary>
        /// Read once here, because each read of NatureModuleInstaller.PSModuleDir starts a new
        /// powershell process.
        /// </summary>
        readonly string PSModuleDir;

        System.Timers.Timer m_checkPSVersionTimer = new System.Timers.Timer();
        /// <summary>
        /// Stays true unless the installer's Error callback fires during Install; it decides
        /// whether the success text replaces the prompt.
        /// </summary>
        bool m_status = true;

        /// <summary>
        /// Bound to lbLog as ItemsSource, so each added message appears in the list with no further
        /// code.
        /// </summary>
        ObservableCollection<string> m_log = new ObservableCollection<string>();

        public MainWindow()
        {
            InitializeComponent();
            PSModuleDir = NatureModuleInstaller.PSModuleDir;
            PSModuleDirectoryText.Text = string.Format("This setup program will install the Nature PS module into\r\n{0}\r\nPress Install to continue", PSModuleDir);
            lbLog.ItemsSource = m_log;
            if (!EnsurePSVersion())
            {
                // Elapsed runs on a thread-pool thread, which is why EnsurePSVersion posts its UI
                // changes through the Dispatcher; its success branch is what disables this timer.
                m_checkPSVersionTimer.Elapsed += (sender, args) => EnsurePSVersion();
                m_checkPSVersionTimer.Start();
                m_checkPSVersionTimer.Interval = TimeSpan.FromSeconds(10).TotalMilliseconds;
            }
        }
        
        private void InstallButton_Click(object sender, RoutedEventArgs e)
        {
            NatureModuleInstaller installer = new NatureModuleInstaller(PSModuleDir);
            installer.Progress += (message) => m_log.Add(message);
            installer.Error += (ex) => { m_status = false; m_log.Add(string.Format("Error: {0}", ex.Message)); };
            installer.DoUpdateProfile = UpdateProfileCheckBox.IsChecked == true;
            // Install runs synchronously and the Error handler runs inside it, so m_status is
            // final when it is tested below.
            installer.Install();
            InstallButton.IsEnabled = false;
            CancelButton.Content = "Exit";
            UpdateProfileCheckBox.IsEnabled = false;
            if (m_status == true)
            {
                PSModuleDirectoryText.Text = string.Format("Nature PS module has been installed into {0}\r\n successfully", System.IO.Path.Combine(PSModuleDir, "Nature"));
            }
            // ExamplesStartInfo is set only when the copy step finished, so an install that stops
            // earlier launches nothing.
            if (installer.ExamplesStartInfo != null)
            {
                Process.Start(installer.ExamplesStartInfo);
            }
        }

        private bool EnsurePSVersion()
        {
            using (Process process = Process.Start(new ProcessStartInfo()
            {
                CreateNoWindow = true,
                FileName = "powershell",
                Arguments = "$PSVersionTable",
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                UseShellExecute = false                
            }))
            {
                var output = process.StandardOutput.ReadToEnd();
                // Captures only the first non-space character after PSVersion: a line such as
                // "PSVersion 5.1" yields "5", and 5 >= 4 selects the installation panel.
                var match = Regex.Match(output, @"(?mix)PSVersion\s*(?<version>\S)");
                var version = int.Parse(match.Groups["version"].Value);
                if (version >= RequiredVersion)
                {
                    // UI changes are posted rather than applied directly because this method also
                    // runs on the timer's thread.
                    this.Dispatcher.BeginInvoke( (Action) delegate
                    {
                        UpgradePSVersionPanel.Visibility = System.Windows.Visibility.Collapsed;
                        InstallationPanel.Visibility = System.Windows.Visibility.Visible;
                        UpdateProfileCheckBox.Visibility = System.Windows.Visibility.Visible;
                        m_checkPSVersionTimer.Enabled = false;
                        InstallButton.IsEnabled = true;
                    });              
                    return true;
                }
                this.Dispatcher.BeginInvoke( (Action) delegate
                {
                    UpgradePSVersionPanel.Visibility = System.Windows.Visibility.Visible;
                    UpdateProfileCheckBox.Visibility = System.Windows.Visibility.Collapsed;
                    InstallationPanel.Visibility = System.Windows.Visibility.Collapsed;
                });
                return false;
            }
        }
        
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Also serves as Exit, since Install relabels the Cancel button.
            Application.Current.Shutdown();
        }
    }
}
