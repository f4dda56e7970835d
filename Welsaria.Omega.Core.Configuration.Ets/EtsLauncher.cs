using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// This class is responsible for managing the ETS process
    /// </summary>
    public class EtsLauncher
    {
        /// <summary>ETS executable</summary>
        private string m_processPath;

        /// <summary>ETS process name</summary>
        private IEnumerable<string> m_processNames;

        /// <summary>Started ETS process</summary>
        public Process Process { get; private set; }

        /// <summary>Started ETS window</summary>
        private IntPtr m_window;

        /// <summary>The handler that watches and modifies the User.config file.</summary>
        private EtsUserSettingsFileModifier m_userSettingsFileModifier;

        /// <summary>The paths of ETS user settings</summary>
        private string m_userSettingsPath;

        /// <summary>Used in filling the Applications element to define the configurator ID in the workspace.</summary>
        private string m_etsConfiguratorAppId;

        /// <summary>Logger object</summary>
        private static NLog.Logger LOG = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Creates a new object with the configuration
        /// </summary>
        public EtsLauncher(string processPath, IEnumerable<string> processNames, string userSettingsPath, string etsConfiguratorAppId)
        {
            m_processPath = processPath;
            m_processNames = processNames;
            // The modifier owns the User.config path; StartHidden reads it back through FilePath
            // rather than from m_userSettingsPath.
            m_userSettingsFileModifier = new EtsUserSettingsFileModifier(userSettingsPath);
            this.m_userSettingsPath = userSettingsPath;
            this.m_etsConfiguratorAppId = etsConfiguratorAppId;
        }

        /// <summary>
        /// Starts ETS as a hidden window
        /// </summary>
        /// <param name="timeout">The timeout how long to wait for ETS to start</param>
        /// <param name="processArguments">The ETS process arguments</param>
        /// <param name="busInterface">the physical bus interface</param>
        /// <returns><code>True</code> when started successfuly, otherwise <code>false</code></returns>
        public bool StartHidden(int timeout, string processArguments, EtsBusInterface busInterface)
        {
            // we should make sure every time, that the necessary settings are made in User.config
            Directory.CreateDirectory(Path.GetDirectoryName(m_userSettingsFileModifier.FilePath));


			// if File doesn't exist, create and insert default contents
			if (!File.Exists(m_userSettingsFileModifier.FilePath))
			{
				// An existing file is kept as it is; only a missing one gets the default content,
				// so ApplyHiddenMode below always has a file to edit.
				LOG.Info("Creating new user settings file: {0}", m_userSettingsFileModifier.FilePath);
				using (var file = File.CreateText(m_userSettingsFileModifier.FilePath))
				{
					file.Write(Properties.Resources.userSettings);
				}
			}


			LOG.Debug("Updating user settings in {0}", m_userSettingsFileModifier.FilePath);
            m_userSettingsFileModifier.ApplyHiddenMode(busInterface);

            var workspacesDirectoryPath = Path.Combine(m_userSettingsPath, "Workspaces");
            Directory.CreateDirectory(workspacesDirectoryPath);
            LOG.Debug("Deleting workspaces in {0}", workspacesDirectoryPath);
            // Every file in Workspaces is removed so that the freshly written Default.workspace is
            // the only workspace present when ETS starts.
            foreach (string workspaceFilePath in Directory.EnumerateFiles(workspacesDirectoryPath))
            {
                File.Delete(workspaceFilePath);
            }
            var workspaceFile = Path.Combine(workspacesDirectoryPath, "Default.workspace");
            LOG.Debug("Copying default workspace: {0}", workspaceFile);
            // File.Create truncates, so the default content is restored on every start before
            // ApplySettings edits it.
            using (FileStream file = File.Create(workspaceFile))
			{
				file.Write(Properties.Resources.DefaultWorkspace, 0, Properties.Resources.DefaultWorkspace.Length);
			}
            LOG.Debug("Updating workspace {0}", workspaceFile);
            new EtsWorkspaceFileModifier(workspaceFile).ApplySettings(m_etsConfiguratorAppId);


            LOG.Debug("Starting ETS process: {0} {1}", m_processPath, processArguments);
            Process = Process.Start(m_processPath, processArguments);
            // The result is ignored; if ETS is not idle within 2000 ms, the polling loop below
            // still runs.
            Process.WaitForInputIdle(2000);
            LOG.Debug("Waiting {0} seconds for ETS to start", timeout);
            // The deadline counts from process start, in seconds, so the idle wait above uses up
            // part of it. For example, with a timeout of 30 the loop polls about 60 times at most.
            DateTime end = Process.StartTime.AddSeconds(timeout);
            do
            {
                System.Threading.Thread.Sleep(500); // half second
                // Matches a window of any process with one of the names, not only the process
                // started above, so an instance that was already running can be picked up.
                m_window = GetWindowHandle(m_processNames);
            } while (m_window == IntPtr.Zero && DateTime.Now < end);
            LOG.Debug("Wait over. ETS is{0} started", m_window != IntPtr.Zero ? "" : " not");

            if (m_window != IntPtr.Zero)
            {
                // The window is hidden only when it was found; on false the process is left
                // running.
                Hide();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Kills the started ETS process
        /// </summary>
        public void Stop()
        {
            // Only affects the process started by StartHidden; before the first start Process is
            // null and this does nothing.
            if (Process != null && !Process.HasExited)
            {
                LOG.Debug("Killing process {0}", Process.ProcessName);
                Process.Kill();
            }
        }

        /// <summary>
        /// Kills every ETS process
        /// </summary>
        public void KillAll()
        {
            // Kills every process with one of the names, including instances not started by this
            // object.
            foreach (var process in m_processNames.SelectMany((name) => Process.GetProcessesByName(name)))
            {
                LOG.Debug("Killing process {0}", process.ProcessName);
                process.Kill();
            }
        }

        /// <summary>
        /// Hides the ETS window
        /// </summary>
        public void Hide()
        {
            ShowWindow(false);
        }

        /// <summary>
        /// Shows the ETS window
        /// </summary>
        public void Show()
        {
            ShowWindow(true);
        }

        /// <summary>
        /// Shows or hide the ETS window
        /// </summary>
        /// <param name="show"><code>True</code> to show, <code>false</code> to hide</param>
        private void ShowWindow(bool show)
        {
            // Does nothing until StartHidden has found a window.
            if (m_window != IntPtr.Zero)
            {
                if (!show)
                {
                    // The window is hidden before its style changes and shown only after, so each
                    // change applies to a hidden window.
                    SafeNativeMethods.ShowWindow(m_window, SafeNativeMethods.ShowWindowCommands.Hide);
                }
                int wl = SafeNativeMethods.GetWindowLong(m_window, SafeNativeMethods.GWL_EXSTYLE);
                if (show)
                {
                    // Clearing WS_EX_APPWINDOW and then OR-ing it back leaves it set either way;
                    // WS_EX_TOOLWINDOW ends up cleared.
                    int unset = ~(int)SafeNativeMethods.WindowStyles.WS_EX_TOOLWINDOW;
                    unset &= ~(int)SafeNativeMethods.WindowStyles.WS_EX_APPWINDOW;
                    wl = (wl & unset) | (int)SafeNativeMethods.WindowStyles.WS_EX_APPWINDOW;
                }
                else
                {
                    // A tool window without WS_EX_APPWINDOW is kept off the taskbar. It is also
                    // skipped by GetWindowHandle, so m_window is found only while ETS shows as a
                    // normal app window.
                    int set = (int)SafeNativeMethods.WindowStyles.WS_EX_TOOLWINDOW;
                    int unset = ~(int)SafeNativeMethods.WindowStyles.WS_EX_APPWINDOW;
                    wl = (wl | set) & unset;
                }
                SafeNativeMethods.SetWindowLong(m_window, SafeNativeMethods.GWL_EXSTYLE, wl);

                if (show)
                {
                    SafeNativeMethods.ShowWindow(m_window, SafeNativeMethods.ShowWindowCommands.Maximize);
                }
            }
        }

        /// <summary>
        /// Deletes an ETS project in the project database.
        /// <para>WARNING: finds the first project that has the specified name and deletes it, regardless if there are many ones with the same name.</para>
        /// </summary>
        /// <param name="projectStorePath">The path of the project database</param>
        /// <param name="projectName">The project to delete</param>
        /// <param name="backupDirectoryPath">Optional. The path where to save the deleted project. If not provided, won't be saved.</param>
        public static void DeleteProject(string projectStorePath, string projectName, string backupDirectoryPath = null)
        {
            LOG.Debug("Deleting project {0} in {1}", projectName, projectStorePath);
            var projectStore = new DirectoryInfo(projectStorePath);
            // A missing project store is not an error; the method returns without deleting
            // anything.
            if (!projectStore.Exists)
                return;

            foreach (var project in projectStore.EnumerateDirectories())
            {
                // Directories without a file named "P" are not projects here and are skipped.
                var projectInfoFile = project.EnumerateFiles("P").FirstOrDefault();
                if (projectInfoFile == null)
                    continue;

                XmlDocument prinfDocument = new XmlDocument();
                prinfDocument.Load(projectInfoFile.FullName);
                // A missing ProjInfo node or Name attribute gives null, which never equals a
                // non-null projectName.
                if (projectName == prinfDocument.SelectSingleNode("//ProjInfo")?.Attributes["Name"]?.Value)
                {
                    if(backupDirectoryPath != null)
                    {
                        // backup it
                        try
                        {
                            // The directory is created, emptied and created again. The copy then
                            // starts empty, which CopyTo needs because it does not overwrite.
                            var projectBackupDirectory = Directory.CreateDirectory(Path.Combine(backupDirectoryPath, projectName));
                            projectBackupDirectory.Delete(true);
                            projectBackupDirectory = Directory.CreateDirectory(projectBackupDirectory.FullName);
                            CopyFilesRecursively(project, projectBackupDirectory);
                        }
                        catch (Exception e)
                        {
                            // When the backup fails, the project is not deleted.
                            throw new IOException($"Failed to backup the project directory {project.FullName} to {backupDirectoryPath}", e);
                        }
                    }

                    // delete it
                    try
                    {
                        project.Delete(true);
                    }
                    catch (Exception e)
                    {
                        throw new IOException("Failed to delete the project directory " + project.FullName, e);
                    }
                    // Stops after the first matching project; others with the same name are kept.
                    break;
                }
            }
        }

        /// <summary>
        /// Copies <paramref name="source"/> directory to <paramref name="target"/>.
        /// </summary>
        /// <param name="source">The source directory.</param>
        /// <param name="target">The target directory.</param>
        private static void CopyFilesRecursively(DirectoryInfo source, DirectoryInfo target)
        {
            // Each subdirectory is created in the target before its contents are copied into it.
            foreach (DirectoryInfo dir in source.GetDirectories())
                CopyFilesRecursively(dir, target.CreateSubdirectory(dir.Name));
            foreach (FileInfo file in source.GetFiles())
                file.CopyTo(Path.Combine(target.FullName, file.Name));
        }

        /// <summary>
        /// Get the window handle of the ETS process.
        /// </summary>
        /// <param name="processNames">The process name list</param>
        /// <returns>the process window handle</returns>
        private IntPtr GetWindowHandle(IEnumerable<string> processNames)
        {
            IntPtr res = IntPtr.Zero;
            IntPtr shellWindow = SafeNativeMethods.GetShellWindow();

            // Returning false from the callback stops EnumWindows, so the first matching window is
            // used.
            SafeNativeMethods.EnumWindows((IntPtr hWnd, int lParam) =>
            {
                if (hWnd == shellWindow || !SafeNativeMethods.IsWindowVisible(hWnd))
                    return true;

                var wndInfo = new SafeNativeMethods.WINDOWINFO();
                SafeNativeMethods.GetWindowInfo(hWnd, ref wndInfo);
                // Only windows with WS_EX_APPWINDOW count, which excludes a window that Hide has
                // already turned into a tool window.
                if ((wndInfo.dwExStyle & (uint)SafeNativeMethods.WindowStyles.WS_EX_APPWINDOW) != (uint)SafeNativeMethods.WindowStyles.WS_EX_APPWINDOW)
                    return true;

                uint pid;
                SafeNativeMethods.GetWindowThreadProcessId(hWnd, out pid);

                if (pid != 0)
                {
                    var proc = Process.GetProcessById((int)pid);
                    if (processNames.Any((n) => n == proc.ProcessName))
                    {
                        res = hWnd;
                        return false;
                    }
                }
                return true;
            }, 0);
            return res;
        }
    }
}
