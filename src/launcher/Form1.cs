    /*
     * The launcher's main window. When first shown, it fetches remote version info and does one of
     * three things: self-updates and closes, downloads and extracts the dashboard, or goes
     * straight to starting the dashboard. The dashboard runs as a child process with arguments
     * built from saved settings, and the window then hides to the tray. When that process exits,
     * the window comes back and the start button reappears. A TCP server and a DirectInputService
     * run alongside, and their state is shown in a bottom label. Closing the window only hides it
     * unless `_allowClose` has been set by the tray's Close item or by the self-update path.
     */
    using System.Diagnostics;
    using System.Drawing.Text;
    using launcher.helpers;
    using launcher.model;
    using launcher.service;
    using launcher.settings;

    namespace launcher;

    public class Form1 : Form
    {
        /// <summary>
        /// This value has two uses: it is the status label's distance above the client area's
        /// bottom edge, and it is the extra width added to the start button's measured text.
        /// </summary>
        const int StatusBottomMargin = 80;
        
        LauncherUpdateService _launcherUpdateService;
        LauncherDownloadService _launcherDownloadService;
        LauncherInstallationService _launcherInstallationService;
        LauncherVersionService _launcherVersionService;
        LauncherSelfUpdateService _launcherSelfUpdateService;
        LauncherPipeService _pipeService;
        readonly PrivateFontCollection _fonts = new();
        Label _statusLabel;
        Label _launcherVersionLabel;
        Label _dashboardVersionLabel;
        ModernButton _startButton;
        CheckBox _disableGraphicsCheckBox;
        Label? _disableGraphicsDescriptionLabel;
        NotifyIcon _notifyIcon;
        /// <summary>
        /// Decides what OnFormClosing does. While false, closing hides the window to the tray. Once
        /// true, closing shuts down the dashboard and the host and disposes controls.
        /// </summary>
        bool _allowClose = false;
        readonly FoldersReference _foldersReference;
        /// <summary>
        /// This is the dashboard process from the most recent StartDashboard. It is null before the
        /// first launch or when the launch returned no process.
        /// </summary>
        Process? _dashboardProcess;
        Label _directInputLabel;
        TcpServer tcpServer;
        DirectInputService directInputService;
        LauncherSettingsService _launcherSettingsService;
        LauncherSettings _launcherSettings;
        System.ComponentModel.IContainer components;

        

        /// <summary>
        /// Order matters here. `_foldersReference` must exist before CreateUI reads the font, icon
        /// and background paths. CreateServices must run before CreateUI, because the settings
        /// checkbox and the version labels read the loaded settings and the version service.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            var versionInfo = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);
            Console.WriteLine($"ProductVersion : {versionInfo.ProductVersion}");
            Console.WriteLine($"FileVersion    : {versionInfo.FileVersion}");
            Console.WriteLine($"ProductName    : {versionInfo.ProductName}");
            Console.WriteLine($"Executable     : {Application.ExecutablePath}");
            _foldersReference = new FoldersReference();
            // The returned task is not awaited, so construction carries on while the server
            // starts.
            StartDirectInputHost();
            CreateServices();
            CreateUI();
            CreateNotifyIcon();
        }

        /// <summary>
        /// LoadFont runs first because every label and button takes `_fonts.Families[0]`. The
        /// direct input label comes after both version labels because its positioning call also
        /// moves them.
        /// </summary>
        void CreateUI()
        {
            LoadFont();
            ConfigureWindow();
            LoadBackground();
            CreateStatusLabel();
            CreateLauncherVersionLabel();
            CreateDashboardVersionLabel();
            CreateStartButton();
            CreateDirectInputLabel();
            CreatePerformanceSettings();

            // Each Resize re-anchors the three bottom labels. Other Resize handlers added later
            // recentre the status label and the start button.
            Resize += (_, _) =>
            {
                PositionBottomLabels();
            };
        }

        /// <summary>
        /// Builds the checkbox and its grey hint in the top-left corner, with the checkbox
        /// initialised from the saved setting.
        /// </summary>
        void CreatePerformanceSettings()
        {
            _disableGraphicsCheckBox = new CheckBox
            {
                AutoSize = true,
                BackColor = Color.Transparent,
                ForeColor = Color.White,
                Font = new Font(_fonts.Families[0], 10),
                Text = "Disable Graphics",
                Checked = _launcherSettings.DisableGraphics,
                Location = new Point(
                    20,
                    18
                )
            };

            _disableGraphicsCheckBox.CheckedChanged += DisableGraphicsCheckBox_CheckedChanged;

            Controls.Add(_disableGraphicsCheckBox);

            _disableGraphicsDescriptionLabel = new Label
            {
                AutoSize = true,
                BackColor = Color.Transparent,
                ForeColor = Color.FromArgb(185, 185, 185),
                Font = new Font(_fonts.Families[0], 8),
                Text = "Lower CPU/GPU usage but you can't see dashboard here only in clients",
                Location = new Point(
                    40,
                    42
                )
            };

            Controls.Add(_disableGraphicsDescriptionLabel);

            _disableGraphicsCheckBox.BringToFront();
            _disableGraphicsDescriptionLabel.BringToFront();
        }

        /// <summary>
        /// The setting is saved at once. A running dashboard is then killed, and its Exited handler
        /// stops the host, restores the window and shows the start button, so the next launch picks
        /// up the new arguments.
        /// </summary>
        void DisableGraphicsCheckBox_CheckedChanged(object? sender, EventArgs e)
        {
            _launcherSettings.DisableGraphics = _disableGraphicsCheckBox.Checked;
            _launcherSettingsService.Save(_launcherSettings);

            if (_dashboardProcess is { HasExited: false })
            {
                    _dashboardProcess.Kill();
            }
        }

        void CreateDirectInputLabel()
        {
            // It starts as offline. StartDirectInputHost and StopDirectInputHost later switch its
            // text and colour.
            _directInputLabel = new Label
            {
                ForeColor = Color.White,
                BackColor = Color.Transparent,
                AutoSize = true,
                Font = new Font(_fonts.Families[0], 10),
                Text = "● Direct Input Offline"
            };

            Controls.Add(_directInputLabel);

            // This call also positions both version labels, so they must already exist.
            PositionBottomLabels();
            _directInputLabel.BringToFront();
        }

        /// <summary>
        /// All three labels sit 15 px above the bottom edge. The launcher label is 15 px from the
        /// left, the dashboard label 15 px from the right, and the direct input label is centred.
        /// For example, a client width of 800 with a 200 px label gives X = 300.
        /// </summary>
        private void PositionBottomLabels()
        {
            _launcherVersionLabel.Location = new Point(
                15,
                ClientSize.Height -
                _launcherVersionLabel.Height -
                15
            );

            _dashboardVersionLabel.Location = new Point(
                ClientSize.Width -
                _dashboardVersionLabel.Width -
                15,
                ClientSize.Height -
                _dashboardVersionLabel.Height -
                15
            );

            _directInputLabel.Location = new Point(
                (ClientSize.Width - _directInputLabel.Width) / 2,
                ClientSize.Height -
                _directInputLabel.Height -
                15
            );
        }

        void CreateStartButton()
        {
            // The button stays hidden until a launch fails or the dashboard exits.
            _startButton = new ModernButton
            {
                Text = "▶ START IRACING DASHBOARD",
                ForeColor = Color.White,
                Font = new Font(_fonts.Families[0], 14, FontStyle.Bold),
                Visible = false
            };

            var textSize = TextRenderer.MeasureText(_startButton.Text, _startButton.Font);

            // If the text measures 320 px wide, the button is 320 + 80 = 400 px wide and 60 px
            // tall.
            _startButton.Width = textSize.Width + StatusBottomMargin;
            _startButton.Height = 60;

            // A manual start brings up a new direct input host before launching the dashboard
            // again.
            _startButton.Click += (_, _) =>
            {
                StartDirectInputHost();
                StartDashboard();
            };

            Controls.Add(_startButton);

            CenterStartButton();

            Resize += (_, _) => CenterStartButton();

            _startButton.BringToFront();
        }

        /// <summary>
        /// For example, an 800×450 client area with a 400×60 button puts it at (200, 195).
        /// </summary>
        void CenterStartButton()
        {
            _startButton.Location = new Point(
                (ClientSize.Width - _startButton.Width) / 2,
                (ClientSize.Height - _startButton.Height) / 2
            );
        }

        void CreateServices()
        {
            _launcherUpdateService = new LauncherUpdateService();
            _launcherDownloadService = new LauncherDownloadService();
            _launcherInstallationService = new LauncherInstallationService();
            _launcherVersionService = new LauncherVersionService();
            // Settings are loaded here, before any control reads DisableGraphics.
            _launcherSettingsService = new LauncherSettingsService();
            _launcherSettings = _launcherSettingsService.Load();
            _launcherSelfUpdateService = new LauncherSelfUpdateService();
        }

        /// <summary>
        /// This uses `this.Icon`, so it must run after ConfigureWindow has set the form icon.
        /// </summary>
        void CreateNotifyIcon()
        {
            _notifyIcon = new NotifyIcon
            {
                Icon = this.Icon,
                Visible = true,
                Text = "iRacing Dashboard Launcher"
            };

            // Double-clicking the tray icon and choosing the Open item do the same thing.
            _notifyIcon.DoubleClick += (_, _) => RestoreFromTray();

            var menu = new ContextMenuStrip();

            menu.Items.Add("Open", null, (_, _) =>
            {
                RestoreFromTray();
            });

            // This is the only tray path that really exits: it sets `_allowClose` before Close so
            // OnFormClosing does not just hide the window again.
            menu.Items.Add("Close", null, (_, _) =>
            {
                _allowClose = true;

                _notifyIcon.Visible = false;
                _notifyIcon.Dispose();
    
                Close();
            });

            _notifyIcon.ContextMenuStrip = menu;
        }

        /// <summary>
        /// Hides the window and drops it from the taskbar; RestoreFromTray undoes both.
        /// </summary>
        void MinimizeToTray()
        {
            Hide();

            ShowInTaskbar = false;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Any close request without `_allowClose`, including the title bar's X, is cancelled
            // and becomes a hide to the tray.
            if (!_allowClose)
            {
                e.Cancel = true;

                MinimizeToTray();

                return;
            }

            try
            {
                // The dashboard first gets a polite close request and up to 3000 ms to exit before
                // being killed. Any error in this step is swallowed so the rest of shutdown still
                // runs.
                if (_dashboardProcess is { HasExited: false })
                {
                    _dashboardProcess.CloseMainWindow();

                    if (!_dashboardProcess.WaitForExit(3000))
                    {
                        _dashboardProcess.Kill();
                    }
                }
            }
            catch
            {
            }

            // This runs before the controls are disposed, because it updates `_directInputLabel`
            // through Invoke.
            StopDirectInputHost();

            _notifyIcon.Visible = false;
            _notifyIcon.Dispose();
            _fonts.Dispose();
            _disableGraphicsCheckBox.Dispose();
            _disableGraphicsDescriptionLabel.Dispose();
            _directInputLabel.Dispose();
            _startButton.Dispose();
            _launcherVersionLabel.Dispose();
            _dashboardVersionLabel.Dispose();
            _statusLabel.Dispose();

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Each call creates a new TcpServer and a new DirectInputService that uses it. The label
        /// turns green only after `Start` completes.
        /// </summary>
        async Task StartDirectInputHost()
        {
            tcpServer = new TcpServer();

            await tcpServer.Start();

            directInputService = new DirectInputService(tcpServer);
            directInputService.Start();

            // Invoke is used because, after the await, this code may be running off the UI thread.
            Invoke(() =>
            {
                _directInputLabel.Text = "● Direct Input Ready";
                _directInputLabel.ForeColor = Color.LimeGreen;
                PositionBottomLabels();
            });
        }

        /// <summary>
        /// Hides the start button and launches the dashboard from the dashboard folder. On success
        /// it sets up status tracking and exit handling, then hides the window to the tray.
        /// </summary>
        void StartDashboard()
        {
            _startButton.Visible = false;
            string arg = "--launcher";
            // With DisableGraphics on, the arguments become "--launcher -batchmode -nographics";
            // otherwise they are just "--launcher".
            if (_launcherSettings.DisableGraphics)
            {
                arg += " -batchmode -nographics";
            }
            // запустить iracing-dashboard
            _dashboardProcess = _launcherInstallationService
                .StartDashboard(_foldersReference.DashboardFolder, arg);

            // A null process leaves the window visible with the button shown again, so the user
            // can retry.
            if (_dashboardProcess == null)
            {
                SetStatus("Failed to start iRacing DASHBOARD");
                _startButton.Visible = true;
                return;
            }

            SetStatus("Starting iRacing DASHBOARD...");

            // подождать 1-2 секунды

            Task.Run(async () =>
            {
                // After one second the status changes to "Running", but only if the process is
                // still alive. A process that has already exited keeps the status set by the
                // Exited handler.
                await Task.Delay(1000);

                if (_dashboardProcess is { HasExited: false })
                {
                    Invoke(() =>
                    {
                        SetStatus("iRacing DASHBOARD Running");
                    });
                }
            });

            // подписаться на закрытие процесса

            _dashboardProcess.EnableRaisingEvents = true;

            // The Exited event fires only because EnableRaisingEvents is set above. It is raised
            // off the UI thread, which is why the UI work goes through Invoke.
            _dashboardProcess.Exited += (_, _) =>
            {
                // Closing the launcher ends the dashboard and stops the host itself.
                if (_allowClose)
                    return;

                StopDirectInputHost();
                Invoke(() =>
                {
                    RestoreFromTray();

                    SetStatus("iRacing DASHBOARD Closed");
                    _startButton.Visible = true;
                });
            };

            // On success the launcher leaves only the tray icon visible while the dashboard runs.
            MinimizeToTray();
        }

        /// <summary>
        /// The null-conditional calls cover the case where the host objects have not been assigned
        /// yet. The label update is marshalled with Invoke, so this method can be called from the
        /// process Exited thread.
        /// </summary>
        void StopDirectInputHost()
        {
            directInputService?.Stop();
            tcpServer?.Stop();
            Invoke(() =>
            {
                _directInputLabel.Text = "● Direct Input Offline";
                _directInputLabel.ForeColor = Color.White;
                PositionBottomLabels();
            });
        }

        void RestoreFromTray()
        {
            Show();

            // The window state is reset to Normal so the restore also works if the window was
            // minimised before it was hidden.
            WindowState = FormWindowState.Normal;

            ShowInTaskbar = true;

            Activate();
        }

        /// <summary>
        /// Called after a dashboard install so the bottom-right label shows the newly saved
        /// version. "--" is shown when no version is recorded.
        /// </summary>
        void RefreshDashboardVersion()
        {
            var dashboardVersion = _launcherVersionService
                .GetDashboardVersion() ?? "--";

            _dashboardVersionLabel.Text = $"iRacing DASHBOARD v{dashboardVersion}";

            PositionDashboardVersionLabel();
        }

        void CreateLauncherVersionLabel()
        {
            _launcherVersionLabel = new Label
            {
                ForeColor = Color.White,
                BackColor = Color.Transparent,
                AutoSize = true,
                Font = new Font(_fonts.Families[0], 10),
                Text = $"Launcher v{_launcherVersionService.GetLauncherVersion()}"
            };

            Controls.Add(_launcherVersionLabel);

            // The X and Y come from the label's auto-sized height and the current client height.
            PositionLauncherVersionLabel();
            _launcherVersionLabel.BringToFront();
        }

        void CreateDashboardVersionLabel()
        {
            _dashboardVersionLabel = new Label
            {
                ForeColor = Color.White,
                BackColor = Color.Transparent,
                AutoSize = true,
                Font = new Font(_fonts.Families[0], 10)
            };

            // A null version falls back to "--", which gives the text "iRacing DASHBOARD v--".
            var dashboardVersion = _launcherVersionService
                .GetDashboardVersion() ?? "--";

            _dashboardVersionLabel.Text = $"iRacing DASHBOARD v{dashboardVersion}";

            Controls.Add(_dashboardVersionLabel);

            PositionDashboardVersionLabel();
            _dashboardVersionLabel.BringToFront();
        }

        private void PositionLauncherVersionLabel()
        {
            _launcherVersionLabel.Location = new Point(
                15,
                ClientSize.Height -
                _launcherVersionLabel.Height -
                15
            );
        }

        private void PositionDashboardVersionLabel()
        {
            _dashboardVersionLabel.Location = new Point(
                ClientSize.Width -
                _dashboardVersionLabel.Width -
                15,
                ClientSize.Height -
                _dashboardVersionLabel.Height -
                15
            );
        }

        /// <summary>
        /// This touches controls directly, so callers running off the UI thread wrap it in Invoke,
        /// as the download and process callbacks do.
        /// </summary>
        public void SetStatus(string status)
        {
            _statusLabel.Text = status;
            CenterStatusLabel();
        }

        void CreateStatusLabel()
        {
            _statusLabel = new Label
            {
                Text = "Checking Updates...",
                ForeColor = Color.White,
                BackColor = Color.Transparent,
                AutoSize = true,
                Font = new Font(_fonts.Families[0], 18, FontStyle.Bold)
            };

            Controls.Add(_statusLabel);

            CenterStatusLabel();

            Resize += (_, _) => CenterStatusLabel();

            _statusLabel.BringToFront();
        }

        /// <summary>
        /// The label is centred horizontally and its top edge sits 80 px above the bottom. With a
        /// 450 px client height, that puts the label at Y = 370.
        /// </summary>
        private void CenterStatusLabel()
        {
            _statusLabel.Location = new Point(
                (ClientSize.Width - _statusLabel.Width) / 2,
                ClientSize.Height - StatusBottomMargin);
        }

        void LoadFont()
        {
            // The font file is loaded into a private collection. It is not installed system-wide,
            // so controls must reference `_fonts.Families[0]` explicitly.
            _fonts.AddFontFile(_foldersReference.FontPath);
        }

        /// <summary>
        /// This is async void, so any exception from the update flow is caught here and shown as a
        /// status message instead of escaping. That includes the "Updater was not extracted"
        /// exception.
        /// </summary>
        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);

            try
            {
                await CheckVersion();
            }
            catch
            {
                SetStatus("Failed to check updates");
            }
        }

        /// <summary>
        /// A launcher update takes priority: after trying it, this method returns whatever the
        /// result, so the dashboard is not started in the same run. A failed dashboard download
        /// also stops the flow.
        /// </summary>
        async Task CheckVersion()
        {
            SetStatus("Checking Updates...");

            var version = await _launcherUpdateService.GetVersionInfo();
            // Makes sure the download folder exists before any zip path inside it is used.
            Directory.CreateDirectory(_foldersReference.DownloadFolder);

            if (NeedsLauncherUpdate(version.Launcher.Version))
            {
                await UpdateLauncher(version.Launcher);
                return;
            }
            if (NeedsDashboardUpdate(version.Dashboard.Version))
            {
                var success = await UpdateDashboard(version.Dashboard);

                if (!success)
                    return;
            }

            await StartDashboardAfterCheck();
        }

        bool NeedsLauncherUpdate(string latestVersion)
        {
            var currentVer = _launcherVersionService.GetLauncherVersion();
            // The check is plain string inequality, so any difference triggers an update, even
            // when the remote version is older.
            return currentVer != latestVersion;
        }

        bool NeedsDashboardUpdate(string latestVersion)
        {
            var exePath = _foldersReference.DashboardExePath;

            // A missing executable forces an install, whatever version is recorded.
            if (!File.Exists(exePath))
                return true;

            var currentVer = _launcherVersionService.GetDashboardVersion();

            return currentVer != latestVersion;
        }

        async Task<bool> UpdateDashboard(ComponentVersion dashboard)
        {
            var oldVersion = _launcherVersionService.GetDashboardVersion();

            // A null or blank recorded version counts as a fresh install, which only changes the
            // status wording.
            var isInstall = string.IsNullOrWhiteSpace(oldVersion);

            SetStatus(
                isInstall
                    ? $"Downloading iRacing Dashboard v{dashboard.Version}..."
                    : $"Updating iRacing Dashboard to v{dashboard.Version}..."
            );

            var zipPath = _foldersReference.ZipPath(dashboard.Version);

            try
            {
                // Progress is reported from the download loop, so each status update is marshalled
                // to the UI thread.
                await _launcherDownloadService.DownloadFile(
                    dashboard.DownloadUrl,
                    zipPath,
                    (progress) =>
                    {
                        Invoke(() =>
                        {
                            SetStatus($"Downloading... {progress}%");
                        });
                    }
                );
            }
            catch
            {
                SetStatus("Failed to download update");
                return false;
            }

            SetStatus("Extracting files...");

            // The old dashboard folder is removed before extraction so no files from the previous
            // build remain.
            if (Directory.Exists(_foldersReference.DashboardFolder))
                Directory.Delete(_foldersReference.DashboardFolder, true);

            _launcherInstallationService.ExtractZip(
                zipPath,
                _foldersReference.DashboardFolder
            );

            if (File.Exists(zipPath))
                File.Delete(zipPath);

            // The version is recorded only after extraction succeeds. An exception in extraction
            // skips this step and reaches OnShown's catch.
            _launcherVersionService
                .SaveDashboardVersion(dashboard.Version);

            RefreshDashboardVersion();

            return true;
        }

        async Task<bool> UpdateLauncher(ComponentVersion launcher)
        {
            // The launcher cannot replace its own running files. Instead, it extracts the new
            // build to a separate folder and hands the swap to a separate updater process.
            SetStatus($"Updating Launcher to v{launcher.Version}...");

            try
            {
                await _launcherDownloadService.DownloadFile(
                    launcher.DownloadUrl,
                    _foldersReference.LauncherZipPath,
                    progress =>
                    {
                        Invoke(() => SetStatus($"Downloading Launcher... {progress}%"));
                    }
                );
            }
            catch
            {
                SetStatus("Failed to download Launcher");
                return false;
            }

            SetStatus("Extracting Launcher...");

            if (Directory.Exists(_foldersReference.LauncherUpdateFolder))
                Directory.Delete(_foldersReference.LauncherUpdateFolder, true);

            _launcherInstallationService.ExtractZip(
                _foldersReference.LauncherZipPath,
                _foldersReference.LauncherUpdateFolder
            );

            _launcherSelfUpdateService.ExtractUpdater(_foldersReference);

            // This exception leaves the method and is reported by OnShown as "Failed to check
            // updates".
            if (!File.Exists(_foldersReference.UpdaterExePath))
                throw new Exception("Updater was not extracted.");

            // The updater gets this process's ID and both folder paths (see StartUpdater). The
            // launcher closes right after, so the updater can overwrite its files.
            _launcherSelfUpdateService.StartUpdater(
                _foldersReference.UpdaterExePath,
                _foldersReference.LauncherFolder,
                _foldersReference.LauncherUpdateFolder
            );

            // Setting `_allowClose` makes the Close below a real shutdown rather than a hide to
            // the tray.
            _allowClose = true;
            Close();

            return true;
        }

        async Task StartDashboardAfterCheck()
        {
            SetStatus("Starting iRacing DASHBOARD...");

            // This one-second pause keeps the "Starting" status on screen before the launch.
            await Task.Delay(1000);
            // The pipe service is created only on this automatic path, not on a manual start from
            // the button.
            _pipeService = new LauncherPipeService();
            _pipeService.Start();
            StartDashboard();

            MinimizeToTray();
        }

        void ConfigureWindow()
        {
            Text = "iRacing Dashboard Launcher";

            // These are the outer window dimensions. They replace the size set in
            // InitializeComponent, and the fixed border prevents resizing by dragging.
            Width = 900;
            Height = 506;

            FormBorderStyle = FormBorderStyle.FixedSingle;

            MaximizeBox = false;

            StartPosition = FormStartPosition.CenterScreen;

            DoubleBuffered = true;

            Icon = new Icon(_foldersReference.IconPath);
        }

        void LoadBackground()
        {
            // The image is stretched to the client area, so its proportions follow the window's.
            BackgroundImage = Image.FromFile(_foldersReference.BackgroundPath);

            BackgroundImageLayout = ImageLayout.Stretch;
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here. The launcher's own controls, tray icon
            // and fonts are disposed in OnFormClosing.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// This sets a default 800×450 client size and a placeholder title, both of which
        /// ConfigureWindow later overwrites.
        /// </summary>
        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Text = "Form1";
        }
    }
