/*
 * Connects the window to a camera through the Windows Portable Devices API, then sets up the UI
 * for that camera. On the first call it lists every portable device and keeps the devices that
 * MtpDevice.IsSupported accepts, with their model names, in two parallel lists. The highest
 * support level reported across all devices decides whether to stop with a message, and the first
 * accepted device becomes the primary. It then connects the primary (and a second unit when one
 * exists), works out the save folder and free space, and hooks the window's handlers to the
 * device's PropertyChanged event before starting its timer. After IsConnected is set, controls are
 * shown, hidden or filled per model and capability flags, window choices are copied into the
 * device, and L.S models finish by starting PC live view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Interop;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using PortableDeviceApiLib;
using System.Collections.ObjectModel;
using RemoteAssistant.Properties;
using RemoteAssistant.MtpDeviceUtility;

namespace RemoteAssistant
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// msgSw only decides whether the "camera not found" text is written; the message box is
        /// cleared in that case either way, and every other failure message is shown regardless of
        /// msgSw.
        /// </summary>
        private void ConnectDevice(bool msgSw)
        {
            // Enumeration runs only while no primary device is held; once _mtpDevice is set, later
            // calls skip straight to the connection step and reuse the same device objects.
            if (_mtpDevice == null)
            {
                // supportType keeps the highest level seen over all devices, while tmpSupportType
                // receives the level reported for the device being checked.
                int supportType = 0;
                int tmpSupportType = 0;

                // カメラが接続されている場合のみ、実際にデバイスクラスを作成します。
                _mtpDevices.Clear();
                // _mtpDevices and _camModelNames are parallel lists: entry j of one belongs to
                // entry j of the other, so they are cleared together and filled together.
                _camModelNames.Clear();
                // deviceNum starts non-zero, but the first GetDevices call overwrites it with the
                // number of connected devices.
                PortableDeviceManager manager = new PortableDeviceManager();
                uint deviceNum = 1;

                // Passing a null array asks only for the device count, which is then used to size
                // the ID array for the second call.
                manager.GetDevices(null, ref deviceNum);

                // With zero devices the loop is skipped, supportType stays 0 and the switch below
                // decides what to show.
                if (deviceNum > 0)
                {
                    string[] deviceIDs = new string[deviceNum];
                    // The second call fills deviceIDs with one device ID string per connected
                    // device.
                    manager.GetDevices(deviceIDs, ref deviceNum);

                    foreach (string deviceID in deviceIDs)
                    {
                        // カメラ機種名の取得
                        string camModelName = String.Empty;

                        // A throw while checking one device leaves that device out of both lists
                        // and skips its level update; the loop still goes on to the next ID.
                        try
                        {
                            // camModelName is filled by IsSupported through ref, so the name added
                            // to _camModelNames is the one reported for this same device ID.
                            if (MtpDevice.IsSupported(deviceID, ref camModelName, out tmpSupportType))
                            {
                                _mtpDevices.Add(new MtpDevice(deviceID));
                                _camModelNames.Add(camModelName);
                            }
                            // The level is taken from every checked device, including ones
                            // IsSupported rejected. If one device reports level a and a later one
                            // reports a higher level b, supportType ends as b and that level picks
                            // the switch branch.
                            if (supportType < tmpSupportType)
                            {
                                supportType = tmpSupportType;
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }

                // Only the highest level is checked, so a single device at a higher level decides
                // the outcome even when other devices were accepted into _mtpDevices.
                switch (supportType)
                {
                    case CameraSupportLevel.NotPentaxCamera: // PENTAXのカメラ無し
                        MessageTextBlock.Inlines.Clear();
                        if (msgSw)
                        {
                            MessageTextBlock.Inlines.Add(RemoteAssistant.Properties.Resources.TbxCameraNotFound);
                        }
                        // Returning here leaves _mtpDevice null, so the next call enumerates
                        // again.
                        return;

                    case CameraSupportLevel.NotSupportedCamera: // 3Dカメラ
                        MessageTextBlock.Inlines.Clear();
                        MessageTextBlock.Inlines.Add(RemoteAssistant.Properties.Resources.TbxNotSupported);
                        return;

                    case CameraSupportLevel.NotSupportedFWVersion: // 未サポート
                        MessageTextBlock.Inlines.Clear();
                        MessageTextBlock.Inlines.Add(RemoteAssistant.Properties.Resources.TbxNotSupportedFwVer);
                        return;

                    // Any level not matched by the three cases above reaches here; the device list
                    // can still be empty because a level can be reported for a rejected device.
                    default:
                        if (_mtpDevices.Count != 0)
                        {
                            for (int j = 0; j < _mtpDevices.Count; j++)
                            {
                                // The model name is copied onto each device by matching index,
                                // which holds only because both lists were appended in the same
                                // step.
                                _mtpDevices[j].Model = _camModelNames[j];
                            }
                            // The first accepted device in enumeration order becomes the primary
                            // that the rest of this method configures.
                            _mtpDevice = _mtpDevices[0];
                        }
                        else
                        {
                            // No accepted device means nothing to connect, so the method ends
                            // without any message.
                            return;
                        }
                        break;
                }
            }

            // A call while already connected changes nothing, so the UI setup below runs once per
            // connection.
            if (IsConnected)
            {
                return;
            }

            // The sub unit is only connected after the primary connects without throwing. If the
            // sub unit throws, the error is reported as a connection failure, the UI is not set up
            // and the primary is disconnected again.
            try
            {
                // Everything past this try block runs only when Connect returned without throwing.
                _mtpDevice.Connect();

                // 2画面構成のカメラの場合は、サブ機も併せて接続を試みます
                // 3D機のSDKでは？
                if (_mtpDevices.Count > 1)
                {
                    // Index 1 is the second accepted device; any devices after it are not
                    // connected here.
                    _mtpDevices[1].Connect();
                }
            }
            catch (Exception er)
            {
                // カメラが切断された場合も、十中八九ここに飛んできます。
                ushort result = _mtpDevice.ConnectResult;
                // ConnectResult is read before Disconnect, so the code used to choose the message
                // is the one left by the failed attempt. Only the primary's code is checked, even
                // when it was the second unit that threw.
                _mtpDevice.Disconnect();

                // Only this result code gets its own message; every other failure, including a
                // camera unplugged during Connect, shows the general "not connected" text.
                if (result == MtpResCode.NotSupportedMovieMode)
                {
                    MessageTextBlock.Inlines.Clear();
                    MessageTextBlock.Inlines.Add(RemoteAssistant.Properties.Resources.TbxMovieMode);
                    // MsgTbSv is the scroll viewer around the message block, scrolled down so the
                    // new text is in view.
                    MsgTbSv.ScrollToEnd();
                }
                else
                {
                    MessageTextBlock.Inlines.Clear();
                    MessageTextBlock.Inlines.Add(RemoteAssistant.Properties.Resources.TbxNotConnected);
                    MsgTbSv.ScrollToEnd();
                }
                // _mtpDevice is not cleared here, so the next call skips enumeration and retries
                // Connect on the same device.
                return;
            }

            // フォルダー未設定の場合はフォルダー選択＆確認を促す
            if (_saveFolder == null)
            {
                // In this branch the device's saveFolder and _driveToSave are not set here.
                ShowSaveFolderSelectDlg();
            }
            else
            {
                // 転送先フォルダが選択済みの場合は、今回の接続分のサブフォルダから_saveFolderにセット
                _mtpDevice.saveFolder = SelectSubFolder(_saveFolder, AppOptions.CurrentSetting.IsAutoCreateSubFolder,
                    AppOptions.CurrentSetting.RuleOfCreateSubFolder, AppOptions.CurrentSetting.SubFolderBaseName, AppOptions.CurrentSetting.NumberOfDigitsOfSubFolderNumber);

                try
                {
                    // DriveInfo accepts drive-letter paths but throws for UNC share paths such as
                    // \\server\share, which sends those folders to the catch below.
                    _driveToSave = new DriveInfo(_saveFolder);
                }
                catch
                {
                    // A null _driveToSave marks the folder as one without a DriveInfo; the free
                    // space figures come instead from GetDiskFreeSpaceEx, which accepts share
                    // paths, and are stored in the three output fields.
                    _driveToSave = null;
                    // ネットワーク共有ドライブの場合、システムの利用可能スペースを取得
                    GetDiskFreeSpaceEx(_saveFolder, out freeBytesAvailable, out totalNumberOfBytes,
                        out totalNumberOfFreeBytes);
                }
            }

            // Each handler delegate is kept in a field so the same instance can later be removed
            // from PropertyChanged with -=; a newly created delegate would not match.
            _mtpCamLVChanged = new PropertyChangedEventHandler(LiveViewFrameRefreshed);
            _mtpCamTransferringFileNameNotified = new PropertyChangedEventHandler(TransferringFileNameNotified);
            _mtpCamPostViewChanged = new PropertyChangedEventHandler(PostViewRefreshed);
            _mtpCamLargePostViewChanged = new PropertyChangedEventHandler(LargePostViewRefreshed);
            _mtpCamFileTransferred = new PropertyChangedEventHandler(FileTransferred);
            _mtpCamConditionChanged = new PropertyChangedEventHandler(CamConditionChanged);
            _mtpCamParameterListChanged = new PropertyChangedEventHandler(CamParamListChanged);
            _mtpDestinationFolderChanged = new PropertyChangedEventHandler(DestinationFolderChanged);
            _mtpCameraSettingFailed = new PropertyChangedEventHandler(CameraSettingFailed);

            // All nine handlers hang on the same PropertyChanged event, so every raise calls each
            // of them in the order they were added.
            _mtpDevice.PropertyChanged += _mtpCamLVChanged;
            _mtpDevice.PropertyChanged += _mtpCamTransferringFileNameNotified;
            _mtpDevice.PropertyChanged += _mtpCamPostViewChanged;
            _mtpDevice.PropertyChanged += _mtpCamLargePostViewChanged;
            _mtpDevice.PropertyChanged += _mtpCamFileTransferred;
            _mtpDevice.PropertyChanged += _mtpCamConditionChanged;
            _mtpDevice.PropertyChanged += _mtpCamParameterListChanged;
            _mtpDevice.PropertyChanged += _mtpDestinationFolderChanged;
            _mtpDevice.PropertyChanged += _mtpCameraSettingFailed;

            // クラス初期化が必要
            _mtpDevice.TimerInitialize();

            // 接続状態の表示
            IsConnected = true;
            // IsConnected is already true at this point, so a nested call during the UI setup
            // below stops at the IsConnected check.
            ConnectStateImg.Visibility = Visibility.Visible;
            ConnectBtn.IsChecked = true;
            // The button's tooltip now names the disconnect action, since pressing the checked
            // button ends the connection.
            ToolTip connectTip = new ToolTip();
            connectTip.Content = RemoteAssistant.Properties.Resources.BtnDisconnect;
            ConnectBtn.ToolTip = connectTip;
            ModelNameLbl.Content = _mtpDevice.Model;
            ModelNameLbl.ToolTip = _mtpDevice.Model;

            // L.Sカメラは、遠隔機能の半分が使えないので、かなり削る。
            if (_mtpDevice.IsLS)
            {
                // L.S models collapse the live view button; live view is started automatically for
                // them at the end of this method instead.
                LiveViewBtn.Visibility = Visibility.Collapsed;
                GreenBtn.Visibility = Visibility.Collapsed;
                DriveModeLbl.Visibility = Visibility.Collapsed;
                LSWBModeLbl.Visibility = Visibility.Visible;
                WBModeLbl.Visibility = Visibility.Collapsed;
                CIModeLbl.Visibility = Visibility.Collapsed;
                LSCIModeLbl.Visibility = Visibility.Visible;
                FileFormatCbx.Visibility = Visibility.Collapsed;
                GbxTransferFormat.Visibility = Visibility.Collapsed;
                LsProgModeLbl.Visibility = Visibility.Visible;
                // L.S models are kept at the normal window size and the resize button is removed
                // so the size cannot be changed.
                ChangeMainWindowState((int)AppWindowSizeState.Normal);
                ResizeBtn.Visibility = Visibility.Collapsed;
            }
            else
            {
                // LiveViewのコントロール
                LvControlTab.Visibility = Visibility.Collapsed;

                // 取得ファイル形式　RAW/JPG/PANO/TIFF
                GbxTransferFormat.Visibility = Visibility.Visible;

                // 露出ブラケティングコントロール
                if (_mtpDevice.IsExpBracketSupport)
                {
                    ExpBktLvl.Visibility = Visibility.Visible;
                    ExpBracketModeCbx.Visibility = Visibility.Visible;
                    ExpBracketStepCbx.Visibility = Visibility.Visible;

                    // 露出ブラケットセットの設定
                    ExpBracketStepCbx.ItemsSource = _mtpDevice.ExpBracketStepCbxItems;
                    // SelectedIndex is set after ItemsSource so the index refers to the device's
                    // step list and not to an earlier one.
                    ExpBracketStepCbx.SelectedIndex = _mtpDevice.EvBracketStepCurrentIndex;
                }
                else
                {
                    ExpBktLvl.Visibility = Visibility.Collapsed;
                    ExpBracketModeCbx.Visibility = Visibility.Collapsed;
                    ExpBracketStepCbx.Visibility = Visibility.Collapsed;
                }

                // DriveCbxComboBoxに追加を行う機種の判定をさせます
                if (_mtpDevice.Model.StartsWith(Defines.MODEL_645Z))
                {
                    // Only the 645Z branch sets IndependentMirrorUp to true; every other non-L.S
                    // model sets it to false below.
                    IndependentMirrorUp = true;     // 645Zではミラーup独立動作

                    Lvx2xCbi.Visibility = Visibility.Visible;
                    Lvz10xCbi.Visibility = Visibility.Hidden;
                    Lvz12xCbi.Visibility = Visibility.Visible;
                    Lvz16xCbi.Visibility = Visibility.Visible;
                    CamFocusAssistExtractCbi.Visibility = Visibility.Hidden;

                    // Hidden keeps the item's layout space inside the drop-down while making it
                    // invisible; Collapsed, used elsewhere in this method, removes the space too.
                    DriveCbxItem_Bracket.Visibility = Visibility.Hidden;
                    DriveCbxItem_BracketSelf.Visibility = Visibility.Hidden;
                    DriveCbxItem_BracketRemote.Visibility = Visibility.Hidden;
                    DriveCbxItem_ContM.Visibility = Visibility.Hidden;
                    DriveCbxItem_MUp.Visibility = Visibility.Hidden;
                    DriveCbxItem_MUpRemote.Visibility = Visibility.Hidden;
                    DriveCbxItem_Int.Visibility = Visibility.Hidden;
                    DriveCbxItem_IntMulti.Visibility = Visibility.Hidden;
                    DriveCbxItem_IntMovie.Visibility = Visibility.Hidden;
                    DriveCbxItem_StarStream.Visibility = Visibility.Hidden;
                    DriveCbxItem_SelfTmrCont.Visibility = Visibility.Hidden;

                    DriveCbxItem_SelfTmrContHi.Visibility = Visibility.Hidden;
                    DriveCbxItem_SelfTmrContMi.Visibility = Visibility.Hidden;
                    DriveCbxItem_SelfTmrContLo.Visibility = Visibility.Hidden;
                    DriveCbxItem_SelfTmr2secContHi.Visibility = Visibility.Hidden;
                    DriveCbxItem_SelfTmr2secContMi.Visibility = Visibility.Hidden;
                    DriveCbxItem_SelfTmr2secContLo.Visibility = Visibility.Hidden;
                    DriveCbxItem_RemoteCont_H.Visibility = Visibility.Hidden;
                    DriveCbxItem_RemoteCont_M.Visibility = Visibility.Hidden;
                    DriveCbxItem_RemoteCont_L.Visibility = Visibility.Hidden;
                    DriveCbxItem_Remote3secCont_H.Visibility = Visibility.Hidden;
                    DriveCbxItem_Remote3secCont_M.Visibility = Visibility.Hidden;
                    DriveCbxItem_Remote3secCont_L.Visibility = Visibility.Hidden;
                    DriveCbxItem_BracketSelf2sec.Visibility = Visibility.Hidden;
                    DriveCbxItem_BracketRemote3sec.Visibility = Visibility.Hidden;
                    DriveCbxItem_MotionBktRemote.Visibility = Visibility.Hidden;
                    DriveCbxItem_MotionBktRemote3sec.Visibility = Visibility.Hidden;
                    DriveCbxItem_DOFBktRemote.Visibility = Visibility.Hidden;
                    DriveCbxItem_DOFBktRemote3sec.Visibility = Visibility.Hidden;
                    DriveCbxItem_MUpSelfTimer.Visibility = Visibility.Hidden;
                    DriveCbxItem_MUpSelfTimer2sec.Visibility = Visibility.Hidden;
                    DriveCbxItem_MUpRemote3sec.Visibility = Visibility.Hidden;
                    DriveCbxItem_MultiExpSelfTimer2sec.Visibility = Visibility.Hidden;

                    CICbxItemAutoSelect.Visibility = Visibility.Hidden;
                    CICbxItem_Flat.Visibility = Visibility.Hidden;
                    CICbxItem_Satobi.Visibility = Visibility.Hidden;        // 4/24

                    // 読み出し形式に「TIFF」を追加
                    FmtCbi_TIFF.Visibility = Visibility.Visible;
                }
                else
                {
                    IndependentMirrorUp = false;
                    // ミラーロックアップ値はカメラ機種別

                    // 焼き込み色情報の表示
                    if (_mtpDevice.IsCISatobiSupported)
                    {
                        CICbxItem_Satobi.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        CICbxItem_Satobi.Visibility = Visibility.Hidden;
                    }

                    // With at least one supported image tone, each tone item follows its own flag,
                    // so for example a camera with only ITGold set shows just the Gold item.
                    if (_mtpDevice.SupportImageToneNum > 0)
                    {
                        // LastSupportImageToneNum is updated only when the count is above zero; a
                        // zero count leaves the previous value in place.
                        LastSupportImageToneNum = _mtpDevice.SupportImageToneNum;
                        CICbxItem_Harubeni.Visibility = _mtpDevice.ImageToneSetting.ITHarubeni ? Visibility.Visible : Visibility.Collapsed;
                        CICbxItem_Katen.Visibility = _mtpDevice.ImageToneSetting.ITKaten ? Visibility.Visible : Visibility.Collapsed;
                        CICbxItem_Kyusyu.Visibility = _mtpDevice.ImageToneSetting.ITKyusyu ? Visibility.Visible : Visibility.Collapsed;
                        CICbxItem_Fuyuno.Visibility = _mtpDevice.ImageToneSetting.ITFuyuno ? Visibility.Visible : Visibility.Collapsed;
                        CICbxItem_Gold.Visibility = _mtpDevice.ImageToneSetting.ITGold ? Visibility.Visible : Visibility.Collapsed;
                    }
                    else
                    {
                        CICbxItem_Harubeni.Visibility = Visibility.Hidden;
                        CICbxItem_Katen.Visibility = Visibility.Hidden;
                        CICbxItem_Kyusyu.Visibility = Visibility.Hidden;
                        CICbxItem_Fuyuno.Visibility = Visibility.Hidden;
                        CICbxItem_Gold.Visibility = Visibility.Hidden;
                    }

                    // 高精細表示
                    if (_mtpDevice.IsPcLvHighResolutionSupported)
                    {
                        WinCntxItemExpand.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Without high-resolution PC live view the expand menu item is hidden and
                        // the window is forced back to normal size, in case it was left expanded.
                        WinCntxItemExpand.Visibility = Visibility.Hidden;
                        ChangeMainWindowState((int)AppWindowSizeState.Normal);
                    }

                    // ピント確認機能
                    if (_mtpDevice.Model.StartsWith(Defines.MODEL_K_3III))
                    {
                        // Model checks here use StartsWith, so names that only begin with the
                        // defined model string also match.
                        Lvx2xCbi.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        Lvx2xCbi.Visibility = Visibility.Visible;
                    }
                    Lvz12xCbi.Visibility = Visibility.Hidden;
                    Lvz16xCbi.Visibility = Visibility.Visible;
                    DriveCbxItem_Bracket.Visibility = Visibility.Visible;
                    DriveCbxItem_BracketSelf.Visibility = Visibility.Visible;
                    DriveCbxItem_ContM.Visibility = Visibility.Visible;
                    DriveCbxItem_MUp.Visibility = Visibility.Visible;
                    DriveCbxItem_Int.Visibility = Visibility.Visible;
                    DriveCbxItem_IntMulti.Visibility = Visibility.Visible;
                    DriveCbxItem_IntMovie.Visibility = Visibility.Visible;
                    DriveCbxItem_StarStream.Visibility = Visibility.Visible;

                    // KPはレリーズボタンからのリモートとレリーズ優先かを選べるようになったので、reMU撤去　2018/1/21
                    if (_mtpDevice.Model.StartsWith(Defines.MODEL_KP))
                    {
                        // On KP models the remote-release drive items are hidden, while the other
                        // items set just above stay visible.
                        DriveCbxItem_BracketRemote.Visibility = Visibility.Hidden;
                        DriveCbxItem_Remote.Visibility = Visibility.Hidden;
                        DriveCbxItem_Remote3Sec.Visibility = Visibility.Hidden;
                        DriveCbxItem_RemoteCont.Visibility = Visibility.Hidden;
                        DriveCbxItem_MUpRemote.Visibility = Visibility.Hidden;
                        DriveCbxItem_MultiExpRemote.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        DriveCbxItem_BracketRemote.Visibility = Visibility.Visible;
                        DriveCbxItem_Remote.Visibility = Visibility.Visible;
                        DriveCbxItem_Remote3Sec.Visibility = Visibility.Visible;
                        DriveCbxItem_RemoteCont.Visibility = Visibility.Visible;
                        DriveCbxItem_MUpRemote.Visibility = Visibility.Visible;
                        DriveCbxItem_MultiExpRemote.Visibility = Visibility.Visible;
                    }

                    // スベり止め
                    if (_mtpDevice.IsSelfTimerContinuousNewSupported)
                    {
                        // This block runs after the KP block, so it wins where both touch the same
                        // item: RemoteCont is hidden here even on a non-KP camera that just showed
                        // it.
                        DriveCbxItem_SelfTmrCont.Visibility = Visibility.Hidden;
                        DriveCbxItem_RemoteCont.Visibility = Visibility.Hidden;
                        DriveCbxItem_SelfTmrContHi.Visibility = Visibility.Visible;
                        DriveCbxItem_SelfTmrContMi.Visibility = Visibility.Visible;
                        DriveCbxItem_SelfTmrContLo.Visibility = Visibility.Visible;
                        DriveCbxItem_SelfTmr2secContHi.Visibility = Visibility.Visible;
                        DriveCbxItem_SelfTmr2secContMi.Visibility = Visibility.Visible;
                        DriveCbxItem_SelfTmr2secContLo.Visibility = Visibility.Visible;
                        DriveCbxItem_RemoteCont_H.Visibility = Visibility.Visible;
                        DriveCbxItem_RemoteCont_M.Visibility = Visibility.Visible;
                        DriveCbxItem_RemoteCont_L.Visibility = Visibility.Visible;
                        DriveCbxItem_Remote3secCont_H.Visibility = Visibility.Visible;
                        DriveCbxItem_Remote3secCont_M.Visibility = Visibility.Visible;
                        DriveCbxItem_Remote3secCont_L.Visibility = Visibility.Visible;
                        DriveCbxItem_BracketSelf2sec.Visibility = Visibility.Visible;
                        DriveCbxItem_BracketRemote3sec.Visibility = Visibility.Visible;
                        DriveCbxItem_MUpSelfTimer.Visibility = Visibility.Visible;
                        DriveCbxItem_MUpSelfTimer2sec.Visibility = Visibility.Visible;
                        DriveCbxItem_MUpRemote3sec.Visibility = Visibility.Visible;
                        DriveCbxItem_MultiExpSelfTimer2sec.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Older cameras get the single continuous self-timer and remote items,
                        // with all the split high, middle and low variants hidden.
                        DriveCbxItem_SelfTmrCont.Visibility = Visibility.Visible;
                        DriveCbxItem_RemoteCont.Visibility = Visibility.Visible;
                        DriveCbxItem_SelfTmrContHi.Visibility = Visibility.Hidden;
                        DriveCbxItem_SelfTmrContMi.Visibility = Visibility.Hidden;
                        DriveCbxItem_SelfTmrContLo.Visibility = Visibility.Hidden;
                        DriveCbxItem_SelfTmr2secContHi.Visibility = Visibility.Hidden;
                        DriveCbxItem_SelfTmr2secContMi.Visibility = Visibility.Hidden;
                        DriveCbxItem_SelfTmr2secContLo.Visibility = Visibility.Hidden;
                        DriveCbxItem_RemoteCont_H.Visibility = Visibility.Hidden;
                        DriveCbxItem_RemoteCont_M.Visibility = Visibility.Hidden;
                        DriveCbxItem_RemoteCont_L.Visibility = Visibility.Hidden;
                        DriveCbxItem_Remote3secCont_H.Visibility = Visibility.Hidden;
                        DriveCbxItem_Remote3secCont_M.Visibility = Visibility.Hidden;
                        DriveCbxItem_Remote3secCont_L.Visibility = Visibility.Hidden;
                        DriveCbxItem_BracketSelf2sec.Visibility = Visibility.Hidden;
                        DriveCbxItem_BracketRemote3sec.Visibility = Visibility.Hidden;
                        DriveCbxItem_MUpSelfTimer.Visibility = Visibility.Hidden;
                        DriveCbxItem_MUpSelfTimer2sec.Visibility = Visibility.Hidden;
                        DriveCbxItem_MUpRemote3sec.Visibility = Visibility.Hidden;
                        DriveCbxItem_MultiExpSelfTimer2sec.Visibility = Visibility.Hidden;
                    }


                    // Flat is shown first and then hidden again only in the K_3III_MONO branch
                    // below.
                    CICbxItem_Flat.Visibility = Visibility.Visible;
                    // K_3 and K_3III_MONO are matched by exact equality while MODEL_FF is matched
                    // by prefix; the first matching test wins, so their order decides which
                    // visibility set a model gets.
                    if (_mtpDevice.Model == Defines.MODEL_K_3)
                    {
                        CICbxItemAutoSelect.Visibility = Visibility.Hidden;
                        CamFocusAssistExtractCbi.Visibility = Visibility.Hidden;
                        Lvz10xCbi.Visibility = Visibility.Visible;
                        Lvz16xCbi.Visibility = Visibility.Hidden;
                    }
                    else if (_mtpDevice.Model.StartsWith(Defines.MODEL_FF))
                    {
                        CICbxItemAutoSelect.Visibility = Visibility.Visible;
                        CamFocusAssistExtractCbi.Visibility = Visibility.Hidden;
                        Lvz10xCbi.Visibility = Visibility.Visible;
                    }
                    else if (_mtpDevice.Model == Defines.MODEL_K_3III_MONO)
                    {
                        CICbxItemAutoSelect.Visibility = Visibility.Hidden;
                        CICbxItemVivid.Visibility = Visibility.Hidden;
                        CICbxItemNatural.Visibility = Visibility.Hidden;
                        CICbxItemPortrait.Visibility = Visibility.Hidden;
                        CICbxItemLandscape.Visibility = Visibility.Hidden;
                        CICbxItemMiyabi.Visibility = Visibility.Hidden;
                        // The monochrome model hides Satobi and Gold after the capability checks
                        // above may have shown them, and shows only the monochrome tones.
                        CICbxItem_Satobi.Visibility = Visibility.Hidden;
                        CICbxItem_Gold.Visibility = Visibility.Hidden;
                        CICbxItemPoptune.Visibility = Visibility.Hidden;
                        CICbxItemHonoka.Visibility = Visibility.Hidden;
                        CICbxItem_Flat.Visibility = Visibility.Hidden;
                        CICbxItemBleachBypass.Visibility = Visibility.Hidden;
                        CICbxItemReversalFilm.Visibility = Visibility.Hidden;
                        CICbxItemMonotone.Visibility = Visibility.Hidden;
                        CICbxItemCrossprocess.Visibility = Visibility.Hidden;
                        CICbxItemMonochromeStandard.Visibility = Visibility.Visible;
                        CICbxItemMonochromeHard.Visibility = Visibility.Visible;
                        CICbxItemMonochromeSoft.Visibility = Visibility.Visible;
                        CamFocusAssistExtractCbi.Visibility = Visibility.Visible;
                        Lvz10xCbi.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        // Models matched by none of the tests above show auto-select and
                        // focus-assist extraction and hide 10x zoom.
                        CICbxItemAutoSelect.Visibility = Visibility.Visible;
                        CamFocusAssistExtractCbi.Visibility = Visibility.Visible;
                        Lvz10xCbi.Visibility = Visibility.Hidden;
                    }

                    FmtCbi_TIFF.Visibility = Visibility.Hidden;
                }

                CIModeCbx.Visibility = Visibility.Visible;

                // Monochrome models collapse the white balance combo box outright.
                if (_mtpDevice.IsMonochromeModel)
                {
                    WBModeCbx.Visibility = Visibility.Collapsed;
                }
                else
                {
                    WBModeCbx.Visibility = Visibility.Visible;
                }

                if (!_mtpDevice.Model.StartsWith(Defines.MODEL_645Z) && _mtpDevice.Model != Defines.MODEL_K_3)
                {
                    // Only the 645Z prefix and the exact K_3 name keep the flash white balance
                    // item; this line only ever hides it.
                    WBCbxItemFlash.Visibility = Visibility.Hidden;  //645D,K-3以外はフラッシュ無し
                }

                DriveModeCbx.Visibility = Visibility.Visible;
                //露出補正ステップ0.5かどうかの判定はここで
                _expStepFlg = _mtpDevice.IsExposureStepHalf;

                FileFormatCbx.Visibility = Visibility.Visible;
            }
            // The serial number label is set for every model, L.S included.
            SerialNoLbl.Content = _mtpDevice.SerialNumber;

            // WPF throws if ItemsSource is assigned while the Items collection still holds
            // entries, so each combo box is emptied before its source is bound.
            ShutterSpeedCbx.Items.Clear();
            ShutterSpeedCbx.ItemsSource = _mtpDevice.TvCbxItems;
            // Setting SelectedIndex after binding makes the index point into the device's list; an
            // index that is out of range leaves nothing selected.
            ShutterSpeedCbx.SelectedIndex = _mtpDevice.TvCurrentIndex;

            ApertureCbx.Items.Clear();
            ApertureCbx.ItemsSource = _mtpDevice.AvCbxItems;
            ApertureCbx.SelectedIndex = _mtpDevice.AvCurrentIndex;

            SensitivityCbx.Items.Clear();
            SensitivityCbx.ItemsSource = _mtpDevice.SvCbxItems;
            SensitivityCbx.SelectedIndex = _mtpDevice.SvCurrentIndex;

            ExpCmpCbx.Items.Clear();
            ExpCmpCbx.ItemsSource = _mtpDevice.XvCbxItems;
            ExpCmpCbx.SelectedIndex = _mtpDevice.XvCurrentIndex;

            if (_mtpDevice.IsLS)
            {
                // The slider runs from 0 to count - 1 so each position is an index into the focal
                // length list; with 5 entries the slider covers 0 to 4.
                ZoomSlider.Maximum = _mtpDevice.FocalLengthCbxItems.Count - 1;
                // The collection the combo box was bound to is emptied before a new collection
                // built from the device's items replaces it.
                _ocFocalLength.Clear();
                _ocFocalLength = new ObservableCollection<string>(_mtpDevice.FocalLengthCbxItems);
                FocalLengthCbx.ItemsSource = _ocFocalLength;
                FocalLengthCbx.SelectedIndex = _mtpDevice.FLCurrentIdx;

                // L.S models start with slot 1 checked and slot 2 unchecked, before the card state
                // checks below can change them.
                SD1WritingModeChk.IsChecked = true;
                SD2WritingModeChk.IsChecked = false;

                // LSの初期値はJPEG出力
                JpegAcquisitionSw.IsChecked = true;

                // Pモードの判定
                LsProgModeImg.Source = LsProgModeImages[_mtpDevice.ProgMode];

                // カードとの組み合わせで画像形式の選択肢を調整及び表示
                // M9変型判定後にやる
                ImageSizeCbiSetting(ImgSizeCbxMode.LS_Norm);
            }

            // An SD1State of 0 unchecks slot 1 for every model; only non-L.S models also disable
            // the box, so L.S leaves it clickable.
            if (_mtpDevice.SD1State == 0)
            {
                SD1WritingModeChk.IsChecked = false;
                // LSの場合は、Fileスロットはオンオフできないので、引き続きオンのままにする
                if (!_mtpDevice.IsLS)
                    SD1WritingModeChk.IsEnabled = false;
            }

            // A slot 2 state of 0 both unchecks and disables slot 2 on all models.
            if (_mtpDevice.SD2State == 0)
            {
                SD2WritingModeChk.IsChecked = false;
                SD2WritingModeChk.IsEnabled = false;
            }

            // IsChecked.Value needs a non-null IsChecked, so these check boxes must not be in the
            // indeterminate state.
            _mtpDevice.IsRawSaving = RawAcquisitionSw.IsChecked.Value;
            _mtpDevice.IsJpgSaving = JpegAcquisitionSw.IsChecked.Value;
            _mtpDevice.IsTifSaving = TiffAcquisitionSw.IsChecked.Value;
            // The writing mode is a bit sum of slot 1 as 1 and slot 2 as 2: both checked gives 3,
            // only slot 2 gives 2, neither gives 0.
            _mtpDevice.SDWritingMode = (SD1WritingModeChk.IsChecked.Value ? 1 : 0) + (SD2WritingModeChk.IsChecked.Value ? 2 : 0);
            // Any touch AF selection past the first item counts as on.
            _mtpDevice.TouchAFSwitch = TouchAFSwitchCbx.SelectedIndex > 0;
            _mtpDevice.IsReleaseWithAF = AppOptions.CurrentSetting.IsReleaseWithAf;
            // The zoom text has its trailing 'x' characters removed and is parsed as a byte, so
            // "4x" becomes 4; byte.Parse throws on text that is not a number from 0 to 255.
            _mtpDevice.LvZoomMag = byte.Parse(((ComboBoxItem)LvZoomMagnificationCbx.SelectedItem).Content.ToString().TrimEnd(new char[] { 'x' }));
            _mtpDevice.Dcu5Path = _pathOfDcu5;
            _mtpDevice.Dcu5LinkSw = AppOptions.CurrentSetting.IsLinkDCU5;
            _mtpDevice.LrPlginLinkSw = _cmdopIsLinkLrPlugin;
            _mtpDevice.IsShowLargePostView = AppOptions.CurrentSetting.IsShowPostViewWindow;

            if (_mtpDevice.Model == Defines.MODEL_645D)
            {
                // The 645D uses the older image tables indexed by SD1State and SD2State; other
                // models use the newer tables indexed by the card state properties, and each value
                // must be a valid index.
                SD1Img.Source = SD1Images[_mtpDevice.SD1State]; //[Status]SD Card Status表示
                SD2Img.Source = SD2Images[_mtpDevice.SD2State];
                SD1RemainLbl.Visibility = Visibility.Collapsed;
                SD2RemainLbl.Visibility = Visibility.Collapsed;
            }
            else   //K-3,新型機
            {
                SD1Img.Source = SD1ImagesNew[_mtpDevice.Sd1CardState]; //[Status]SD Card Status表示

                if (_mtpDevice.InternalDriveActivity)
                {
                    //PENTAX KP対応で追加
                    InMemoryLbl.Visibility = Visibility.Visible;
                    // With the internal drive active, the remaining count moves to the second
                    // label and the slot 1 details are collapsed.
                    SD2RemainLbl.Visibility = Visibility.Visible;
                    SD1RemainLbl.Visibility = Visibility.Collapsed;
                    SD1FmtImg.Visibility = Visibility.Collapsed;
                    SD1SizeImg.Visibility = Visibility.Collapsed;
                    SD1StarImg.Visibility = Visibility.Collapsed;
                }
                else
                {
                    SD1RemainLbl.Visibility = Visibility.Visible; //K-3兼用
                }

                // ダブルスロットサポートの新型機の場合必要
                if (_mtpDevice.IsDualSlot)
                {
                    // Dual-slot models show the second slot's image, writing check, remaining
                    // label and slot setting combo box.
                    SD2Img.Source = SD2ImagesNew[_mtpDevice.Sd2CardState];
                    SD2WritingModeChk.Visibility = Visibility.Visible; //[Writing Mode]2nd media着色記録チェック
                    SD2RemainLbl.Visibility = Visibility.Visible;
                    SlotSettingCbx.Visibility = Visibility.Visible;
                }
                else
                {
                    // On single-slot models the second slot image is cleared and its writing check
                    // collapsed.
                    SD2Img.Source = null;
                    SD2WritingModeChk.Visibility = Visibility.Collapsed;
                    MovieSlotSettingCbx.Visibility = Visibility.Collapsed;
                }

                ShutterSpeedCbx.Visibility = Visibility.Visible; //[Exposure Control]SS
                ApertureCbx.Visibility = Visibility.Visible; //[Exposure Control]Av

                // DisconnectDevice collapses these buttons, so a camera without the feature leaves
                // them collapsed.
                if (_mtpDevice.IsApertureKeepSupported && AppOptions.CurrentSetting.ShowApertureFixBtn)
                {
                    ApertureKeepBtn.Visibility = Visibility.Visible; // [Aperture Preview]Av Keep
                }
                if (_mtpDevice.IsColorTempSettingSupported)
                {
                    WBColorTempBtn.Visibility = Visibility.Visible; // [White Balance]色温度ボタン
                }
                if (_mtpDevice.IsCIDetailParameterSupported)
                {
                    CIDetailsBtn.Visibility = Visibility.Visible;
                }

                SensitivityCbx.Visibility = Visibility.Visible; //[Exposure Control]ISO
                ExpCmpCbx.Visibility = Visibility.Visible; //[Exposure Control]EV

                //*通常カメラ(PENTAX 645Z/PENTAX K-3)はこちらを有効にする（L.SはLS用をCheck）

                GreenBtn.IsEnabled = true;
                LiveViewBtn.IsEnabled = true;
                AFBtn.IsEnabled = true;
                ShutterBtn.IsEnabled = true;
                TouchAFSwitchCbx.IsEnabled = true;
                LVZoomSwitchBtn.IsEnabled = true;
                LvZoomMagnificationCbx.IsEnabled = true;
                FocusFineTunePanel.Visibility = Visibility.Visible;
                FileImageSizeCbx.Visibility = Visibility.Visible;
                FileJpgCmpCbx.Visibility = Visibility.Visible;
            }

            // The success text replaces any earlier message in the block.
            MessageTextBlock.Inlines.Clear();
            MessageTextBlock.Inlines.Add(RemoteAssistant.Properties.Resources.TbxCamConnected);
            // The free space is worked out only after the save folder branch has set _driveToSave
            // or the free space fields.
            CalcAvailableDriveSpace();

            // These settings come from the window's own fields and are copied into the device on
            // each connect.
            _mtpDevice.IsDotNet451Later = _isDotNet451Later;
            _mtpDevice.IsOuterViewer = _existOuterViewer;
            _mtpDevice.OuterViewerPath = _outerViewerPath;

            if (_mtpDevice.IsLS)
            {
                // L.S models have no live view button, so PC live view is started here as the last
                // step of connecting.
                PcLiveViewStart();
            }
        }
    }
}
