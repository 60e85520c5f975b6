/*
 * Monitors and controls four Windows services (IISADMIN, WAS, W3SVC and SWFSVR) from a WPF window,
 * showing each state as an icon and logging actions to an on-screen list, a status line and an
 * XML-like file under %windir%\Logs. Window_Loaded sets the log path and loads the icons before
 * the first GetServiceStatus, which maps each service to an icon through ObjServiceStatus. Each
 * command handler clears the shared _masterError flag, puts the UI into a busy state, calls
 * StopService or StartService in a fixed order on the UI thread, then restores the UI and logs
 * success or errors according to that flag. Restart is the one asynchronous path: it stops SWFSVR,
 * runs iisreset, and finishes in Restart_Exited when that process exits.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Permissions;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shell;
using System.Windows.Threading;
using WFServiceManager.Properties;

namespace WFServiceManager
{
    /// <summary>
    ///     Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Created once with the window. Window_Loaded attaches its Tick handler, and the command
        /// handlers start and stop it around each operation; each tick re-reads all four service
        /// states.
        /// </summary>
        private readonly DispatcherTimer _dispatcherTimer = new DispatcherTimer();

        #region Vars

        #region Ico´s from Service-Status

        /// <summary>
        /// Status icons returned by ObjServiceStatus, one per group of ServiceControllerStatus
        /// values. All are null until Window_Loaded loads them, so a status query before that would
        /// set the status images to null.
        /// </summary>
        private ImageSource _imsControlChange;
        private ImageSource _imsControlDown;
        private ImageSource _imsControlPause;
        private ImageSource _imsControlPlay;
        private ImageSource _imsControlStop;
        private ImageSource _imsControlUp;

        #endregion

        /// <summary>
        /// Shown for a service that could not be queried; _imsRun below is the taskbar overlay
        /// shown while an operation runs.
        /// </summary>
        private ImageSource _imsError;
        private ImageSource _imsRun;
        /// <summary>
        /// Full log file path, set in Window_Loaded. FileLog writes to it, so nothing may log
        /// before it is set.
        /// </summary>
        private string _strlogfile;
        /// <summary>
        /// Shared error flag: the command handlers clear it, ObjServiceStatus, StopService,
        /// StartService and Restart set it on failure, and Window_Loaded and the handlers read it
        /// to choose what happens or what is logged at the end.
        /// </summary>
        private bool _masterError;

        #endregion

        #region Init - Loaded

        public MainWindow()
        {
            InitializeComponent();
            // Lets XAML bindings resolve against the window's own members.
            DataContext = this;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Builds %windir%\Logs\<product name without spaces>.log; a product name of "A B"
            // gives AB.log. This must run before the first EventLog call, because FileLog writes
            // to _strlogfile.
            var windir = Environment.GetEnvironmentVariable("windir");
            var strLogDir = windir + @"\Logs";
            _strlogfile = strLogDir + @"\" + Pgc.ProductName.Replace(" ", "") + ".log";

            EventLog(4, "Programm Start.");

            PicLoaded.Image = Properties.Resources.WFLoadInfo;

            // The icons are loaded before the timer is hooked up and before GetServiceStatus runs,
            // because ObjServiceStatus returns these fields directly.
            var converter = new ImageSourceConverter();
            _imsControlPlay =
                (ImageSource) converter.ConvertFromString("pack://application:,,/Images/process-debug_run.png");
            _imsControlStop =
                (ImageSource) converter.ConvertFromString("pack://application:,,/Images/process-debug_stop.png");
            _imsControlPause =
                (ImageSource) converter.ConvertFromString("pack://application:,,/Images/process-debug_pause.png");
            _imsControlUp =
                (ImageSource) converter.ConvertFromString("pack://application:,,/Images/processes-started.png");
            _imsControlDown =
                (ImageSource) converter.ConvertFromString("pack://application:,,/Images/processes-stopped.png");
            _imsControlChange = (ImageSource) converter.ConvertFromString("pack://application:,,/Images/processes.png");
            _imsError = (ImageSource) converter.ConvertFromString("pack://application:,,/Images/process-error.png");
            _imsRun = (ImageSource) converter.ConvertFromString("pack://application:,,/Images/run.png");

            // The handler is attached only here, so the repeated Start and Stop calls in the
            // command handlers never add duplicate handlers.
            _dispatcherTimer.Tick += _dispatcherTimer_Tick;
            // This is the first status query. Any service it cannot read sets _masterError,
            // which drives the branch below.
            GetServiceStatus();
            if (_masterError)
            {
                // On a startup error the commands stay disabled, but the close button and normal
                // cursor are restored so the user can still close the window.
                DisableButtons();
                SysMenuUtils.EnableCloseButton(this);
                Mouse.OverrideCursor = null;
                EventLog(1, "Error(s) by Program start.");
            }
            else
            {
                // TiRestart is shown only after a first query in which every service could be
                // read.
                TiRestart.Visibility = Visibility.Visible;
            }
        }

        #endregion

        #region Expanders

        /// <summary>
        /// Expanding the log section maximizes the window; collapsing it restores the normal size.
        /// </summary>
        private void exp_Log_Expanded(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Maximized;
        }

        private void exp_Log_Collapsed(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Normal;
        }

        #endregion

        #region Public Void

        /// <summary>
        /// Each tick re-queries all four services, so the icons follow a service through its
        /// pending states.
        /// </summary>
        private void _dispatcherTimer_Tick(object sender, EventArgs e)
        {
            GetServiceStatus();
        }

        private void cmd_Info_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the info window is closed.
            var winInfo = new WinInfo();
            winInfo.ShowDialog();
        }

        /// <summary>
        /// Updates the four status images by service name. Invoke is synchronous, so each image is
        /// set before the next service is queried. The first three use Background priority, while
        /// the SWFSVR update uses the default priority.
        /// </summary>
        private void GetServiceStatus()
        {
            ImgIisAdminService.Dispatcher.Invoke(
                () => { ImgIisAdminService.Source = ObjServiceStatus("IISADMIN"); },
                DispatcherPriority.Background);
            ImgWindowsProcessActivationService.Dispatcher.Invoke(
                () => { ImgWindowsProcessActivationService.Source = ObjServiceStatus("WAS"); },
                DispatcherPriority.Background);
            ImgWorldWideWebPublishingService.Dispatcher.Invoke(
                () => { ImgWorldWideWebPublishingService.Source = ObjServiceStatus("W3SVC"); },
                DispatcherPriority.Background);
            ImgSymantecWorkflowServer.Dispatcher.Invoke(
                () => { ImgSymantecWorkflowServer.Source = ObjServiceStatus("SWFSVR"); });
        }

        /// <summary>
        /// Maps a service state to its status icon. ContinuePending and PausePending fall to the
        /// generic change icon. Any exception, such as a service that is not installed, sets
        /// _masterError and yields the error icon. Window_Loaded relies on that flag to decide
        /// whether to disable the buttons.
        /// </summary>
        private ImageSource ObjServiceStatus(string strServiceName)
        {
            try
            {
                // The using block disposes the controller on every return path. Reading Status
                // throws when the service is not installed or cannot be opened, which leads to the
                // catch.
                using (var sc_status = new ServiceController(strServiceName))
                {
                    switch (sc_status.Status)
                    {
                        case ServiceControllerStatus.Running:
                            return _imsControlPlay;

                        case ServiceControllerStatus.Stopped:
                            return _imsControlStop;

                        case ServiceControllerStatus.Paused:
                            return _imsControlPause;

                        case ServiceControllerStatus.StopPending:
                            return _imsControlDown;

                        case ServiceControllerStatus.StartPending:
                            return _imsControlUp;

                        default:
                            return _imsControlChange;
                    }
                }
            }
            catch (Exception ex)
            {
                // The flag is set here as well, so a service that cannot be read during the
                // refreshes inside StopService and StartService also marks the current operation
                // as completed with errors.
                _masterError = true;
                EventLog(1, strServiceName + " " + strServiceName + " => " + ex.Message);
                return _imsError;
            }
        }

        #endregion

        #region Commands

        private void cmd_Restart_Click(object sender, RoutedEventArgs e)
        {
            // TiRestart_Click repeats this exact sequence: clear the flag, start the timer, log,
            // disable the UI, then call Restart.
            _masterError = false;
            _dispatcherTimer.Start();
            EventLog(4, "Service Restart.");
            DisableButtons();
            Restart();
        }

        public void Restart()
        {
            // The loading grid and run overlay stay visible until Restart_Exited or the catch
            // below clears them.
            GridLoaded.Visibility = Visibility.Visible;
            TaskBarItemInfo1.Overlay = _imsRun;

            // On success the process is not disposed here; Restart_Exited disposes it after
            // iisreset exits.
            var p = new Process();
            try
            {
                var strServiceName = "SWFSVR";
                var strDisplayName = "Symantec Workflow Server";
                var intTimeoutMilliseconds = 30000;

                // SWFSVR is stopped before iisreset. StopService handles its own failures, so
                // iisreset still runs if the stop times out or fails.
                StopService(strServiceName, strDisplayName, intTimeoutMilliseconds);

                p.StartInfo.FileName = "iisreset";
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.CreateNoWindow = true;
                // EnableRaisingEvents must be set before Start for Exited to fire. The settings
                // above hide the window and suppress a console.
                p.EnableRaisingEvents = true;
                p.Exited += Restart_Exited;
                // Start returns at once, so Restart leaves the UI disabled while iisreset runs,
                // and Restart_Exited completes the sequence.
                p.Start();
            }
            catch (Exception ex)
            {
                // Covers failures such as iisreset failing to start. The catch undoes the busy UI
                // state itself, because no Exited event follows a failed start.
                _masterError = true;
                EventLog(1, ex.Message);
                p.Dispose();
                EnableButtons();
                GridLoaded.Visibility = Visibility.Hidden;
                TaskBarItemInfo1.Overlay = null;
                EventLog(4, "Service Restart finished.");
                _dispatcherTimer.Stop();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when iisreset exits, because EnableRaisingEvents was set
        /// before Start. Everything inside is marshalled to the UI thread, since the controls, the
        /// timer and StartService all touch WPF objects. The exited iisreset process is released
        /// first.
        /// </summary>
        private void Restart_Exited(object sender, EventArgs e)
        {
            var p = (Process) sender;
            p.Exited -= Restart_Exited;
            p.Dispose();
            Dispatcher.Invoke(() =>
            {
                GridLoaded.Visibility = Visibility.Hidden;
                TaskBarItemInfo1.Overlay = null;

                var strServiceName = "SWFSVR";
                var strDisplayName = "Symantec Workflow Server";
                var intTimeoutMilliseconds = 30000;

                // StartService runs inside the Invoke, so the UI thread waits up to 30000 ms (30
                // seconds) for SWFSVR to reach Running.
                StartService(strServiceName, strDisplayName, intTimeoutMilliseconds);

                // Stopping the timer ends the periodic refresh; StartService has already refreshed
                // the icons on both its success and failure paths.
                _dispatcherTimer.Stop();

                EnableButtons();
                GridLoaded.Visibility = Visibility.Hidden;
                TaskBarItemInfo1.Overlay = null;
            });
        }

        /// <summary>
        /// Sends a stop request and blocks the calling thread until the service reports Stopped or
        /// the timeout passes. A timeout, an unknown service name or missing rights all end in the
        /// catch. The catch sets _masterError, logs the error and refreshes the icons instead of
        /// throwing, so callers carry on with the next step.
        /// </summary>
        private void StopService(string strServiceName, string strDisplayName, int intTimeoutMilliseconds)
        {
            // The attempt is logged before the controller is created, so it is recorded even when
            // the stop fails.
            EventLog(4, "Stop Service => " + strServiceName + " " + strDisplayName + ".");
            // Created outside the try so the finally can always dispose it. An exception from this
            // constructor reaches the caller instead of being logged here.
            var service = new ServiceController(strServiceName);
            try
            {
                var timeout = TimeSpan.FromMilliseconds(intTimeoutMilliseconds);
                // Stop only sends the request. WaitForStatus does the blocking and throws
                // System.ServiceProcess.TimeoutException if Stopped is not reached within the
                // timeout, 30000 ms for every caller here.
                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                EventLog(4, "Stop Service => " + strServiceName + " " + strDisplayName + " Successfully completed.");
                // Refreshing here shows the new state right after the wait, without waiting for a
                // timer tick.
                GetServiceStatus();
            }
            catch (Exception ex)
            {
                _masterError = true;
                EventLog(1, strServiceName + " " + strDisplayName + " => " + ex.Message);
                GetServiceStatus();
                // The catch also stops the timer and hides the loading grid and overlay even when
                // more services remain in the caller's sequence. The callers still attempt the
                // remaining services and reset these at the end.
                _dispatcherTimer.Stop();
                GridLoaded.Visibility = Visibility.Hidden;
                TaskBarItemInfo1.Overlay = null;
            }
            finally
            {
                service.Dispose();
            }
        }

        /// <summary>
        /// Mirrors StopService but waits for Running. Its catch leaves the loading grid and overlay
        /// to the caller.
        /// </summary>
        private void StartService(string strServiceName, string strDisplayName, int intTimeoutMilliseconds)
        {
            EventLog(4, "Start Service => " + strServiceName + " " + strDisplayName + ".");
            var service = new ServiceController(strServiceName);
            try
            {
                var timeout = TimeSpan.FromMilliseconds(intTimeoutMilliseconds);
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                EventLog(4, "Start Service => " + strServiceName + " " + strDisplayName + " Successfully completed.");
                GetServiceStatus();
            }
            catch (Exception ex)
            {
                _masterError = true;
                EventLog(1, strServiceName + " " + strDisplayName + " => " + ex.Message);
                GetServiceStatus();
                _dispatcherTimer.Stop();
            }
            finally
            {
                service.Dispose();
            }
        }

        /// <summary>
        /// Puts the window into the busy state. It hides TiRestart, forces the wait cursor for the
        /// whole application through Mouse.OverrideCursor, disables the close button, and disables
        /// all five command buttons. EnableButtons restores each of these settings.
        /// </summary>
        private void DisableButtons()
        {
            TaskBarItemInfo1.Description = "WF Service Manager - Run ....";
            TiRestart.Visibility = Visibility.Hidden;
            Mouse.OverrideCursor = Cursors.Wait;
            SysMenuUtils.DisableCloseButton(this);
            CmdRestart.IsEnabled = false;
            CmdStart.IsEnabled = false;
            CmdStop.IsEnabled = false;
            CmdStartWfs.IsEnabled = false;
            CmdStopWfs.IsEnabled = false;
        }

        private void EnableButtons()
        {
            TaskBarItemInfo1.Description = "WF Service Manager";
            TiRestart.Visibility = Visibility.Visible;
            Mouse.OverrideCursor = null;
            SysMenuUtils.EnableCloseButton(this);
            CmdRestart.IsEnabled = true;
            CmdStart.IsEnabled = true;
            CmdStop.IsEnabled = true;
            CmdStartWfs.IsEnabled = true;
            CmdStopWfs.IsEnabled = true;
        }

        /// <summary>
        /// Stops the services in the order SWFSVR, W3SVC, WAS, IISADMIN, the reverse of
        /// cmd_Start_Click. Each StopService call can block for up to 30000 ms, so the handler can
        /// hold the UI thread for up to 120 seconds. A failed stop does not skip the ones after it.
        /// </summary>
        private void cmd_Stop_Click(object sender, RoutedEventArgs e)
        {
            _masterError = false;
            EventLog(4, "Stop all Workflow Services.");
            GridLoaded.Visibility = Visibility.Visible;
            TaskBarItemInfo1.Overlay = _imsRun;

            DisableButtons();
            _dispatcherTimer.Start();

            var strServiceName = "SWFSVR";
            var strDisplayName = "Symantec Workflow Server";
            var intTimeoutMilliseconds = 30000;
            StopService(strServiceName, strDisplayName, intTimeoutMilliseconds);

            strServiceName = "W3SVC";
            strDisplayName = "World Wide Web Publishing Service";
            intTimeoutMilliseconds = 30000;
            StopService(strServiceName, strDisplayName, intTimeoutMilliseconds);

            strServiceName = "WAS";
            strDisplayName = "Windows Process Activation Service";
            intTimeoutMilliseconds = 30000;
            StopService(strServiceName, strDisplayName, intTimeoutMilliseconds);

            strServiceName = "IISADMIN";
            strDisplayName = "IIS Admin Service";
            intTimeoutMilliseconds = 30000;
            StopService(strServiceName, strDisplayName, intTimeoutMilliseconds);

            _dispatcherTimer.Stop();
            GetServiceStatus();
            GridLoaded.Visibility = Visibility.Hidden;
            TaskBarItemInfo1.Overlay = null;
            // The UI is restored before the summary is logged, so the final status line shows the
            // summary message.
            EnableButtons();
            // _masterError was reset at the top of this handler, so it reflects only failures
            // from the stops above.
            if (!_masterError)
            {
                EventLog(4, "Stop all Workflow Services => Successfully completed.");
            }
            else
            {
                EventLog(1, "Stop all Workflow Services =>  Completed with errors.");
            }
        }

        /// <summary>
        /// Starts IISADMIN, WAS, W3SVC and SWFSVR in that order, so SWFSVR comes up last. As with
        /// stopping, every start is attempted even after a failure, and _masterError decides the
        /// final log line.
        /// </summary>
        private void cmd_Start_Click(object sender, RoutedEventArgs e)
        {
            _masterError = false;
            EventLog(4, "Start all Workflow Services.");
            GridLoaded.Visibility = Visibility.Visible;
            TaskBarItemInfo1.Overlay = _imsRun;

            DisableButtons();
            _dispatcherTimer.Start();

            var strServiceName = "IISADMIN";
            var strDisplayName = "IIS Admin Service";
            var intTimeoutMilliseconds = 30000;
            StartService(strServiceName, strDisplayName, intTimeoutMilliseconds);

            strServiceName = "WAS";
            strDisplayName = "Windows Process Activation Service";
            intTimeoutMilliseconds = 30000;
            StartService(strServiceName, strDisplayName, intTimeoutMilliseconds);

            strServiceName = "W3SVC";
            strDisplayName = "World Wide Web Publishing Service";
            intTimeoutMilliseconds = 30000;
            StartService(strServiceName, strDisplayName, intTimeoutMilliseconds);

            strServiceName = "SWFSVR";
            strDisplayName = "Symantec Workflow Server";
            intTimeoutMilliseconds = 30000;
            StartService(strServiceName, strDisplayName, intTimeoutMilliseconds);

            _dispatcherTimer.Stop();
            GetServiceStatus();
            GridLoaded.Visibility = Visibility.Hidden;
            TaskBarItemInfo1.Overlay = null;
            EnableButtons();
            if (!_masterError)
            {
                EventLog(4, "Start all Workflow Services => Successfully completed.");
            }
            else
            {
                EventLog(1, "Start all Workflow Services =>  Completed with errors.");
            }
        }

        /// <summary>
        /// Starts only SWFSVR and leaves the other three services as they are.
        /// </summary>
        private void cmd_Start_WFS_Click(object sender, RoutedEventArgs e)
        {
            _masterError = false;
            EventLog(4, "Start Workflow Server Service.");
            GridLoaded.Visibility = Visibility.Visible;
            TaskBarItemInfo1.Overlay = _imsRun;

            DisableButtons();
            _dispatcherTimer.Start();

            var strServiceName = "SWFSVR";
            var strDisplayName = "Symantec Workflow Server";
            var intTimeoutMilliseconds = 30000;
            StartService(strServiceName, strDisplayName, intTimeoutMilliseconds);

            _dispatcherTimer.Stop();
            GetServiceStatus();
            GridLoaded.Visibility = Visibility.Hidden;
            TaskBarItemInfo1.Overlay = null;
            EnableButtons();
            if (!_masterError)
            {
                EventLog(4, "Start Workflow Server Service => Successfully completed.");
            }
            else
            {
                EventLog(1, "Start Workflow Server Service =>  Completed with errors.");
            }
        }

        /// <summary>
        /// Stops only SWFSVR, wrapped in the same busy state as the other command handlers.
        /// </summary>
        private void cmd_Stop_WFS_Click(object sender, RoutedEventArgs e)
        {
            _masterError = false;
            EventLog(4, "Stop Workflow Server Service.");
            GridLoaded.Visibility = Visibility.Visible;
            TaskBarItemInfo1.Overlay = _imsRun;

            DisableButtons();
            _dispatcherTimer.Start();

            var strServiceName = "SWFSVR";
            var strDisplayName = "Symantec Workflow Server";
            var intTimeoutMilliseconds = 30000;
            StopService(strServiceName, strDisplayName, intTimeoutMilliseconds);

            _dispatcherTimer.Stop();
            GetServiceStatus();
            GridLoaded.Visibility = Visibility.Hidden;
            TaskBarItemInfo1.Overlay = null;
            EnableButtons();
            if (!_masterError)
            {
                EventLog(4, "Stop Workflow Server Service => Successfully completed.");
            }
            else
            {
                EventLog(1, "Stop Workflow Server Service =>  Completed with errors.");
            }
        }

        /// <summary>
        /// mnui_Exit_Click makes the same Close call.
        /// </summary>
        private void cmd_exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region Menu Item´s

        /// <summary>
        /// A manual refresh can set _masterError if a service cannot be read; the next command
        /// handler clears it again.
        /// </summary>
        private void mnui_Refresh_Click(object sender, RoutedEventArgs e)
        {
            GetServiceStatus();
        }

        private void mnui_ClearLOG_Click(object sender, RoutedEventArgs e)
        {
            // Clears only the on-screen list and status line; the log file is left untouched.
            // cmd_Clearlog_Click does the same.
            LstLog.Items.Clear();
            TxtStatus.Text = "";
        }

        private void mnui_Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        private void cmd_Clearlog_Click(object sender, RoutedEventArgs e)
        {
            LstLog.Items.Clear();
            TxtStatus.Text = "";
        }

        #region Public Method´s

        /// <summary>
        ///     EventLog Fehlertyp:  = 1, Warnung:  = 2, Infomeldung:  = 4, Verfolgungsmeldung:  = 8, Ausführliche Meldung:  = 16
        /// </summary>
        /// <param name="intError"></param>
        /// <param name="strErrorMessage"></param>
        /// <param name="imgName"></param>
        private void EventLog(short intError, string strErrorMessage, Image imgName = null)
        {
            // Writes the message to the status line, to the on-screen list with a local yyyy.MM.dd
            // HH:mm:ss.fff timestamp, and to the log file. The codes 1, 2, 4, 8 and 16 select the
            // label; any other value writes nothing. Only code 1 uses imgName, setting it to the
            // error icon when one is given.
            switch (intError)
            {
                case 1:
                    TxtStatus.Text = "Error: => " + strErrorMessage;
                    LstLog.Items.Add(DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss.fff") + " - Error: => " +
                                     strErrorMessage);
                    // The numeric code becomes the file severity, so 1 gives severity='1', and the
                    // company name without spaces fills both source and module.
                    FileLog(intError.ToString(), strErrorMessage, Pgc.CompanyName.Replace(" ", ""),
                        Pgc.CompanyName.Replace(" ", ""));
                    if (imgName != null)
                    {
                        imgName.Source = _imsError;
                    }
                    break;

                case 2:
                    TxtStatus.Text = "Warning: => " + strErrorMessage;
                    LstLog.Items.Add(DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss.fff") + " - Warning: => " +
                                     strErrorMessage);
                    FileLog(intError.ToString(), strErrorMessage, Pgc.CompanyName.Replace(" ", ""),
                        Pgc.CompanyName.Replace(" ", ""));
                    break;

                case 4:
                    TxtStatus.Text = "Info: => " + strErrorMessage;
                    LstLog.Items.Add(DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss.fff") + " - Info: => " + strErrorMessage);
                    FileLog(intError.ToString(), strErrorMessage, Pgc.CompanyName.Replace(" ", ""),
                        Pgc.CompanyName.Replace(" ", ""));
                    break;

                case 8:
                    TxtStatus.Text = "Trace: => " + strErrorMessage;
                    LstLog.Items.Add(DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss.fff") + " - Trace: => " +
                                     strErrorMessage);
                    FileLog(intError.ToString(), strErrorMessage, Pgc.CompanyName.Replace(" ", ""),
                        Pgc.CompanyName.Replace(" ", ""));
                    break;

                case 16:
                    TxtStatus.Text = "Verbose: => " + strErrorMessage;
                    LstLog.Items.Add(DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss.fff") + " - Verbose: => " +
                                     strErrorMessage);
                    FileLog(intError.ToString(), strErrorMessage, Pgc.CompanyName.Replace(" ", ""),
                        Pgc.CompanyName.Replace(" ", ""));
                    break;
            }
        }

        private void FileLog(
            string fileLogStatus = "",
            string fileLogMessage = "",
            string fileLogSource = "",
            string fileLogModule = "")
        {
            // The Logs folder under %windir% must already exist, or File.Open throws.
            if (!File.Exists(_strlogfile))
            {
                File.Open(_strlogfile, FileMode.CreateNew).Close();
            }

            // Each call opens the file, appends one event and closes it, so each entry is written
            // before the call returns.
            var w = File.AppendText(_strlogfile);
            // The timestamp uses en-US formatting with seven fractional second digits and the UTC
            // offset.
            var dateTimeString = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fffffff zzz",
                CultureInfo.CreateSpecificCulture("en-US"));
            var hostName = Environment.MachineName;
            var proc = Process.GetCurrentProcess();
            var processName = proc.ProcessName;
            var pid = proc.Id.ToString(CultureInfo.InvariantCulture);
            var tickcount = Environment.TickCount.ToString(CultureInfo.InvariantCulture);

            // Each record is an event element whose attributes hold the date, severity, host,
            // source, module, process name, pid, a fixed thread value of 100 and
            // Environment.TickCount, with the message in a CDATA section on its own line. The file
            // is a series of such elements with no single root.
            w.WriteLine("<event date='" + dateTimeString + "' severity='" + fileLogStatus + "' hostName='" + hostName +
                        "' source='" + fileLogSource + "' module='" + fileLogModule + "' process='" + processName +
                        "' pid='" + pid + "' thread='100' tickCount='" + tickcount + "' >");
            w.WriteLine(@"<![CDATA[" + fileLogMessage + "]]>");
            w.WriteLine("</event>");
            w.Close();
        }

        #endregion

        private void cmd_LogFile_Click(object sender, RoutedEventArgs e)
        {
            // The file exists by this point, because Window_Loaded logged the program start, which
            // created it.
            Process.Start(_strlogfile);
        }

        /// <summary>
        /// Taskbar counterpart of cmd_Restart_Click, with the same steps in the same order.
        /// </summary>
        private void TiRestart_Click(object sender, EventArgs e)
        {
            _masterError = false;
            _dispatcherTimer.Start();
            EventLog(4, "Service Restart.");
            DisableButtons();
            Restart();
        }
    }
}
