using Prism.Logging;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows;

namespace LEDTrayApp
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private ILoggerFacade _logger = new Models.TrayLogger();

        static string _programName = Infrastructure.Models.Constants.TRAY_APP_NAME;
        static String _executableName = Infrastructure.Models.Constants.MAIN_APP_EXE; 

        private System.Windows.Forms.NotifyIcon _notifyIcon;

        private Semaphore _singleInstance;

        private Models.SettingsClient _settingsClient;

        Process _uiProcess;

        string _folderName;

        protected override void OnStartup(StartupEventArgs e)
        {
            // The named semaphore starts at zero with a maximum of one, so its existence alone
            // marks a running copy; result is false when another process in this session already
            // created it.
            _singleInstance = new Semaphore(0, 1, "Local\\" + _programName, out bool result);
            if (result == false)
            {
                // A second copy exits before creating the tray icon or the settings connection, so
                // nothing needs undoing here.
                Current.Shutdown();
                return;
            }
            _settingsClient = new Models.SettingsClient(_logger);

            _notifyIcon = new System.Windows.Forms.NotifyIcon();

            _notifyIcon.DoubleClick +=
                (s, args) => LaunchLEDManagerEXE();

            // set icon
            _notifyIcon.Icon = LEDTrayApp.Properties.Resources.skull_rgb_69E_icon;
            _notifyIcon.Text = Infrastructure.Models.Constants.APP_DISPLAY_NAME;
            _notifyIcon.Visible = true;

            _folderName = Path.Combine(Infrastructure.Models.AppPathData.GetAppFolder(), Infrastructure.Models.AppPathData.ProfilesFolderName);
            // The main program may not have made the folder yet; listing and watching it need it.
            Directory.CreateDirectory(_folderName);

            // contex menu
            CreateContextMenu();

            // watch folder
            MonitorDirectory(_folderName);

        }

        public void CreateContextMenu()
        {
            // A new strip replaces the old one, which is disposed with its items, on every call, so
            // the folder watcher can call this to rebuild the whole menu rather than patch single
            // items.
            _notifyIcon.ContextMenuStrip?.Dispose();
            _notifyIcon.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            _notifyIcon.ContextMenuStrip.Items.Add("Disable All").Click += (s, e) => LaunchLEDManagerCLI("/disable");
            // Profiles sit between "Disable All" and the separator, so SubTray must run after the
            // first item is added and before the rest.
            SubTray();
            _notifyIcon.ContextMenuStrip.Items.Add("-");
            _notifyIcon.ContextMenuStrip.Items.Add("Open").Click += (s, e) => LaunchLEDManagerEXE();
            _notifyIcon.ContextMenuStrip.Items.Add("Exit").Click += (s, e) => ExitAll();
        }

        public void SubTray()
        {
            // Get all Profiles
            string[] files = Directory.GetFiles(_folderName);

            System.Windows.Forms.ToolStripMenuItem item;

            System.Windows.Forms.ToolStripMenuItem subTray = new System.Windows.Forms.ToolStripMenuItem();
            subTray.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            subTray.Text = "Profiles";

            // create tray item for each profile
            foreach (var file in files)
            {
                item = new System.Windows.Forms.ToolStripMenuItem();
                item.Text = Path.GetFileNameWithoutExtension(file);

                // Each pass gets its own variable, so each click handler sends the name of its own
                // profile and not the last one in the loop.
                string profileName = item.Text;
                subTray.DropDownItems.Add(item);
                // The name is quoted after /profile, so a name with spaces reaches the CLI as one
                // argument; a file name cannot hold a quote.
                item.Click += (s, e) => LaunchLEDManagerCLI("/profile \"" + profileName + "\"");
            }

            _notifyIcon.ContextMenuStrip.Items.Add(subTray);
        }

        void LaunchLEDManagerEXE()
        {
            // close other instance
            CloseUIApp();

            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = Path.Combine(dir, _executableName);
            // Starting only when no tracked process is alive keeps double-clicks from opening
            // several windows.
            if (_uiProcess == null || _uiProcess.HasExited)
            {
                try
                {
                    _uiProcess = Process.Start(info);
                }
                catch(Exception ex)
                {
                    _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                }
            }
        }

        private void LaunchLEDManagerCLI(string Args)
        {
            // close other instance
            CloseUIApp();

            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            ProcessStartInfo proInfo = new ProcessStartInfo();
            proInfo.FileName = Path.Combine(dir, "LEDManagerCLI.exe");
            proInfo.WindowStyle = ProcessWindowStyle.Hidden; // hides the command window

            // An empty argument string leaves Arguments unset, so the CLI starts with no switches.
            if (Args.Length > 0)
            {
                proInfo.Arguments = Args;
            }
            try
            {
                Process.Start(proInfo);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        void MonitorDirectory(string path)
        {
            // The watcher is held only by this local variable; its event subscriptions are what
            // tie it to App.
            FileSystemWatcher fileSystemWatcher = new FileSystemWatcher
            {
                Path = path
            };

            fileSystemWatcher.Changed += new FileSystemEventHandler(fileSystemWatcher_Changed);
            fileSystemWatcher.Created += new FileSystemEventHandler(fileSystemWatcher_Created);
            fileSystemWatcher.Renamed += new RenamedEventHandler(fileSystemWatcher_Renamed);
            fileSystemWatcher.Deleted += new FileSystemEventHandler(fileSystemWatcher_Deleted);

            // Watcher events are raised on a thread-pool thread, so each one queues the rebuild of
            // the whole menu on the UI thread; one save may rebuild it several times.
            fileSystemWatcher.EnableRaisingEvents = true;
        }

        void fileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(CreateContextMenu));
        }

        void fileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(CreateContextMenu));
        }

        void fileSystemWatcher_Renamed(object sender, FileSystemEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(CreateContextMenu));
        }

        void fileSystemWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(CreateContextMenu));
        }

        void CloseUIApp()
        {
            Process[] prs = Process.GetProcessesByName(Infrastructure.Models.Constants.MAIN_APP_PROCESS_NAME);
            if (prs.Length > 0)
            {
                foreach (Process pr in prs)
                {
                    // close main window will return a bool if we're not able to shutdown our process
                    // in this case we dont' care
                    pr.CloseMainWindow();
                }
                // The one-second pause gives windows that got a close request time to exit; it
                // blocks the calling thread and does not check that they did.
                Thread.Sleep(1000);
            }
        }

        void ExitAll()
        {
            // close ui if open
            if (_uiProcess != null && _uiProcess.HasExited == false)
            {
                _uiProcess.CloseMainWindow();
            }
            else
            {
                CloseUIApp();
            }

            if (_settingsClient != null)
                _settingsClient.CloseConnection();

            try
            {
                // release singleton 
                _singleInstance.Release();
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

            // Removes the icon from the notification area before the process ends.
            _notifyIcon.Dispose();
            Current.Shutdown();
        }
    }
}
