/*
 * Connects and disconnects the camera from the toolbar button, puts every control into its
 * no-camera state, checks that at least one destination will record images, saves settings when
 * the window closes, and starts, stops and refreshes PC live view. ConnectBtn_Click calls either
 * ConnectDevice or DisconnectDevice. DisconnectDevice detaches the PropertyChanged handlers, drops
 * _mtpDevice, resets the cached Last* values and then calls ShowDisconnectedState. Device
 * notifications reach the *Refreshed and *Notified handlers, which only queue the matching method
 * on the Dispatcher so that control updates run on its thread. The methods share the IsConnected
 * flag and the _mtpDevice field, and most paths that read the device check IsConnected or the
 * live-view button first.
 */
using System;
using System.IO;
using System.Runtime.Remoting.Channels.Ipc;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Xml.Linq;

using RemoteAssistant.MtpDeviceUtility;

namespace RemoteAssistant
{
    // --- Device connect / disconnect ---
    public partial class MainWindow
    {
        /// <summary>
        /// Toggles the connection. When not connected it calls ConnectDevice(true), and if
        /// IsConnected is still false afterwards it unchecks the toggle and restores the connect
        /// tooltip. When connected it disconnects and shows the disconnected text in
        /// MessageTextBlock.
        /// </summary>
        private void ConnectBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!IsConnected) {
                ConnectDevice(true);
                // This second check is what detects a failed connect attempt, because clicking the
                // button has already checked it and the check mark has to be taken back.
                if (!IsConnected) {
                    ConnectBtn.IsChecked = false;
                    var ts = new ToolTip();
                    ts.Content = RemoteAssistant.Properties.Resources.BtnConnect;
                    // Any exception while assigning the tooltip is swallowed, so in that case the
                    // button is unchecked but keeps its previous tooltip.
                    try {
                        ConnectBtn.ToolTip = ts;
                    } catch (Exception) {
                    }
                }
            }
            else {
                DisconnectDevice();

                // The inlines are cleared first so the disconnect message is the only text left in
                // the block.
                MessageTextBlock.Inlines.Clear();
                MessageTextBlock.Inlines.Add(RemoteAssistant.Properties.Resources.TbxCamDisconnected);
            }
        }

        
        /// <summary>
        /// Tears down the current session in a fixed order: mark the window disconnected, detach
        /// the handlers, disconnect the device object, drop the reference, forget the cached camera
        /// state, then reset the UI. It returns immediately when not connected, so a repeated call
        /// does nothing.
        /// </summary>
        private void DisconnectDevice()
        {
            // ---デバイス切断処理---
            if (!IsConnected) {
                return;
            }

            // IsConnected is cleared before any teardown, so a repeated or re-entrant call stops
            // at the guard above.
            IsConnected = false;

            // --- PropertyChanged イベントハンドラの解放 ---
            _mtpDevice.PropertyChanged -= _mtpCameraSettingFailed;
            _mtpDevice.PropertyChanged -= _mtpDestinationFolderChanged;
            _mtpDevice.PropertyChanged -= _mtpCamParameterListChanged;

            _mtpDevice.PropertyChanged -= _mtpCamConditionChanged;

            _mtpDevice.PropertyChanged -= _mtpCamFileTransferred;

            _mtpDevice.PropertyChanged -= _mtpCamPostViewChanged;

            _mtpDevice.PropertyChanged -= _mtpCamTransferringFileNameNotified;

            _mtpDevice.PropertyChanged -= _mtpCamLVChanged;

            // Each field is cleared only after its -= above, because unsubscribing with a null
            // field would leave the old delegate attached to PropertyChanged.
            _mtpCamParameterListChanged = null;
            _mtpCamConditionChanged = null;
            _mtpCamFileTransferred = null;
            _mtpCamPostViewChanged = null;
            _mtpCamTransferringFileNameNotified = null;
            _mtpCamLVChanged = null;

            // MTPフレームワーク切断
            _mtpDevice.Disconnect();

            // From here until the next connect _mtpDevice is null, so any code that touches it
            // must first pass an IsConnected check.
            _mtpDevice = null;

            // Each cached Last* value goes back to -1, and the flags go back to false, so nothing
            // read from the previous camera carries over to the next one.
            LastExposureMode = -1;
            LastProgramMode = -1;
            LastDriveMode = -1;
            LastDriveModeNew = -1;
            LastMirrorUpMode = false;
            LastAFMode = -1;
            LastWBMode = -1;
            LastCIMode = -1;
            LastBatteryLevel = -1;
            LastLvAfMode = -1;
            IndependentMirrorUp = false;
            IsOperationInhibited = false;
            LastRemoteControlWithLvFlag = false;

            // The UI reset runs last, after the device reference has already been dropped.
            ShowDisconnectedState();
        }

        /// <summary>
        /// Puts the controls in the state shown while no camera is connected.
        /// </summary>
        private void ShowDisconnectedState()
        {
            // The connection indicator is hidden rather than collapsed, so the layout of the
            // toolbar does not shift.
            ConnectStateImg.Visibility = System.Windows.Visibility.Hidden;

            // 接続切断ボタン表示設定
            ConnectBtn.IsChecked = false;
            // A new ToolTip is built here, and its content switches back to the connect text that
            // matches the unchecked state.
            var ts = new ToolTip();
            ts.Content = RemoteAssistant.Properties.Resources.BtnConnect;
            ConnectBtn.ToolTip = ts;

            // モデル名、シリアル番号表示のクリア
            ModelNameLbl.ToolTip = null;
            // The model and serial labels show the no-connection texts, and the model tooltip is
            // removed.
            ModelNameLbl.Content = RemoteAssistant.Properties.Resources.Model_NoConnect;
            SerialNoLbl.Content = RemoteAssistant.Properties.Resources.Serial_NoConnect;

            // 各種パネル
            BatteryLevelImg.Source = null;

            // The GPS image is both emptied and hidden, so neither its old picture nor its space
            // stays visible.
            GPSStatusImg.Source = null;
            GPSStatusImg.Visibility = System.Windows.Visibility.Hidden;

            TempWarningImg.Visibility = System.Windows.Visibility.Hidden;

            ExpModeImg.Source = null;
            LsProgModeLbl.Visibility = System.Windows.Visibility.Hidden;
            LsUserMovieLbl.Visibility = System.Windows.Visibility.Hidden;
            UserModeImg.Visibility = System.Windows.Visibility.Hidden;
            HyperModeImg.Visibility = System.Windows.Visibility.Hidden;
            ShiftModeImg.Visibility = System.Windows.Visibility.Hidden;
            AdvHypLbl.Visibility = System.Windows.Visibility.Hidden;

            AFModeImg.Source = null;

            DriveModeCbx.Visibility = System.Windows.Visibility.Hidden;
            // ドライブ・パノラマメニュー変更
            ExModeImg.Visibility = System.Windows.Visibility.Hidden;
            WBModeCbx.Visibility = System.Windows.Visibility.Hidden;
            WBCbxItemFlash.Visibility = System.Windows.Visibility.Visible;
            CIModeCbx.Visibility = System.Windows.Visibility.Hidden;
            // The colour-image items go back to a default set, with the standard entries Visible
            // and the extra entries Collapsed. A later camera therefore starts from the same list,
            // whatever the previous one had shown or hidden.
            CICbxItemAutoSelect.Visibility = System.Windows.Visibility.Visible;
            CICbxItemVivid.Visibility = System.Windows.Visibility.Visible;
            CICbxItemNatural.Visibility = System.Windows.Visibility.Visible;
            CICbxItemPortrait.Visibility = System.Windows.Visibility.Visible;
            CICbxItemLandscape.Visibility = System.Windows.Visibility.Visible;
            CICbxItemMiyabi.Visibility = System.Windows.Visibility.Visible;
            // Collapsed rather than Hidden takes these items out of the drop-down layout instead
            // of leaving blank rows.
            CICbxItem_Satobi.Visibility = System.Windows.Visibility.Collapsed;
            CICbxItem_Gold.Visibility = System.Windows.Visibility.Collapsed;
            CICbxItem_Harubeni.Visibility = System.Windows.Visibility.Collapsed;
            CICbxItem_Katen.Visibility = System.Windows.Visibility.Collapsed;
            CICbxItem_Kyusyu.Visibility = System.Windows.Visibility.Collapsed;
            CICbxItem_Fuyuno.Visibility = System.Windows.Visibility.Collapsed;
            CICbxItemPoptune.Visibility = System.Windows.Visibility.Visible;
            CICbxItemHonoka.Visibility = System.Windows.Visibility.Visible;
            CICbxItem_Flat.Visibility = System.Windows.Visibility.Visible;
            CICbxItemBleachBypass.Visibility = System.Windows.Visibility.Visible;
            CICbxItemReversalFilm.Visibility = System.Windows.Visibility.Visible;
            CICbxItemMonotone.Visibility = System.Windows.Visibility.Visible;
            CICbxItemCrossprocess.Visibility = System.Windows.Visibility.Visible;
            CICbxItemMonochromeStandard.Visibility = System.Windows.Visibility.Collapsed;
            CICbxItemMonochromeHard.Visibility = System.Windows.Visibility.Collapsed;
            CICbxItemMonochromeSoft.Visibility = System.Windows.Visibility.Collapsed;

            // Clearing ItemsSource empties these value lists entirely, not only their selection.
            ShutterSpeedCbx.ItemsSource = null;
            ApertureCbx.ItemsSource = null;
            SensitivityCbx.ItemsSource = null;
            ExpCmpCbx.ItemsSource = null;
            ISOAutoLbl.Content = "";

            // Both slots go back to the first entry of their image tables, and the format, size,
            // star and remaining-count indicators are blanked.
            SD1Img.Source = SD1Images[0];
            SD2Img.Source = SD2Images[0];
            SD1MovieLbl.Visibility = System.Windows.Visibility.Hidden;
            SD1FmtImg.Visibility = System.Windows.Visibility.Visible;
            SD1SizeImg.Visibility = System.Windows.Visibility.Visible;
            SD1StarImg.Visibility = System.Windows.Visibility.Visible;
            SD2MovieLbl.Visibility = System.Windows.Visibility.Hidden;
            SD1FmtImg.Source = null;
            SD2FmtImg.Source = null;
            SD1SizeImg.Source = null;
            SD2SizeImg.Source = null;
            SD1StarImg.Source = null;
            SD2StarImg.Source = null;
            SD1RemainLbl.Visibility = System.Windows.Visibility.Hidden;
            SD1RemainLbl.Content = "";
            SD2RemainLbl.Visibility = System.Windows.Visibility.Hidden;
            SD2RemainLbl.Content = "";

            // The writing checkboxes stay enabled and keep their check state, so the user's choice
            // survives a disconnect and is read again by ImageSaveSettingCheck.
            SD1WritingModeChk.IsEnabled = true;
            SD2WritingModeChk.IsEnabled = true;

            // The image-size items are set up for ImgSizeCbxMode.SLR as the default layout.
            ImageSizeCbiSetting(ImgSizeCbxMode.SLR);

            AFAreaBdr.Visibility = System.Windows.Visibility.Hidden;
            LiveViewBtn.IsChecked = false;
            LiveViewImg.Source = null;
            PostViewImg.Source = null;
            PostViewPanel.Visibility = System.Windows.Visibility.Hidden;
            ShutterSpeedCbx.Visibility = System.Windows.Visibility.Hidden;
            ApertureCbx.Visibility = System.Windows.Visibility.Hidden;
            // The aperture-keep button is collapsed, and its image is reset to the first entry of
            // ApertureKeepImages.
            ApertureKeepBtn.Visibility = System.Windows.Visibility.Collapsed;
            ApertureKeepBtnImg.Source = ApertureKeepImages[0];
            WBColorTempBtn.Visibility = System.Windows.Visibility.Collapsed;
            CIDetailsBtn.Visibility = System.Windows.Visibility.Collapsed;
            SensitivityCbx.Visibility = System.Windows.Visibility.Hidden;
            ExpCmpCbx.Visibility = System.Windows.Visibility.Hidden;
            ExpTimerDisp.Visibility = System.Windows.Visibility.Hidden;

            UnchangeableTv.Visibility = System.Windows.Visibility.Hidden;
            UnchangeableAv.Visibility = System.Windows.Visibility.Hidden;
            UnchangeableSv.Visibility = System.Windows.Visibility.Hidden;
            UnchangeableXv.Visibility = System.Windows.Visibility.Hidden;
            LsUnchangeableSv.Visibility = System.Windows.Visibility.Hidden;

            // Controls that send commands to the camera are disabled, while ResizeBtn stays
            // visible.
            ResizeBtn.Visibility = System.Windows.Visibility.Visible;
            GreenBtn.IsEnabled = false;
            LiveViewBtn.IsEnabled = false;
            AFBtn.IsEnabled = false;
            ShutterBtn.IsEnabled = false;
            TouchAFSwitchCbx.IsEnabled = false;
            LVZoomSwitchBtn.IsEnabled = false;
            LvZoomMagnificationCbx.IsEnabled = false;

            FocusFineTunePanel.Visibility = Visibility.Hidden;

            LVZoomSwitchBtn.IsChecked = false;
            LiveViewBtn.Visibility = System.Windows.Visibility.Visible;
            GbxTransferFormat.Visibility = System.Windows.Visibility.Visible;
            GbxMovieTransferFormat.Visibility = System.Windows.Visibility.Hidden;

            GreenBtn.Visibility = System.Windows.Visibility.Visible;
            DriveModeLbl.Visibility = System.Windows.Visibility.Visible;

            LSWBModeLbl.Visibility = System.Windows.Visibility.Hidden;
            WBModeLbl.Visibility = System.Windows.Visibility.Visible;

            CIModeLbl.Visibility = System.Windows.Visibility.Visible;
            LSCIModeLbl.Visibility = System.Windows.Visibility.Hidden;

            // The live-view tab, the composition tab and the grid are hidden, matching the state
            // after live view is switched off.
            LvControlTab.Visibility = System.Windows.Visibility.Hidden;
            CompositionAdjTi.Visibility = System.Windows.Visibility.Hidden;
            LVGrid.Visibility = System.Windows.Visibility.Hidden;

            FileNameInTransfer.Content = "";
            FileTransferringImg.Visibility = System.Windows.Visibility.Hidden;
            FileFormatCbx.Visibility = System.Windows.Visibility.Hidden;
            FileImageSizeCbx.Visibility = System.Windows.Visibility.Hidden;
            FileJpgCmpCbx.Visibility = System.Windows.Visibility.Hidden;
            SlotSettingCbx.Visibility = System.Windows.Visibility.Hidden;
            MovieSlotSettingCbx.Visibility = System.Windows.Visibility.Hidden;
            LblMovieFileFormat.Visibility = System.Windows.Visibility.Hidden;
            // LastMovieModeFlag is reset here in the UI method, so calling ShowDisconnectedState
            // on its own also clears it.
            LastMovieModeFlag = false;
            MoviePixSizeCbx.Visibility = System.Windows.Visibility.Hidden;
            MovieFrameRateCbx.Visibility = System.Windows.Visibility.Hidden;

            ExpBktLvl.Visibility = System.Windows.Visibility.Hidden;
            ExpBracketModeCbx.Visibility = System.Windows.Visibility.Hidden;
            ExpBracketStepCbx.Visibility = System.Windows.Visibility.Hidden;
            ExpBracketStepCbx.ItemsSource = null;

            LblRAWPlusFormat.Visibility = System.Windows.Visibility.Hidden;

            // The still shutter image is shown and the movie one hidden, which is the shutter
            // state used when no camera is connected.
            StillShutterBtnImg.Visibility = System.Windows.Visibility.Visible;
            MovieShutterBtnImg.Visibility = System.Windows.Visibility.Hidden;
        }


        /// <summary>
        /// Works out whether any destination will record the next image and warns when none will.
        /// SD1, SD2 and, on IsLS devices, internal memory each set one flag of a Rec/NoRec pair,
        /// and only the Rec flags decide the outcome. If none is set, CamMessageFlag is raised and
        /// a warning box is shown; otherwise the flag is lowered and an open warning is closed.
        /// </summary>
        private void ImageSaveSettingCheck()
        {
            bool sd1RecActivity = false;
            bool sd1NoRecActivity = false;
            bool sd2RecActivity = false;
            bool sd2NoRecActivity = false;
            // Internal memory takes part only when _mtpDevice.IsLS is true; for other devices both
            // intMem flags stay false.
            bool intMemRecActivity = false;
            bool intMemNoRecActivity = false;

            // The method returns before reading _mtpDevice, which is null while disconnected.
            if (!IsConnected) {
                return;
            }

            if (_mtpDevice.IsLS) {
                if (_mtpDevice.InternalDriveActivity) {
                    intMemRecActivity = true;
                }
                else {
                    intMemNoRecActivity = true;
                }
            }

            // With SD1 writing checked, the card must be present. For models other than
            // MODEL_645D, Sd1CardState must equal 4; for MODEL_645D, any SD1State above 0 counts.
            // After that, SD1Activity alone decides whether the slot records.
            if (SD1WritingModeChk.IsChecked.Value) {
                if ((_mtpDevice.Model != Defines.MODEL_645D && _mtpDevice.Sd1CardState == 4) || 
                    (_mtpDevice.Model == Defines.MODEL_645D && _mtpDevice.SD1State > 0)) 
                {
                    // SDにアクセスする設定で、カードが接続されている場合
                    if (_mtpDevice.SD1Activity) {
                        // SDに書き込む設定の場合（設定①）
                        sd1RecActivity = true; // 記録中
                    }
                    else {
                        // SDに書き込まない設定の場合（設定②）
                        sd1NoRecActivity = true;
                    }
                }
                else {
                    // SDの設定でないか、カードが接続されていない場合（設定③）
                    sd1NoRecActivity = true;
                }
            }
            else {
                // With SD1 writing unchecked, the slot still counts as recording if the camera has
                // it active and its format matches a checked switch: RAW for SD1Format 1 to 4,
                // JPEG for 0, 3 or 4, and TIFF for 5. For example, format 3 with only JPEG checked
                // records, while format 2 with only JPEG checked sets neither flag.
                if (!_mtpDevice.SD1Activity) {
                    // 設定でSDスロットを無効にしている場合（設定④）
                    sd1NoRecActivity = true;
                }
                else {
                    if (RawAcquisitionSw.IsChecked.Value && _mtpDevice.SD1Format > 0 && _mtpDevice.SD1Format < 5) 
                    {
                        // RAW画像をSDに記録しようとしていた場合
                        sd1RecActivity = true;
                    }
                    else if ((JpegAcquisitionSw.IsChecked.Value && 
                        (_mtpDevice.SD1Format == 0 || _mtpDevice.SD1Format == 3 || _mtpDevice.SD1Format == 4)) ||
                        (TiffAcquisitionSw.IsChecked.Value && _mtpDevice.SD1Format == 5)) {
                        // SDのJPEGは無いので、その他の保存形式に記録中
                        sd1RecActivity = true;
                    }
                }
            }

            if (SD2WritingModeChk.IsChecked.Value) {
                if ((_mtpDevice.Model != Defines.MODEL_645D && _mtpDevice.Sd2CardState == 4) || 
                    (_mtpDevice.Model == Defines.MODEL_645D && _mtpDevice.SD2State > 0)) 
                {
                    // SDにアクセスする設定で、カードが接続されている場合
                    if (_mtpDevice.SD2Activity) {
                        // SDに書き込む設定の場合（設定①）
                        sd2RecActivity = true; // 記録中
                    }
                    else {
                        // SDに書き込まない設定の場合（設定②）
                        sd2NoRecActivity = true;
                    }
                }
                else {
                    // SDの設定でないか、カードが接続されていない場合（設定③）
                    sd2NoRecActivity = true;
                }
            }
            else {
                // SD2 unchecked adds one more case ahead of the SD1-style test: a device without
                // dual slots is never counted as recording on SD2.
                if (!_mtpDevice.IsDualSlot) {
                    // シングルスロットに書き込む設定（設定④）
                    sd2NoRecActivity = true;
                }
                else {
                    if (!_mtpDevice.SD2Activity) {
                        // 設定でSDスロットを無効にしている場合（設定④）
                        sd2NoRecActivity = true;
                    }
                    else {
                        if (RawAcquisitionSw.IsChecked.Value && _mtpDevice.SD2Format > 0 && _mtpDevice.SD2Format < 5) 
                        {
                            // RAW画像をSDに記録しようとしていた場合
                            sd2RecActivity = true;
                        }
                        else if ((JpegAcquisitionSw.IsChecked.Value && 
                            (_mtpDevice.SD2Format == 0 || _mtpDevice.SD2Format == 3 || _mtpDevice.SD2Format == 4)) ||
                            (TiffAcquisitionSw.IsChecked.Value && _mtpDevice.SD2Format == 5)) {
                            // SDのJPEGは無いので、その他の保存形式に記録中
                            sd2RecActivity = true;
                        }
                    }
                }
            }

            // Example: SD1 checked with card state 4 but SD1Activity false, SD2 on a single-slot
            // device, and not IsLS. Every Rec flag is then false, so the warning path runs.
            if (!(sd1RecActivity | sd2RecActivity | intMemRecActivity)) {
                _mtpDevice.CamMessageFlag = true;
                // _imageSaveWarningShowed prevents a second box from opening while one is up.
                // MessageBox.Show blocks until the box is dismissed, and the flag is cleared when
                // it returns.
                if (!_imageSaveWarningShowed) {
                    _imageSaveWarningShowed = true;
                    MessageBox.Show(RemoteAssistant.Properties.Resources.MbxNoImageSaving, "IMAGE Transmitter 2", MessageBoxButton.OK, MessageBoxImage.Warning);
                    _imageSaveWarningShowed = false;
                }
            }
            else {
                _mtpDevice.CamMessageFlag = false;
                if (_imageSaveWarningShowed) {
                    // The close call is given the same caption that was used when the warning was
                    // shown.
                    MessageBoxEx.Close("IMAGE Transmitter 2");
                    _imageSaveWarningShowed = false;
                }
            }
        }


        // --- Terminate application ---
        private void MainWindow01_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Dispose event handler for bulb timer.
            DisplayChanged -= _bulbTimerTicked;
            // The bulb-timer handler is detached before the field is cleared, so DisplayChanged no
            // longer holds a reference to it.
            _bulbTimerTicked = null;

            // Disconnect Camera
            UnregisterUsbDeviceNotification();

            // Device notifications are unregistered first, and then every device in _mtpDevices is
            // disconnected, not only the active _mtpDevice.
            foreach (MtpDevice m in _mtpDevices) {
                m.Disconnect();
            }

            // Save setting
            RemoteAssistant.Properties.Settings.Default.IsRAWSaving = RawAcquisitionSw.IsChecked.Value;
            // Values are copied from the controls and from AppOptions.CurrentSetting into the
            // application settings. They are written once, by Save at the end.
            RemoteAssistant.Properties.Settings.Default.IsJPEGSaving = JpegAcquisitionSw.IsChecked.Value;
            RemoteAssistant.Properties.Settings.Default.IsTIFFSaving = TiffAcquisitionSw.IsChecked.Value;
            RemoteAssistant.Properties.Settings.Default.IsReleaseWithAF = AppOptions.CurrentSetting.IsReleaseWithAf;
            RemoteAssistant.Properties.Settings.Default.IsSD1Writing = SD1WritingModeChk.IsChecked.Value;
            RemoteAssistant.Properties.Settings.Default.IsSD2Writing = SD2WritingModeChk.IsChecked.Value;

            // The combo index is cast to byte, so a SelectedIndex of -1 for no selection is stored
            // as 255 by the unchecked conversion.
            RemoteAssistant.Properties.Settings.Default.TouchAFMode = (byte)TouchAFSwitchCbx.SelectedIndex;
            RemoteAssistant.Properties.Settings.Default.SaveFolder = this._saveFolder;
            // FolderSaved is set to true together with SaveFolder, marking that a folder value has
            // been stored.
            RemoteAssistant.Properties.Settings.Default.FolderSaved = true;

            RemoteAssistant.Properties.Settings.Default.MainWindow_Left = this.Left;
            RemoteAssistant.Properties.Settings.Default.MainWindow_Top = this.Top;

            RemoteAssistant.Properties.Settings.Default.ViewImgByDCU5 = AppOptions.CurrentSetting.IsLinkDCU5;
            RemoteAssistant.Properties.Settings.Default.IsDispLVGrid = AppOptions.CurrentSetting.IsDispLVGrid;
            RemoteAssistant.Properties.Settings.Default.LVGridSpace = AppOptions.CurrentSetting.SpaceOfLVGrid;
            RemoteAssistant.Properties.Settings.Default.TypeOfLVGrid = AppOptions.CurrentSetting.TypeOfLVGrid;
            RemoteAssistant.Properties.Settings.Default.LVGridScaleInterval = AppOptions.CurrentSetting.ScaleIntervalOfLVGrid;
            RemoteAssistant.Properties.Settings.Default.IsShowPostViewWindow = AppOptions.CurrentSetting.IsShowPostViewWindow;
            RemoteAssistant.Properties.Settings.Default.LVGridColorIndex = AppOptions.CurrentSetting.LVGridColorIndex;
            RemoteAssistant.Properties.Settings.Default.IsUseBulbTimer = AppOptions.CurrentSetting.IsUseBulbTimer;

            // The post-view window's position, size and state are stored alongside the main
            // window's.
            RemoteAssistant.Properties.Settings.Default.PostViewWindow_Left = this.PVWindow.Left;
            RemoteAssistant.Properties.Settings.Default.PostViewWindow_Top = this.PVWindow.Top;
            RemoteAssistant.Properties.Settings.Default.PostViewWindow_Width = this.PVWindow.Width;
            RemoteAssistant.Properties.Settings.Default.PostViewWindow_Height = this.PVWindow.Height;
            RemoteAssistant.Properties.Settings.Default.PostViewWindow_WindowState = this.PVWindow.WindowState;

            RemoteAssistant.Properties.Settings.Default.MainWindowState = _mainWindowState;

            RemoteAssistant.Properties.Settings.Default.IsAutoSubFolder = AppOptions.CurrentSetting.IsAutoCreateSubFolder;
            RemoteAssistant.Properties.Settings.Default.RuleOfSubFolder = AppOptions.CurrentSetting.RuleOfCreateSubFolder;
            RemoteAssistant.Properties.Settings.Default.SubFolderBaseName = AppOptions.CurrentSetting.SubFolderBaseName;
            RemoteAssistant.Properties.Settings.Default.SubFolderDigits = AppOptions.CurrentSetting.NumberOfDigitsOfSubFolderNumber;

            RemoteAssistant.Properties.Settings.Default.ShowApertureFixBtn = AppOptions.CurrentSetting.ShowApertureFixBtn;
            // Save writes every value assigned above; a setting assigned after this line would not
            // be persisted.
            RemoteAssistant.Properties.Settings.Default.Save();

            // The shutdown flag is set before Close is called, so it is already true while
            // PVWindow handles its own closing.
            PVWindow.isShutdownRequest = true;
            PVWindow.Close();
        }


        // --- Live view start ---
        private void PcLiveViewStart()
        {
            // Starts PC live view and lays out its controls. It clears the old images, asks the
            // device to enter live view, and returns early if the mode did not turn on. Otherwise
            // it chooses tabs by model, scales the AF frame to the canvas, sets up composition
            // adjustment where supported, and syncs the focus-assist combo with the camera.
            LiveViewImg.Source = null;
            PostViewImg.Source = null;
            try {
                // A failure while setting the mode unchecks the button and rethrows as a plain
                // Exception. LiveViewBtn_Click catches it and shows its not-started message.
                _mtpDevice.PcLiveViewMode = true;
            }
            catch {
                LiveViewBtn.IsChecked = false;
                throw new Exception();
            }
            // Reading the property back catches the case where the assignment did not throw but
            // live view still did not start; the live-view panels then stay hidden.
            if (!_mtpDevice.PcLiveViewMode) {
                return;
            }
            PostViewPanel.Visibility = System.Windows.Visibility.Visible;

            // Models whose name starts with MODEL_G900SE get the LS_Setting tab and open on tab
            // index 3. Other models collapse it, show LvSettingTi and open on tab 0.
            if (_mtpDevice.Model.StartsWith(Defines.MODEL_G900SE)) {
                LS_Setting.Visibility = System.Windows.Visibility.Visible;
                LVSpecialFunctionTi.Visibility = System.Windows.Visibility.Visible;
                LvSettingTi.Visibility = System.Windows.Visibility.Collapsed;
                LvControlTab.SelectedIndex = 3;
            }
            else {
                LS_Setting.Visibility = System.Windows.Visibility.Collapsed;
                LVSpecialFunctionTi.Visibility = System.Windows.Visibility.Visible;
                LvSettingTi.Visibility = System.Windows.Visibility.Visible;
                LvControlTab.SelectedIndex = 0;
            }
            LvControlTab.Visibility = System.Windows.Visibility.Visible;

            RotateLvPanel(false);

            AFAreaRectangle.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.White);

            System.Windows.Point afPoint;

            afPoint = _mtpDevice.LiveViewAFPosition;

            // When the canvas is narrower than the camera's active live-view width, _lvSizeRatio
            // scales camera coordinates down to canvas units; otherwise it is 1.0 and positions
            // are used as they are. Example: canvas 720 and active width 1440 give 0.5, so an AF
            // position of (600, 400) lands at (300, 200).
            if (this.LVCanvas.Width < _mtpDevice.LVActiveWidth) {
                this._lvSizeRatio = this.LVCanvas.Width / _mtpDevice.LVActiveWidth;

                afPoint.X = _mtpDevice.LiveViewAFPosition.X * _lvSizeRatio;
                afPoint.Y = _mtpDevice.LiveViewAFPosition.Y * _lvSizeRatio;
            }
            else {
                _lvSizeRatio = 1.0;
            }

            // For MODEL_645Z the scaled AF point is offset by (41, 1). Because of the else-if,
            // that model also skips the composition-adjustment setup.
            if (_mtpDevice.Model.StartsWith(Defines.MODEL_645Z)) {
                afPoint.Offset(41, 1);
            }
            else if (_mtpDevice.IsCompositionAdjSupported) {
                CompositionAdjTi.Visibility = Visibility.Visible;

                // Any state above 0 checks the box, but only state 1 also switches
                // CompositionAdjustmentSw on in the device.
                CompositionCtrlChk.IsChecked = _mtpDevice.CamCompositionAdjState > 0;

                if (_mtpDevice.CamCompositionAdjState == 1) {
                    _mtpDevice.CompositionAdjustmentSw = true;
                }

                // Each axis picks its guide image by sign, using index 0 for zero, 1 for negative
                // and 2 for positive, and displays the magnitude. For example, X = -3 selects
                // AdjustGuideXImages[1] and shows 3.
                switch (Math.Sign(_mtpDevice.CamCompositionAdjX)) {
                    case 0:
                        AdjustGuideXImg.Source = AdjustGuideXImages[0];
                        break;
                    case -1:
                        AdjustGuideXImg.Source = AdjustGuideXImages[1];
                        break;
                    case 1:
                        AdjustGuideXImg.Source = AdjustGuideXImages[2];
                        break;
                }
                CompositionAdjustX.Content = Math.Abs(_mtpDevice.CamCompositionAdjX).ToString();

                switch (Math.Sign(_mtpDevice.CamCompositionAdjY)) {
                    case 0:
                        AdjustGuideYImg.Source = AdjustGuideYImages[0];
                        break;
                    case -1:
                        AdjustGuideYImg.Source = AdjustGuideYImages[1];
                        break;
                    case 1:
                        AdjustGuideYImg.Source = AdjustGuideYImages[2];
                        break;
                }
                CompositionAdjustY.Content = Math.Abs(_mtpDevice.CamCompositionAdjY).ToString();

                switch (Math.Sign(_mtpDevice.CamCompositionAdjR)) {
                    case 0:
                        AdjustGuideRImg.Source = AdjustGuideRImages[0];
                        break;
                    case -1:
                        AdjustGuideRImg.Source = AdjustGuideRImages[1];
                        break;
                    case 1:
                        AdjustGuideRImg.Source = AdjustGuideRImages[2];
                        break;
                }
                CompositionAdjustR.Content = Math.Abs(_mtpDevice.CamCompositionAdjR).ToString();
            }

            // The AF frame is centred on afPoint by subtracting half the scaled spot size.
            // Example: ratio 0.5, spot 80 by 60 and point (300, 200) give Left 280, Top 185 and a
            // 40 by 30 frame.
            AFAreaBdr.SetValue(Canvas.LeftProperty, afPoint.X - (_mtpDevice.CAFSpotWidth * _lvSizeRatio) / 2);
            AFAreaBdr.SetValue(Canvas.TopProperty, afPoint.Y - (_mtpDevice.CAFSpotHeight * _lvSizeRatio) / 2);
            AFAreaBdr.Width = _mtpDevice.CAFSpotWidth * _lvSizeRatio;
            AFAreaBdr.Height = _mtpDevice.CAFSpotHeight * _lvSizeRatio;
            AFAreaBdr.Visibility = System.Windows.Visibility.Visible;

            // The grid is rebuilt on each start, so changed grid options take effect the next time
            // live view begins.
            if (AppOptions.CurrentSetting.IsDispLVGrid) {
                // ﾗｲﾌﾞﾋﾞｭｰグリッド
                createLVGrid();
                LVGrid.Visibility = Visibility.Visible;
            }

            // The selection is copied from the camera's FocusPeakingMode while the combo is
            // disabled, and the combo is then enabled again.
            CamFocusAssistSettingCbx.IsEnabled = false;
            CamFocusAssistSettingCbx.SelectedIndex = _mtpDevice.FocusPeakingMode;
            CamFocusAssistSettingCbx.IsEnabled = true;
        }


        // --- Live view ON/OFF ---
        private void LiveViewBtn_Click(object sender, RoutedEventArgs e)
        {
            // Toggles PC live view. Without a connection the button is forced off. If starting
            // fails, the not-started message is shown. If stopping fails, the button is checked
            // again and the not-stopped message is shown.
            if (!IsConnected) {
                LiveViewBtn.IsChecked = false;
                return;
            }
            MessageTextBlock.Inlines.Clear();
            if (!_mtpDevice.PcLiveViewMode) {
                try {
                    PcLiveViewStart();
                }
                catch {
                    MessageTextBlock.Inlines.Add(RemoteAssistant.Properties.Resources.TbxLvNotStarted);
                    return;
                }
            }
            else {
                try {
                    // Only after the device has left live view are the panels hidden and the panel
                    // rotation restored. Zoom is then turned off both on the button and on the
                    // device.
                    _mtpDevice.PcLiveViewMode = false;
                }
                catch {
                    LiveViewBtn.IsChecked = true;
                    MessageTextBlock.Inlines.Add(RemoteAssistant.Properties.Resources.TbxLvNotStopped);
                    return;
                }
                LiveViewImg.Source = null;
                PostViewPanel.Visibility = System.Windows.Visibility.Hidden;
                LvControlTab.Visibility = System.Windows.Visibility.Hidden;
                CompositionAdjTi.Visibility = System.Windows.Visibility.Hidden;
                AFAreaBdr.Visibility = System.Windows.Visibility.Hidden;

                RotateLvPanel(true);

                LVGrid.Visibility = System.Windows.Visibility.Hidden;

                LVZoomSwitchBtn.IsChecked = false;

                _mtpDevice.IsLVZoom = false;
            }
            // The button ends up matching the device's actual mode, so a start that returned early
            // without entering live view leaves it unchecked.
            LiveViewBtn.IsChecked = _mtpDevice.PcLiveViewMode;
        }


        // --- Notification for live view refresh ---
        delegate void LiveViewFrameRefreshDelegate(object sender, System.ComponentModel.PropertyChangedEventArgs e);

        /// <summary>
        /// Called for device notifications. BeginInvoke queues LiveViewRefresh on the Dispatcher
        /// and returns without waiting, so control updates run on its thread in the order they were
        /// queued.
        /// </summary>
        private void LiveViewFrameRefreshed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new LiveViewFrameRefreshDelegate(LiveViewRefresh),
            sender,
            e);
        }


        /// <summary>
        /// Notifications are ignored while the live-view button is visible but unchecked; when the
        /// button is hidden, only a connection is required.
        /// </summary>
        private void LiveViewRefresh(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (LiveViewBtn.Visibility == System.Windows.Visibility.Visible) {
                if (LiveViewBtn.IsChecked == false) {
                    return;
                }
            }
            else {
                if (!IsConnected) {
                    return;
                }
            }

            // --- ライブビュー画像 ---
            if (e.PropertyName == "LiveViewRefreshed") {
                try {
                    // The current frame stream is decoded with OnLoad, so the bitmap no longer
                    // depends on the stream afterwards. Decode errors are swallowed, which leaves
                    // the previous frame on screen.
                    this.jpgLv = new JpegBitmapDecoder(_mtpDevice.MemStreamLVFrame,
                        BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    LiveViewImg.Source = jpgLv.Frames[0];
                }
                catch (Exception) { }
            }
            // A rotation notification re-applies the panel layout for live view without decoding a
            // frame.
            if (e.PropertyName == "LiveViewRotated") {
                 RotateLvPanel(false);
            }

            // The zoom-cancel flag is handled for any property name, not only for frame updates.
            // The zoom toggle is reset, the image cleared, the AF frame and the enabled grid shown
            // again, and the flag cleared so this happens once per cancel.
            if (_isLvZoomCanceled) {
                LVZoomSwitchBtn.IsChecked = false;
                LiveViewImg.Source = null;
                AFAreaBdr.Visibility = System.Windows.Visibility.Visible;
                if (_mtpDevice.PcLiveViewMode && AppOptions.CurrentSetting.IsDispLVGrid) {
                    LVGrid.Visibility = System.Windows.Visibility.Visible;
                }
                _isLvZoomCanceled = false;
            }
        }


        // --- Notification for new file was generated at the destination ---
        delegate void TransferringFileNameNotifyDelegate(object sender, System.ComponentModel.PropertyChangedEventArgs e);

        /// <summary>
        /// Queues TransferringFileNameNotify on the Dispatcher in the same way as the live-view
        /// notification.
        /// </summary>
        private void TransferringFileNameNotified(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new TransferringFileNameNotifyDelegate(TransferringFileNameNotify),
            sender,
            e);
        }


        /// <summary>
        /// Shows the name of the file being saved and the first transfer-indicator image. Other
        /// property names are ignored, and errors while updating the controls are swallowed.
        /// </summary>
        private void TransferringFileNameNotify(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TransferringFileNameNotified") {
                try {
                    FileNameInTransfer.Content = _mtpDevice.SaveFileName;
                    FileTransferringImg.Source = FileTransferringIndicaterImages[0];
                    FileTransferringImg.Visibility = System.Windows.Visibility.Visible;
                }
                catch (Exception) { }
            }
        }


        // --- Notification for JPEG preview ---
        delegate void PostViewRefreshDelegate(object sender, System.ComponentModel.PropertyChangedEventArgs e);

        /// <summary>
        /// Queues PostViewRefresh on the Dispatcher without waiting, in the same way as the other
        /// notification handlers.
        /// </summary>
        private void PostViewRefreshed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new PostViewRefreshDelegate(PostViewRefresh),
            sender,
            e);
        }
    }
}
