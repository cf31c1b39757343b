/*
 * Turns property-change notifications from the camera object `_mtpDevice` into WPF updates in the
 * main window. Each handler acts only when `PropertyName` matches its own name. Several handlers
 * queue their work on the window's Dispatcher with `BeginInvoke`, so controls are touched on the
 * UI thread and the caller does not wait. Post-view images are decoded from the device's memory
 * streams into frozen bitmaps, with forced full garbage collections around the decode to reclaim
 * large image buffers. Mode switching, the movie recording timer and free-space tooltips read
 * shared device flags and are tied together through `ChangeUI4MovieMode`.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace RemoteAssistant
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Acts only on "PostViewRefreshed". It shows the saved file name and the first transfer
        /// indicator, then decodes the JPEG in `MemStreamPostView`. The image goes to
        /// `PostViewImg`, rotated by `PostViewRotate`, in PC live view mode, and to `LiveViewImg`
        /// otherwise. Any exception ends the method quietly, but the `finally` block's collection
        /// still runs.
        /// </summary>
        private void PostViewRefresh(object sender, PropertyChangedEventArgs e)
        {
            // キャプチャー結果取得
            if (e.PropertyName == "PostViewRefreshed")
            {
                try
                {
                    FileNameInTransfer.Content = _mtpDevice.SaveFileName;
                    FileTransferringImg.Source = FileTransferringIndicaterImages[0];
                    FileTransferringImg.Visibility = Visibility.Visible;

                    // Dropping the current live view bitmap first makes it unreachable, so the
                    // collection that follows can reclaim its pixel buffer before a new image is
                    // allocated.
                    LiveViewImg.Source = null;
                    if (_isDotNet451Later)
                    {
                        // `CompactOnce` asks the next blocking full collection to compact the
                        // large object heap, where big bitmap buffers live; the setting reverts by
                        // itself after that collection. The flag guards a property that exists
                        // only from .NET 4.5.1.
                        GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                    }
                    // The first pass queues unreachable objects with finalizers,
                    // `WaitForPendingFinalizers` runs them, and the second pass frees what those
                    // finalizers released.
                    GC.Collect(2, GCCollectionMode.Forced);
                    GC.WaitForPendingFinalizers();
                    GC.Collect(2, GCCollectionMode.Forced);

                    // `OnLoad` reads the whole image during construction, which is what allows the
                    // source stream to be disposed on the very next line. `IgnoreImageCache` stops
                    // a previously cached image from being reused.
                    jpgPostView = new JpegBitmapDecoder(_mtpDevice.MemStreamPostView,
                        BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.OnLoad);
                    _mtpDevice.MemStreamPostView.Dispose();

                    // A frozen frame is immutable, so WPF can share it without change tracking and
                    // it can be used from any thread.
                    jpgPostView.Frames[0].Freeze();
                    if (_mtpDevice.PcLiveViewMode)
                    {
                        PostViewImg.Source = jpgPostView.Frames[0];
                        RotatePostView(_mtpDevice.PostViewRotate);
                    }
                    else
                    {
                        LiveViewImg.Source = jpgPostView.Frames[0];
                        RotateLvPanel(false);
                    }
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    if (_isDotNet451Later)
                    {
                        GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                    }
                    GC.Collect(2, GCCollectionMode.Forced);
                    GC.WaitForPendingFinalizers();
                    GC.Collect(2, GCCollectionMode.Forced);
                }
            }
        }

        /// <summary>
        /// Delegate type with the handler's signature, so `BeginInvoke` can pass `sender` and `e`
        /// through as arguments.
        /// </summary>
        delegate void LargePostViewRefreshDelegate(object sender, PropertyChangedEventArgs e);

        /// <summary>
        /// Queues `LargePostViewRefresh` on the UI dispatcher and returns at once; the actual
        /// decode happens later on the UI thread.
        /// </summary>
        private void LargePostViewRefreshed(object sender, PropertyChangedEventArgs e)
        {
            // UIスレッドにinvoke
            this.Dispatcher.BeginInvoke(new LargePostViewRefreshDelegate(LargePostViewRefresh), sender, e);
        }

        /// <summary>
        /// Acts only on "LargePostViewRefreshed". It shows the separate preview window and titles
        /// it with the saved file name. The large image is decoded from `MemStreamLargePostView`
        /// with `BitmapDecoder.Create`, which picks the decoder from the stream's contents, and the
        /// window's rotation is set from `PostViewRotate`. Errors end the method quietly, and the
        /// `finally` collection still runs.
        /// </summary>
        private void LargePostViewRefresh(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LargePostViewRefreshed")
            {
                try
                {
                    PVWindow.Show();
                    // Clearing the old image before collecting lets the previous large bitmap be
                    // reclaimed before the next one is decoded.
                    PVWindow.LargePostViewImage.Source = null;
                    PVWindow.Title = _mtpDevice.SaveFileName + " - IMAGE Transmitter 2";

                    if (_isDotNet451Later)
                    {
                        GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                    }
                    GC.Collect(2, GCCollectionMode.Forced);
                    GC.WaitForPendingFinalizers();
                    GC.Collect(2, GCCollectionMode.Forced);
                    Thread.Sleep(5);

                    BitmapDecoder ld = BitmapDecoder.Create(_mtpDevice.MemStreamLargePostView,
                        BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.OnLoad);
                    _mtpDevice.MemStreamLargePostView.Dispose();

                    ld.Frames[0].Freeze();
                    // A second frame is frozen only when the stream holds one; only `Frames[0]` is
                    // ever displayed.
                    if (ld.Frames.Count > 1)
                    {
                        ld.Frames[1].Freeze();
                    }

                    if (_isDotNet451Later)
                    {
                        GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                    }
                    GC.Collect(2, GCCollectionMode.Forced);
                    GC.WaitForPendingFinalizers();
                    GC.Collect(2, GCCollectionMode.Forced);
                    Thread.Sleep(5);

                    PVWindow.LargePostViewImage.Source = ld.Frames[0];
                    PVWindow.Rotation = _mtpDevice.PostViewRotate;
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    if (_isDotNet451Later)
                    {
                        GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                    }
                    GC.Collect(2, GCCollectionMode.Forced);
                    GC.WaitForPendingFinalizers();
                    GC.Collect(2, GCCollectionMode.Forced);
                }
            }
        }

        /// <summary>
        /// Swaps the controls between movie layout (`isMovie` true) and still layout (false). Both
        /// branches choose slot labels from the dual-slot and internal-drive flags and handle live
        /// view per model. The movie branch creates the recording timer but does not start it. The
        /// still branch stops that timer and finishes by recomputing the free-space tooltips.
        /// </summary>
        private void ChangeUI4MovieMode(bool isMovie)
        {
            if (isMovie)
            {
                // 動画記録
                GbxMovieTransferFormat.Visibility = Visibility.Visible; // 「動画画像転送フォーマット設定」GroupBox表示
                GbxTransferFormat.Visibility = Visibility.Collapsed;    // 「静止画画像転送フォーマット設定」GroupBox非表示

                if (_mtpDevice.IsExpBracketSupport)
                {   // ブラケット撮影設定非表示
                    ExpBktLvl.Visibility = Visibility.Collapsed;
                    ExpBracketModeCbx.Visibility = Visibility.Collapsed;
                    ExpBracketStepCbx.Visibility = Visibility.Collapsed;
                }

                // Copies the movie acquisition switch state to the device. The cast assumes
                // `IsChecked` holds a value.
                _mtpDevice.IsMovieSaving = (bool)MovieAcquisitionSw.IsChecked;
                // The timer is created once, with infinite due time and period, so it stays
                // dormant until `MovieRecordingTimer(true)` starts it. Later calls reuse the same
                // instance.
                if (movieRecordingTimer == null)
                {
                    movieRecordingTimerDelegate = new TimerCallback(MovieRecordingTimerTask);
                    movieRecordingTimer = new Timer(movieRecordingTimerDelegate, null, Timeout.Infinite, Timeout.Infinite);
                }

                if (_mtpDevice.IsDualSlot)
                {
                    SlotSettingCbx.Visibility = Visibility.Collapsed;       // 静止画記録用スロットCbx非表示
                    MovieSlotSettingCbx.Visibility = Visibility.Visible;    // 動画記録用スロットCbx表示
                }

                if (_mtpDevice.IsLS)
                {
                    // 何故か_mtpDevice.MovieSlot2Statusが常に0になるので、代わりに_mtpDevice.InternalDriveActivityを使用
                    if (_mtpDevice.InternalDriveActivity)
                    {
                        SD2MovieLbl.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        SD1MovieLbl.Visibility = Visibility.Visible;
                    }
                }
                else if (_mtpDevice.MovieCardSlotSetting == 1)
                {
                    SD2MovieLbl.Visibility = Visibility.Visible;
                }
                else
                {
                    SD1MovieLbl.Visibility = Visibility.Visible;
                }

                WBCbxItemMultiAWB.Visibility = Visibility.Collapsed;            // ホワイトバランス設定の「Multi AWB」非表示
                if (_mtpDevice.IsLS)
                {
                    // `ExposureMode` is used directly as an array index, so it must be a valid
                    // position in the image array for the current model.
                    ExpModeImg.Source = LsExpModeImages[_mtpDevice.ExposureMode];
                    if (_mtpDevice.ExposureMode == (int)LSModeDial.User1 || _mtpDevice.ExposureMode == (int)LSModeDial.User2)
                    {
                        LsUserMovieLbl.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    ExpModeImg.Source = MovieExpModeImages[_mtpDevice.ExposureMode];      // 露出設定アイコン
                }

                StillShutterBtnImg.Visibility = Visibility.Collapsed;           // 静止画記録ボタン非表示
                MovieShutterBtnImg.Visibility = Visibility.Visible;             // 動画記録ボタン表示
                MovieShutterBtnOnRecordingImg.Visibility = Visibility.Collapsed;// 動画記録中ボタン非表示
                LblMovieFileFormat.Visibility = Visibility.Visible;             // 「記録ファイルタイプ」Lbl表示
                LblRAWPlusFormat.Visibility = Visibility.Collapsed;             // 「RAW+」ファイルタイプ非表示
                FileFormatCbx.Visibility = Visibility.Collapsed;                // 静止画記録ファイル形式Cbx非表示
                FileImageSizeCbx.Visibility = Visibility.Collapsed;             // 静止画記録サイズCbx非表示
                FileJpgCmpCbx.Visibility = Visibility.Collapsed;                // 静止画圧縮率Cbx非表示
                SlotSettingCbx.Visibility = Visibility.Collapsed;
                SD1FmtImg.Visibility = Visibility.Collapsed;
                SD2FmtImg.Visibility = Visibility.Collapsed;

                // Without movie setting support, the size, star and remaining-space indicators are
                // hidden for both slots. The still branch later restores only those of the active
                // drive.
                if (!_mtpDevice.IsMovieSettingSupported)
                {
                    SD1SizeImg.Visibility = Visibility.Collapsed;
                    SD1StarImg.Visibility = Visibility.Collapsed;
                    SD1RemainLbl.Visibility = Visibility.Collapsed;
                    SD2SizeImg.Visibility = Visibility.Collapsed;
                    SD2StarImg.Visibility = Visibility.Collapsed;
                    SD2RemainLbl.Visibility = Visibility.Collapsed;
                }
                else
                {
                    MoviePixSizeCbx.Visibility = Visibility.Visible;       // 動画記録ピクセルサイズCb表示
                    MovieFrameRateCbx.Visibility = Visibility.Visible;     // 動画記録フレームレートCb表示
                }

                DriveModeCbx.Visibility = Visibility.Collapsed;            // ドライブモードCbx非表示

                CompositionAdjTi.IsEnabled = false;                        // コンポジション調整タブ無効化
                UnchangeableTv.Visibility = Visibility.Collapsed;           // TV設定不可情報非表示
                UnchangeableAv.Visibility = Visibility.Collapsed;           // AV設定不可情報非表示
                UnchangeableSv.Visibility = Visibility.Collapsed;           // SV設定不可情報非表示
                ExpTimerDisp.Visibility = Visibility.Collapsed;             // 露光経過時間情報非表示
                // Models whose name starts with `MODEL_FF` lose live view in movie mode: the
                // button is unchecked and disabled, and the panel, tabs and focus area are hidden.
                // Other models keep live view and refresh its area, rebuilding the grid if it is
                // showing.
                if (_mtpDevice.Model.StartsWith(Defines.MODEL_FF))
                {
                    LiveViewBtn.IsChecked = false;                          // LiveViewボタン押下解除
                    LiveViewBtn.IsEnabled = false;                          // LiveViewボタン無効化
                    LiveViewImg.Source = null;                              // ライブビュー画像を初期化
                    PostViewPanel.Visibility = Visibility.Collapsed;        // ポストビューパネル非表示
                    LvControlTab.Visibility = Visibility.Collapsed;         // ポストビューパネルタブ非表示
                    CompositionAdjTi.Visibility = Visibility.Collapsed;     // コンポジション調整タブ非表示
                    AFAreaBdr.Visibility = Visibility.Collapsed;            // フォーカスエリア非表示

                    // プレビュー画像の回転
                    RotateLvPanel(true);
                    LVGrid.Visibility = Visibility.Collapsed;
                    LVZoomSwitchBtn.IsChecked = false;
                }
                else
                {
                    if (LiveViewBtn.IsChecked == true)
                    {
                        _mtpDevice.RefreshLiveViewAreaInfo();
                        if (LVGrid.Visibility == Visibility.Visible)
                        {
                            createLVGrid();
                        }
                    }
                }
                // Runs for every model, so the movie layout always starts with an empty live view
                // image.
                LiveViewImg.Source = null;
            }
            else
            {
                GbxMovieTransferFormat.Visibility = Visibility.Collapsed; // 「動画画像転送フォーマット設定」GroupBox非表示
                GbxTransferFormat.Visibility = Visibility.Visible;        // 「静止画画像転送フォーマット設定」GroupBox表示

                if (_mtpDevice.IsExpBracketSupport)
                {   // ブラケット撮影設定表示
                    ExpBktLvl.Visibility = Visibility.Visible;
                    ExpBracketModeCbx.Visibility = Visibility.Visible;
                    ExpBracketStepCbx.Visibility = Visibility.Visible;
                    ExpBracketStepCbx.ItemsSource = _mtpDevice.ExpBracketStepCbxItems;
                    ExpBracketStepCbx.SelectedIndex = _mtpDevice.EvBracketStepCurrentIndex;
                }

                // 動画撮影
                MovieRecordingTimer(false);                      // 動画記録経過時間の更新を停止

                MessageTextBlock.Inlines.Clear();
                if (_mtpDevice.IsLS)
                {
                    ExpModeImg.Source = LsExpModeImages[_mtpDevice.ExposureMode];       // 露出設定アイコンを通常に戻す
                    LsUserMovieLbl.Visibility = Visibility.Collapsed;
                }
                else
                {
                    WBCbxItemMultiAWB.Visibility = Visibility.Visible;              // ホワイトバランス設定の「Multi AWB」表示
                    ExpModeImg.Source = ExpModeImages[_mtpDevice.ExposureMode];       // 露出設定アイコンを通常に戻す
                    FileFormatCbx.Visibility = Visibility.Visible;                  // 静止画記録ファイル形式Cb表示
                    DriveModeCbx.Visibility = Visibility.Visible;                   // ドライブモードCb
                    CompositionAdjTi.IsEnabled = true;                              // コンポジション調整有効化
                    if (_mtpDevice.Model.StartsWith(Defines.MODEL_FF))
                    {
                        LiveViewBtn.IsEnabled = true;                               // LiveViewボタン有効化
                    }
                    else
                    {
                        if (LiveViewBtn.IsChecked == true)
                        {
                            _mtpDevice.RefreshLiveViewAreaInfo();
                            if (LVGrid.Visibility == Visibility.Visible)
                            {
                                createLVGrid();
                            }
                        }
                    }
                }

                StillShutterBtnImg.Visibility = Visibility.Visible;             // 静止画記録ボタン表示
                MovieShutterBtnImg.Visibility = Visibility.Collapsed;           // 動画記録ボタン非表示
                MovieShutterBtnOnRecordingImg.Visibility = Visibility.Collapsed;// 動画記録中ボタン非表示
                LblMovieFileFormat.Visibility = Visibility.Collapsed;           // 「再生フォーマット」Lbl非表示
                FileImageSizeCbx.Visibility = Visibility.Visible;               // 静止画記録サイズCb表示
                FileJpgCmpCbx.Visibility = Visibility.Visible;                  // 静止画圧縮率Cb表示
                SD1MovieLbl.Visibility = Visibility.Collapsed;                  // 「スロット1」の動画記録中アイコンを非表示
                // `InternalDriveActivity` decides whether slot 2's or slot 1's capacity indicators
                // come back. The dual-slot block below then also restores slot 2's.
                if (_mtpDevice.InternalDriveActivity)
                {
                    SD2MovieLbl.Visibility = Visibility.Collapsed;              // 「スロット2」の動画記録中アイコンを非表示
                    SD2FmtImg.Visibility = Visibility.Visible;
                    SD2SizeImg.Visibility = Visibility.Visible;
                    SD2StarImg.Visibility = Visibility.Visible;
                    SD2RemainLbl.Visibility = Visibility.Visible;
                }
                else
                {
                    SD1FmtImg.Visibility = Visibility.Visible;
                    SD1SizeImg.Visibility = Visibility.Visible;
                    SD1StarImg.Visibility = Visibility.Visible;
                    SD1RemainLbl.Visibility = Visibility.Visible;
                }
                if (_mtpDevice.IsDualSlot)  // 記録スロットを動画記録用スロットから切り替える
                {
                    // The value -1 is written whenever a dual-slot camera leaves movie mode.
                    _lastMovieSlotSetting = -1; // 記録スロットを動画記録用スロットから切り替えたので
                    SD2MovieLbl.Visibility = Visibility.Collapsed;      // 動画記録中アイコンを非表示
                    SD2FmtImg.Visibility = Visibility.Visible;
                    SD2SizeImg.Visibility = Visibility.Visible;
                    SD2StarImg.Visibility = Visibility.Visible;
                    SD2RemainLbl.Visibility = Visibility.Visible;

                    SlotSettingCbx.Visibility = Visibility.Visible;     // 静止画記録用スロットCb表示
                    MovieSlotSettingCbx.Visibility = Visibility.Collapsed; // 動画記録用スロットCb非表示
                }
                MoviePixSizeCbx.Visibility = Visibility.Collapsed;       // 動画記録ピクセルサイズCb非表示
                MovieFrameRateCbx.Visibility = Visibility.Collapsed;     // 動画記録フレームレートCb非表示

                CalcAvailableDriveSpace();
            }
        }

        delegate void FileTransferDelegate(object sender, PropertyChangedEventArgs e);

        /// <summary>
        /// Queues `CamFileTransferred` on the UI dispatcher without waiting.
        /// </summary>
        private void FileTransferred(object sender, PropertyChangedEventArgs e)
        {
            // UIスレッドにinvoke
            this.Dispatcher.BeginInvoke(new FileTransferDelegate(CamFileTransferred), sender, e);
        }

        /// <summary>
        /// Acts only on "FileTransferred" and switches the transfer indicator to its second image.
        /// Errors while setting the image are swallowed so that the free-space tooltips are still
        /// recomputed.
        /// </summary>
        private void CamFileTransferred(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "FileTransferred")
            {
                try
                {
                    FileTransferringImg.Source = FileTransferringIndicaterImages[1];
                    FileTransferringImg.Visibility = Visibility.Visible;
                }
                catch (Exception)
                {
                }
                CalcAvailableDriveSpace();
            }
        }

        /// <summary>
        /// Converts free bytes to a text in MB, GB or TB. The bytes come from `_driveToSave` when
        /// one is set and from `freeBytesAvailable` otherwise. Example: 5,368,709,120 bytes is 5120
        /// MB, which is not below 1024, so it becomes 5.0 and the text "5.0GB". The "#.0" format
        /// drops a leading zero, so 0.5 MB shows as ".5MB". Values of 1024 GB and above are shown
        /// in TB with no larger unit.
        /// </summary>
        private void CalcAvailableDriveSpace()
        {
            string freeSpaceText;
            double size;
            if (_driveToSave != null)
            {
                size = _driveToSave.AvailableFreeSpace / (1024.0 * 1024.0);
            }
            else
            {
                size = freeBytesAvailable / (1024.0 * 1024.0);
            }

            if (size < 1024)
            {
                freeSpaceText = size.ToString("#.0MB");
            }
            else
            {
                size = size / 1024.0;
                if (size < 1024)
                {
                    freeSpaceText = size.ToString("#.0GB");
                }
                else
                {
                    size = size / 1024.0;
                    freeSpaceText = size.ToString("#.0TB");
                }
            }

            // The text is built before this check, but when disconnected both tooltips are left
            // exactly as they were.
            if (!IsConnected)
            {
                return;
            }

            // The slot 1 tooltip is set only when its writing-mode box is unchecked and slot 1 is
            // active. `IsChecked == false` is not true for an indeterminate (null) box, so that
            // case clears the tooltip.
            if (SD1WritingModeChk.IsChecked == false &&
                _mtpDevice.SD1Activity)
            {
                SD1RemainLbl.ToolTip = freeSpaceText;
            }
            else
			{
				SD1RemainLbl.ToolTip = null;
			}

            if (SD2WritingModeChk.IsChecked == false &&
                _mtpDevice.SD2Activity)
            {
                SD2RemainLbl.ToolTip = freeSpaceText;
            }
            else if (SD1WritingModeChk.IsChecked == false &&
                _mtpDevice.InternalDriveActivity)
            {
                SD2RemainLbl.ToolTip = freeSpaceText;
            }
            else
            {
                SD2RemainLbl.ToolTip = null;
            }
        }

        /// 
        /// 動画記録中かどうかを返す
        /// 
        public bool IsMovieRecording
        {
            get
            {
                return _isMovRec;
            }
        }

        /// <summary>
        /// `true` fires the callback immediately and then every 1000 ms; `false` suspends it with
        /// infinite times. This is a no-op until `ChangeUI4MovieMode` has created the timer.
        /// </summary>
        private void MovieRecordingTimer(bool sw)
        {
            if (movieRecordingTimer == null)
            {
                return;
            }

            if (sw)
            {
                movieRecordingTimer.Change(0, 1000);
            }
            else
            {
                movieRecordingTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread on each timer tick. The timer shuts itself off once the
        /// connection is gone. The counter is only incremented here, never reset. Example: a
        /// counter of 75 gives `TimeSpan(0,0,75)`, shown as "00:01:15". Slot 1 takes priority over
        /// slot 2, and if neither is active the counter still advances but nothing is shown.
        /// </summary>
        private void MovieRecordingTimerTask(object o)
        {
            if (!IsConnected)
            {
                movieRecordingTimer.Change(Timeout.Infinite, Timeout.Infinite);
                return;
            }
            _movieRecordingTimeCounter++;
            if (_mtpDevice.SD1Activity)
            {
                // `Dispatcher.Invoke` is synchronous, so this tick waits until the UI thread has
                // written the label.
                this.Dispatcher.Invoke((Action)(() => SD1RemainLbl.Content = new TimeSpan(0, 0, _movieRecordingTimeCounter).ToString()));
            }
            else if (_mtpDevice.SD2Activity)
            {
                this.Dispatcher.Invoke((Action)(() => SD2RemainLbl.Content = new TimeSpan(0, 0, _movieRecordingTimeCounter).ToString()));
            }
            return;
        }

        delegate void CamConditionRefreshDelegate(object sender, PropertyChangedEventArgs e);

        /// <summary>
        /// Queues `CamConditionDispRefresh` on the UI dispatcher with the original arguments and
        /// returns immediately.
        /// </summary>
        private void CamConditionChanged(object sender, PropertyChangedEventArgs e)
        {
            // UIスレッドにinvoke
            this.Dispatcher.BeginInvoke(new CamConditionRefreshDelegate(CamConditionDispRefresh), sender, e);
        }

        /// <summary>
        /// デバイスの露出設定値リスト(Tv/Av/Sv/Xv、ブラケットステップ)が変わった場合、コンボボックスに再設定する
        /// </summary>
        private void CamParamListChanged(object sender, PropertyChangedEventArgs e)
        {
            // Connection is checked inside the queued action because the device may disconnect
            // between queueing and execution. `ItemsSource` is replaced before `SelectedIndex`, so
            // each index refers to the new list.
            if (e.PropertyName == "CamParamListChanged")
            {
                // UIスレッドにinvoke
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    if (!IsConnected)
                    {
                        return;
                    }
                    ShutterSpeedCbx.ItemsSource = _mtpDevice.TvCbxItems;
                    ShutterSpeedCbx.SelectedIndex = _mtpDevice.TvCurrentIndex;
                    ApertureCbx.ItemsSource = _mtpDevice.AvCbxItems;
                    ApertureCbx.SelectedIndex = _mtpDevice.AvCurrentIndex;
                    SensitivityCbx.ItemsSource = _mtpDevice.SvCbxItems;
                    SensitivityCbx.SelectedIndex = _mtpDevice.SvCurrentIndex;
                    ExpCmpCbx.ItemsSource = _mtpDevice.XvCbxItems;
                    ExpCmpCbx.SelectedIndex = _mtpDevice.XvCurrentIndex;
                    if (_mtpDevice.IsExpBracketSupport)
                    {
                        ExpBracketStepCbx.ItemsSource = _mtpDevice.ExpBracketStepCbxItems;
                        ExpBracketStepCbx.SelectedIndex = _mtpDevice.EvBracketStepCurrentIndex;
                    }
                }));
            }
        }

        /// <summary>
        /// デバイスが保存先フォルダを変えた場合、その保存先を表示する
        /// </summary>
        private void DestinationFolderChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-checks the connection inside the queued action, then shows the device's current
            // save folder as the folder box's tooltip.
            if (e.PropertyName == "DestinationFolderChanged")
            {
                // UIスレッドにinvoke
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    if (!IsConnected)
                    {
                        return;
                    }
                    SaveFolderTbx.ToolTip = _mtpDevice.saveFolder;
                }));
            }
        }

        /// <summary>
        /// カメラの設定変更に失敗した場合、メッセージを表示する
        /// </summary>
        private void CameraSettingFailed(object sender, PropertyChangedEventArgs e)
        {
            // Unlike the handlers above, this one does not check the connection. Its queued action
            // replaces any message text with the fixed resource string.
            if (e.PropertyName == "CameraSettingFailed")
            {
                // UIスレッドにinvoke
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    MessageTextBlock.Inlines.Clear();
                    MessageTextBlock.Inlines.Add(Properties.Resources.TbxCannotChangeCameraSetting);
                }));
            }
        }
    }
}
