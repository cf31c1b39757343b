/*
 * Builds the main window's startup state and the overlay grids drawn over the live-view image, and
 * passes aperture and shutter-speed choices on to the connected device. The Loaded handler copies
 * persisted settings into AppOptions.CurrentSetting and the controls, probes the registry and the
 * application folder, hooks the window procedure for USB notifications and fills LVGridBrushList
 * before it connects. createLVGrid reads the grid type and the scaled live-view size from those
 * settings and dispatches to one of four builders. Each builder clears LVGrid and draws lines
 * centred on LVGrid's actual size, with brushes taken from the shared list. The combo-box handlers
 * write an index to _mtpDevice only when it differs from the device's current value.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;
using System.Reflection;
using RemoteAssistant.Properties;

namespace RemoteAssistant {
  public partial class MainWindow : Window {
    /// <summary>
    /// Runs once the window is loaded. By then the native window handle exists, which the
    /// HwndSource hook further down needs. The ordering below matters: LVGridBrushList must be
    /// filled before any grid builder indexes it, and the device is only connected at the very end,
    /// after the controls have been restored.
    /// </summary>
    private void MainWindow01_Loaded(object sender, RoutedEventArgs e) {
      // A negative stored coordinate leaves the default placement in place. The same rule is
      // applied to the post-view window's left, top, width and height.
      if (Settings.Default.MainWindow_Left >= 0) Left = Settings.Default.MainWindow_Left;
      if (Settings.Default.MainWindow_Top >= 0) Top = Settings.Default.MainWindow_Top;
      // Copies each persisted option into AppOptions.CurrentSetting, which the grid builders and
      // other handlers read from then on.
      AppOptions.CurrentSetting.IsLinkDCU5 = Settings.Default.ViewImgByDCU5;
      AppOptions.CurrentSetting.IsDispLVGrid = Settings.Default.IsDispLVGrid;
      AppOptions.CurrentSetting.SpaceOfLVGrid = Settings.Default.LVGridSpace;
      AppOptions.CurrentSetting.TypeOfLVGrid = Settings.Default.TypeOfLVGrid;
      AppOptions.CurrentSetting.ScaleIntervalOfLVGrid = Settings.Default.LVGridScaleInterval;
      AppOptions.CurrentSetting.IsShowPostViewWindow = Settings.Default.IsShowPostViewWindow;
      AppOptions.CurrentSetting.LVGridColorIndex = Settings.Default.LVGridColorIndex;
      AppOptions.CurrentSetting.IsReleaseWithAf = Settings.Default.IsReleaseWithAF;
      AppOptions.CurrentSetting.IsUseBulbTimer = Settings.Default.IsUseBulbTimer;
      AppOptions.CurrentSetting.IsAutoCreateSubFolder = Settings.Default.IsAutoSubFolder;
      AppOptions.CurrentSetting.RuleOfCreateSubFolder = Settings.Default.RuleOfSubFolder;
      // An empty stored base name falls back to the localized default from the resources.
      if (Settings.Default.SubFolderBaseName != "") {
        AppOptions.CurrentSetting.SubFolderBaseName = Settings.Default.SubFolderBaseName;
      } else {
        AppOptions.CurrentSetting.SubFolderBaseName = Properties.Resources.TbxDefaultSubFolderBaseName;
      }
      AppOptions.CurrentSetting.NumberOfDigitsOfSubFolderNumber = Settings.Default.SubFolderDigits;
      AppOptions.CurrentSetting.ShowApertureFixBtn = Settings.Default.ShowApertureFixBtn;
      // Only the Middle size state is restored here; any other stored value keeps the window's
      // initial layout.
      if (Settings.Default.MainWindowState == (int)AppWindowSizeState.Middle) {
        ChangeMainWindowState((int)AppWindowSizeState.Middle); }
      // Opens the machine hive in the view that matches the OS bitness. A missing key makes
      // OpenSubKey return null, and the GetValue call on it then throws, so the catch turns any
      // failure into _pathOfDcu5 = null.
      try {
        RegistryKey localMachineReg;
        if (Environment.Is64BitOperatingSystem) {
          localMachineReg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
        } else {
          localMachineReg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        }
        // Both keys are disposed when the lookup finishes, whether it succeeds or throws.
        using (localMachineReg)
        using (var velravoDCU5Reg = localMachineReg.OpenSubKey(@"SOFTWARE\VELRAVO\Digital Camera Utility 5"))
          _pathOfDcu5 = (string)velravoDCU5Reg.GetValue("Path");
      } catch {
        _pathOfDcu5 = null;
      }
      // Reads the framework "Release" value from the 32-bit view. _isDotNet451Later becomes true
      // only when the key and value exist and the value reaches the threshold; otherwise it keeps
      // its prior value.
      using (var localMachine32Reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
      using (var ndpReg = localMachine32Reg.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
        if((ndpReg != null) && (ndpReg.GetValue("Release") != null) && ((int)ndpReg.GetValue("Release") >= 378675)) { _isDotNet451Later = true; }
      // The application folder is taken from the running assembly's location, and the external
      // viewer is expected as a file directly inside it.
      _appDir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      _outerViewerPath = System.IO.Path.Combine(_appDir, "ITViewer.exe");
      // Records whether the viewer executable is present, so later code can check
      // _existOuterViewer instead of probing the disk again.
      _existOuterViewer = File.Exists(_outerViewerPath);
      ConstructImageList();
      // The System.Threading.Timer constructor with only a callback creates a timer that does not
      // fire until Change is called on it.
      ReleaseBtnPressDelayDelegate = ReleaseBtnPressTimerCallback;
      ReleaseBtnPressDelayTimer = new Timer(ReleaseBtnPressDelayDelegate);
      // Attaches WndProc to this window's message loop and registers the same handle for USB
      // device notifications, so device arrival and removal messages reach WndProc.
      HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
      source.AddHook(WndProc);
      RegisterUsbDeviceNotification(source.Handle);
      // The save folder is restored only if one was saved earlier; otherwise _saveFolder keeps its
      // initial value, which is shown in the text box below.
      if (Settings.Default.FolderSaved) _saveFolder = Settings.Default.SaveFolder;
      if (Settings.Default.MainWindow_Left > 0) { 
        Left = Settings.Default.MainWindow_Left;
        Top = Settings.Default.MainWindow_Top;
      }
      RawAcquisitionSw.IsChecked = Settings.Default.IsRAWSaving;
      JpegAcquisitionSw.IsChecked = Settings.Default.IsJPEGSaving;
      TiffAcquisitionSw.IsChecked = Settings.Default.IsTIFFSaving;
      SD1WritingModeChk.IsChecked = Settings.Default.IsSD1Writing;
      SD2WritingModeChk.IsChecked = Settings.Default.IsSD2Writing;
      TouchAFSwitchCbx.SelectedIndex = Settings.Default.TouchAFMode;
      SaveFolderTbx.Text = _saveFolder;
      SaveFolderTbx.ToolTip = _saveFolder;
      // Attaches the rotation transforms to the live-view and post-view elements, so later
      // rotation changes only need to update these transform objects.
      LVCanvas.RenderTransform = LVPanelRotation;
      LiveViewImg.RenderTransform = LVImageRotation;
      LiveViewImg.Source = null;
      LiveViewImg.Visibility = System.Windows.Visibility.Visible;
      // The post-view panel and the live-view control tabs start hidden until a device supplies
      // content.
      PostViewPanel.Visibility = System.Windows.Visibility.Hidden;
      PostViewPanel.Margin = PostViewMargin;
      PostViewPanel.RenderTransform = PostViewPanelRotation;
      PostViewImg.RenderTransform = PostViewImageRotation;
      ResizeBtn.IsEnabled = true;
      AFAreaBdr.Visibility = System.Windows.Visibility.Hidden;
      LvControlTab.Visibility = System.Windows.Visibility.Hidden;
      CompositionAdjTi.Visibility = System.Windows.Visibility.Hidden;
      // The post-view window is owned by the main window and gets its last saved placement and
      // window state, but it is not shown here.
      PVWindow = new PostViewWindow {Owner = this};
      if (Settings.Default.PostViewWindow_Left >= 0) PVWindow.Left = Settings.Default.PostViewWindow_Left;
      if (Settings.Default.PostViewWindow_Top >= 0) PVWindow.Top = Settings.Default.PostViewWindow_Top;
      if (Settings.Default.PostViewWindow_Width >= 0) PVWindow.Width = Settings.Default.PostViewWindow_Width;
      if (Settings.Default.PostViewWindow_Height >= 0) PVWindow.Height = Settings.Default.PostViewWindow_Height;
      PVWindow.WindowState = Settings.Default.PostViewWindow_WindowState;

      // Holds 22 brushes. Entries 0–10 are half-transparent (alpha 128) and entries 11–21 repeat
      // the same eleven colours fully opaque. The builders use LVGridColorIndex for the
      // translucent brush and LVGridColorIndex + 11 for the opaque one, so the index must lie in
      // 0–10.
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(128, 128, 128, 128)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(128, 192, 192, 192)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(128, 211, 211, 211)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(128, 255, 255, 255)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(128, 000, 000, 000)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(128, 255, 000, 000)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(128, 000, 255, 000)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(128, 000, 000, 255)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(128, 000, 255, 255)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(128, 255, 000, 255)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(128, 255, 255, 000)));
      // Second half, opaque: entry i + 11 is the opaque version of entry i.
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(255, 128, 128, 128)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(255, 192, 192, 192)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(255, 211, 211, 211)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(255, 000, 000, 000)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(255, 255, 000, 000)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(255, 000, 255, 000)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(255, 000, 000, 255)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(255, 000, 255, 255)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(255, 255, 000, 255)));
      LVGridBrushList.Add(new SolidColorBrush(Color.FromArgb(255, 255, 255, 000)));
      // The handler is kept in a field, so the delegate subscribed to DisplayChanged is the same
      // instance held in _bulbTimerTicked.
      _bulbTimerTicked = BulbTimerTicked;
      DisplayChanged += _bulbTimerTicked;
      ApertureKeepBtn.Visibility = Visibility.Collapsed;
      WBColorTempBtn.Visibility = Visibility.Collapsed;
      CIDetailsBtn.Visibility = Visibility.Collapsed;
      PreviewBtn.Visibility = Visibility.Collapsed;
      // Shows the disconnected UI first. ConnectDevice(false) then tries the device with the
      // controls already in their restored state.
      ShowDisconnectedState();
      ConnectDevice(false);
    }

    /// <summary>
    /// Scales the device's active live-view size by _lvSizeRatio and draws the grid selected in the
    /// settings. Both values are truncated to int before drawing. Any other TypeOfLVGrid value
    /// leaves LVGrid unchanged.
    /// </summary>
    private void createLVGrid() {
      var w = _lvSizeRatio * _mtpDevice.LVActiveWidth;
      var h = _lvSizeRatio * _mtpDevice.LVActiveHeight;
      switch (AppOptions.CurrentSetting.TypeOfLVGrid) {
        case Defines.GridTypeNormal:createLVGrid1((int) w, (int) h); 
          break;
        case Defines.GridTypeGoldenSection:
          // The golden-section type picks its layout by aspect ratio. For example, 640×480 (1.33)
          // uses createLVGrid2, and 720×480 (1.5) uses createLVGrid4.
          if (w/h < 1.4) {
            createLVGrid2((int) w, (int) h); 
          } else {
            createLVGrid4((int) w, (int) h);
          }
          break;
        case Defines.GridTypeScale:
          createLVGrid3((int) w, (int) h);
          break;
      }
    }

    /// <summary>
    /// Draws evenly spaced lines outward from the centre of LVGrid, limited to the lvWidth ×
    /// lvHeight area centred in it. SpaceOfLVGrid must be positive, or the loops never end.
    /// </summary>
    private void createLVGrid1(int lvWidth, int lvHeight) {
      // The "light" brush is the opaque twin of the translucent "dark" brush.
      var lightBrush = LVGridBrushList[AppOptions.CurrentSetting.LVGridColorIndex+11];
      var darkBrush = LVGridBrushList[AppOptions.CurrentSetting.LVGridColorIndex];
      LVGrid.Children.Clear();
      // Steps right from the centre while staying inside the right edge. For example, with
      // ActualWidth 800, lvWidth 640 and spacing 100, this loop draws at x = 400, 500, 600 and 700
      // (all below 720). The leftward loop then draws at 400, 300, 200 and 100 (all above 80).
      for (var x = (int)(LVGrid.ActualWidth / 2); x < (LVGrid.ActualWidth + lvWidth) / 2; 
                  x += AppOptions.CurrentSetting.SpaceOfLVGrid) {
        var line = new Path { Data = new LineGeometry(new Point(x, (LVGrid.ActualHeight - lvHeight) / 2),
                                                      new Point(x, (LVGrid.ActualHeight + lvHeight) / 2)),
                              Stroke = darkBrush, StrokeThickness = 1};
        LVGrid.Children.Add(line);
      }
      // The first line of the leftward loop is the centre line again. It is redrawn on top with
      // the opaque brush, and then the loop switches back to the translucent brush.
      darkBrush = lightBrush;
      for (var x = (int)(LVGrid.ActualWidth / 2); x > (LVGrid.ActualWidth - lvWidth) / 2;
                  x -= AppOptions.CurrentSetting.SpaceOfLVGrid) {
        var line = new Path { Data = new LineGeometry(new Point(x, (LVGrid.ActualHeight - lvHeight) / 2),
                                                      new Point(x, (LVGrid.ActualHeight + lvHeight) / 2)),
                              Stroke = darkBrush, StrokeThickness = 1};
        LVGrid.Children.Add(line);
        if (x != 0) darkBrush = LVGridBrushList[AppOptions.CurrentSetting.LVGridColorIndex];
      }
      // Horizontal lines follow the same pattern: downward from the centre with the current brush,
      // then upward starting with an opaque centre line.
      for (var y = (int)(LVGrid.ActualHeight / 2); y < (LVGrid.ActualHeight + lvHeight) / 2;
                  y += AppOptions.CurrentSetting.SpaceOfLVGrid) {
        var line = new Path { Data = new LineGeometry(new Point((LVGrid.ActualWidth - lvWidth) / 2, y),
                                                      new Point((LVGrid.ActualWidth + lvWidth) / 2, y)),
                              Stroke = darkBrush, StrokeThickness = 1};
        LVGrid.Children.Add(line);
      }
      darkBrush = lightBrush;
      for (var y = (int)(LVGrid.ActualHeight / 2); y > (LVGrid.ActualHeight - lvHeight) / 2;
                  y -= AppOptions.CurrentSetting.SpaceOfLVGrid) {
        var line = new Path { Data = new LineGeometry(new Point((LVGrid.ActualWidth - lvWidth) / 2, y),
                                                      new Point((LVGrid.ActualWidth + lvWidth) / 2, y)),
                              Stroke = darkBrush, StrokeThickness = 1};
        LVGrid.Children.Add(line);
        if (y != 0) darkBrush = LVGridBrushList[AppOptions.CurrentSetting.LVGridColorIndex];
      }
    }

    /// <summary>
    /// Splits the area with two vertical and two horizontal lines at about 27.6% and 72.4% of each
    /// side, and adds both corner-to-corner diagonals, all 2 px thick.
    /// </summary>
    private void createLVGrid2(int lvWidth, int lvHeight) {
      var darkBrush = LVGridBrushList[AppOptions.CurrentSetting.LVGridColorIndex];
      Path line;
      // ratio is (3 + √5) / 2 ≈ 2.618, so the first cut falls at 1 / 3.618 of the side and the
      // second at 2.618 / 3.618.
      var ratio = (3 + Math.Sqrt(5)) / 2;
      var x1 = (int)((LVGrid.ActualWidth - lvWidth) / 2);
      // For example, with lvWidth 640 the offsets from x1 are 640 / 3.618 ≈ 176.9 → 176 and 640 ×
      // 2.618 / 3.618 ≈ 463.1 → 463.
      var x2 = x1 + (int)(lvWidth / (ratio + 1));
      var x3 = x1 + (int)(lvWidth * ratio / (ratio + 1));
      var x4 = (int)((LVGrid.ActualWidth + lvWidth) / 2);
      var y1 = (int)((LVGrid.ActualHeight - lvHeight) / 2);
      var y2 = y1 + (int)(lvHeight / (ratio + 1));
      var y3 = y1 + (int)(lvHeight * ratio / (ratio + 1));
      var y4 = (int)((LVGrid.ActualHeight + lvHeight) / 2);
      LVGrid.Children.Clear();
      // The two diagonals join opposite corners of the centred area.
      line = new Path { Data = new LineGeometry(new Point(x1, y1), new Point(x4, y4)), Stroke = darkBrush, StrokeThickness = 2};
      LVGrid.Children.Add(line);
      line = new Path { Data = new LineGeometry(new Point(x1, y4), new Point(x4, y1)), Stroke = darkBrush, StrokeThickness = 2};
      LVGrid.Children.Add(line);
      line = new Path { Data = new LineGeometry(new Point(x2, y1), new Point(x2, y4)), Stroke = darkBrush, StrokeThickness = 2};
      LVGrid.Children.Add(line);
      line = new Path { Data = new LineGeometry(new Point(x3, y1), new Point(x3, y4)), Stroke = darkBrush, StrokeThickness = 2};
      LVGrid.Children.Add(line);
      line = new Path { Data = new LineGeometry(new Point(x1, y2), new Point(x4, y2)), Stroke = darkBrush, StrokeThickness = 2};
      LVGrid.Children.Add(line);
      line = new Path { Data = new LineGeometry(new Point(x1, y3), new Point(x4, y3)), Stroke = darkBrush, StrokeThickness = 2};
      LVGrid.Children.Add(line);
    }

    /// <summary>
    /// Draws opaque centre cross-hairs, 2 px thick, with tick marks along them every
    /// ScaleIntervalOfLVGrid pixels. Each run of ticks starts at the centre and moves outward in
    /// one direction. The interval must be positive, or the loops never end.
    /// </summary>
    private void createLVGrid3(int lvWidth, int lvHeight) {
      var lightBrush = LVGridBrushList[AppOptions.CurrentSetting.LVGridColorIndex + 11];
      var darkBrush = LVGridBrushList[AppOptions.CurrentSetting.LVGridColorIndex];
      LVGrid.Children.Clear();
      // scaleSize is half the length of a short tick. Long ticks are twice that length and use the
      // opaque brush.
      var vLine = new Path { Data = new LineGeometry(new Point((int)(LVGrid.ActualWidth / 2), (int)((LVGrid.ActualHeight - lvHeight) / 2)),
                                                    new Point((int)(LVGrid.ActualWidth / 2), (int)((LVGrid.ActualHeight + lvHeight) / 2))),
                            Stroke = lightBrush, StrokeThickness = 2 };
      LVGrid.Children.Add(vLine);
      var hLine = new Path { Data = new LineGeometry(new Point((int)((LVGrid.ActualWidth - lvWidth) / 2), (int)(LVGrid.ActualHeight / 2)),
                                                    new Point((int)((LVGrid.ActualWidth + lvWidth) / 2), (int)(LVGrid.ActualHeight / 2))),
                            Stroke = lightBrush, StrokeThickness = 2 };
      LVGrid.Children.Add(hLine);

      // count makes every sixth tick long. Ticks 0–4 are short; tick 5 is long and resets count.
      // For example, with an interval of 10, long ticks sit 50, 110 and 170 px from the centre.
      var count = 0;
      for (var x = (int)(LVGrid.ActualWidth / 2);
           x < (LVGrid.ActualWidth + lvWidth) / 2;
           x += AppOptions.CurrentSetting.ScaleIntervalOfLVGrid) {
        // The first tick (count 0) falls on the centre itself and is drawn short.
        if (count != 5) {
          vLine = new Path {
              Data = new LineGeometry(new Point(x, (int)(LVGrid.ActualHeight / 2) - scaleSize),
                                      new Point(x, (int)(LVGrid.ActualHeight / 2) + scaleSize)),
              Stroke = darkBrush, StrokeThickness = 1
          };
          count++;
        } else {
          vLine = new Path {
              Data = new LineGeometry(new Point(x, (int)(LVGrid.ActualHeight / 2) - scaleSize * 2),
                                      new Point(x, (int)(LVGrid.ActualHeight / 2) + scaleSize * 2)),
              Stroke = lightBrush, StrokeThickness = 1
          };
          count = 0;
        }
        LVGrid.Children.Add(vLine);
      }
      // count is reset before each direction, so long ticks fall at the same distances on both
      // sides of the centre.
      count = 0;
      for (var x = (int)(LVGrid.ActualWidth / 2);
           x > (LVGrid.ActualWidth - lvWidth) / 2;
           x -= AppOptions.CurrentSetting.ScaleIntervalOfLVGrid) {
        if (count != 5) {
          vLine = new Path {
              Data = new LineGeometry(new Point(x, (int)(LVGrid.ActualHeight / 2) - scaleSize),
                                      new Point(x, (int)(LVGrid.ActualHeight / 2) + scaleSize)),
              Stroke = darkBrush, StrokeThickness = 1
          };
          count++;
        } else {
          vLine = new Path {
              Data = new LineGeometry(new Point(x, (int)(LVGrid.ActualHeight / 2) - scaleSize * 2),
                                      new Point(x, (int)(LVGrid.ActualHeight / 2) + scaleSize * 2)),
              Stroke = lightBrush, StrokeThickness = 1
          };
          count = 0;
        }
        LVGrid.Children.Add(vLine);
      }
      count = 0;
      // These ticks lie on the vertical centre line.
      for (var y = (int)(LVGrid.ActualHeight / 2);
           y < (LVGrid.ActualHeight + lvHeight) / 2;
           y += AppOptions.CurrentSetting.ScaleIntervalOfLVGrid) {
        if (count != 5) {
          hLine = new Path {
              Data = new LineGeometry(new Point((int)(LVGrid.ActualWidth / 2) - scaleSize, y),
                                      new Point((int)(LVGrid.ActualWidth / 2) + scaleSize, y)),
              Stroke = darkBrush, StrokeThickness = 1
          };
          count++;
        } else {
          hLine = new Path {
              Data = new LineGeometry(new Point((int)(LVGrid.ActualWidth / 2) - scaleSize * 2, y),
                                      new Point((int)(LVGrid.ActualWidth / 2) + scaleSize * 2, y)),
              Stroke = lightBrush, StrokeThickness = 1
          };
          count = 0;
        }
        LVGrid.Children.Add(hLine);
      }
      count = 0;
      for (var y = (int)(LVGrid.ActualHeight / 2);
           y > (LVGrid.ActualHeight - lvHeight) / 2;
           y -= AppOptions.CurrentSetting.ScaleIntervalOfLVGrid) {
        if (count != 5) {
          hLine = new Path {
              Data = new LineGeometry(new Point((int)(LVGrid.ActualWidth / 2) - scaleSize, y),
                                      new Point((int)(LVGrid.ActualWidth / 2) + scaleSize, y)),
              Stroke = darkBrush, StrokeThickness = 1
          };
          count++;
        } else {
          hLine = new Path {
              Data = new LineGeometry(new Point((int)(LVGrid.ActualWidth / 2) - scaleSize * 2, y),
                                      new Point((int)(LVGrid.ActualWidth / 2) + scaleSize * 2, y)),
              Stroke = lightBrush, StrokeThickness = 1
          };
          count = 0;
        }
        LVGrid.Children.Add(hLine);
      }
    }

    /// <summary>
    /// Used for golden-section grids when the aspect ratio is 1.4 or more. It has the same layout
    /// of two diagonals and four lines as createLVGrid2, but the cuts sit at 12/39 and 27/39 of the
    /// width and at 8/26 and 18/26 of the height.
    /// </summary>
    private void createLVGrid4(int lvWidth, int lvHeight) {
      var darkBrush = LVGridBrushList[AppOptions.CurrentSetting.LVGridColorIndex];
      Path line;
      var x1 = (int)((LVGrid.ActualWidth - lvWidth) / 2);
      // For example, with lvWidth 960 the offsets from x1 are 960 × 12 / 39 ≈ 295.4 → 295 and 960
      // × 27 / 39 ≈ 664.6 → 664.
      var x2 = x1 + (int)(lvWidth * 12.0 / 13 / 3);
      var x3 = x1 + (int)(lvWidth * 27.0 / 13 / 3);
      var x4 = (int)((LVGrid.ActualWidth + lvWidth) / 2);
      var y1 = (int)((LVGrid.ActualHeight - lvHeight) / 2);
      // For example, with lvHeight 640 the offsets from y1 are 640 × 8 / 26 ≈ 196.9 → 196 and 640
      // × 18 / 26 ≈ 443.1 → 443.
      var y2 = y1 + (int)(lvHeight * 8.0 / 13 / 2);
      var y3 = y1 + (int)(lvHeight * 18.0 / 13 / 2);
      var y4 = (int)((LVGrid.ActualHeight + lvHeight) / 2);
      LVGrid.Children.Clear();
      line = new Path { Data = new LineGeometry(new Point(x1, y1), new Point(x4, y4)), Stroke = darkBrush, StrokeThickness = 2 };
      LVGrid.Children.Add(line);
      line = new Path { Data = new LineGeometry(new Point(x1, y4), new Point(x4, y1)), Stroke = darkBrush, StrokeThickness = 2 };
      LVGrid.Children.Add(line);
      line = new Path { Data = new LineGeometry(new Point(x2, y1), new Point(x2, y4)), Stroke = darkBrush, StrokeThickness = 2 };
      LVGrid.Children.Add(line);
      line = new Path { Data = new LineGeometry(new Point(x3, y1), new Point(x3, y4)), Stroke = darkBrush, StrokeThickness = 2 };
      LVGrid.Children.Add(line);
      line = new Path { Data = new LineGeometry(new Point(x1, y2), new Point(x4, y2)), Stroke = darkBrush, StrokeThickness = 2 };
      LVGrid.Children.Add(line);
      line = new Path { Data = new LineGeometry(new Point(x1, y3), new Point(x4, y3)), Stroke = darkBrush, StrokeThickness = 2 };
      LVGrid.Children.Add(line);
    }
    #region Shutter Speed 
    /// <summary>
    /// Writes the selected shutter-speed index to the device. It does nothing while disconnected or
    /// when nothing is selected (-1). Skipping a write when the value is already equal avoids
    /// sending the same index back to the device.
    /// </summary>
    private void ShutterSpeedCbx_ValueChanged() {
      if (!IsConnected) return;
      if (ShutterSpeedCbx.SelectedIndex == -1) { return; }
      if (_mtpDevice.TvCurrentIndex != ShutterSpeedCbx.SelectedIndex) {
        _mtpDevice.TvCurrentIndex = ShutterSpeedCbx.SelectedIndex;
      }
    }
    #endregion

    #region F-number 
    /// <summary>
    /// Sends the chosen aperture index to the device using the same guards as the shutter speed.
    /// </summary>
    private void ApertureCbx_ValueChanged() {
      if (IsConnected == false) return;
      if (ApertureCbx.SelectedIndex == -1) { return; }
      if (_mtpDevice.AvCurrentIndex != ApertureCbx.SelectedIndex) {
        // While the aperture-keep switch is on, the choice goes to FixedApertureIndex and
        // AvCurrentIndex is left untouched.
        if (_mtpDevice.ApertureKeepSw) {
          _mtpDevice.FixedApertureIndex = ApertureCbx.SelectedIndex;
        } else {
          _mtpDevice.AvCurrentIndex = ApertureCbx.SelectedIndex;
        }
      }
    }

    /// <summary>
    /// Commits the value on key release, so keyboard changes reach the device without the drop-down
    /// being opened.
    /// </summary>
    private void ApertureCbx_KeyUp(object sender, KeyEventArgs e) {
      ApertureCbx_ValueChanged();
    }

    /// <summary>
    /// _IsAvModifing stays true for as long as the list is open.
    /// </summary>
    private void ApertureCbx_DropDownOpened(object sender, System.EventArgs e) {
      _IsAvModifing = true;
    }

    /// <summary>
    /// Commits the choice first and then clears the flag, so the flag is still set while the value
    /// is written.
    /// </summary>
    private void ApertureCbx_DropDownClosed(object sender, System.EventArgs e) {
      ApertureCbx_ValueChanged();
      _IsAvModifing = false;
      // Moves focus off the combo box, so later key presses no longer change the aperture.
      ShutterBtn.Focus();
    }
    #endregion
  }
}
