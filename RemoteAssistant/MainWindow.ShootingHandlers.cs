/*
 * Event handlers for the main window turn control input into property writes and commands on
 * _mtpDevice, and turn the device's answers back into labels, images and enabled states. Several
 * combo boxes raise a "changing" flag when their list opens and write the chosen index to the
 * device when it closes. A bulb exposure started from the app can be timed by a
 * System.Threading.Timer: its callback counts TSBulbTime down once a second on a pool thread and
 * raises DisplayChanged, and BulbTimerTicked posts the text-box refresh onto the UI dispatcher.
 * SendReleaseCommand chooses between movie recording, bulb exposure, touch-AF-then-release and
 * plain release. The remaining handlers cover composition offsets, window size states and the save
 * folder, where SelectSubFolder may create a numbered or dated subfolder.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.ComponentModel;
using System.Runtime.InteropServices;

using System.Threading;
using System.IO;
using System.Text.RegularExpressions;

namespace RemoteAssistant
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 焦点距離関連メソッド

        /// <summary>
        /// 焦点距離変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // While _IsFocalLengthChanging is raised, slider movement is not sent to the device,
            // so a slider change made during that span does not go back out as a new write.
            if (_IsFocalLengthChanging) return;
            // The slider value is truncated to an index. For example, 3.7 becomes 3, and if
            // FLCurrentIdx is already 3 nothing is sent.
            if ((int)ZoomSlider.Value != _mtpDevice.FLCurrentIdx)
            {
                _mtpDevice.FLCurrentIdx = (int)ZoomSlider.Value;
            }
        }

        #endregion

        #region LSフォーカスモード

        private void LSFocusSettingCbx_DropDownOpened(object sender, EventArgs e)
        {
            // The flag stays raised from the moment the list opens until DropDownClosed clears it,
            // and marks the span in which the user is choosing a focus mode.
            _IsLSFocusSettingChanging = true;
        }

        private void LSFocusSettingCbx_DropDownClosed(object sender, EventArgs e)
        {
            // The mode is written only when the selection differs from the device's current index,
            // so closing the list without a new choice sends nothing.
            if (LSFocusSettingCbx.SelectedIndex != _mtpDevice.LSFocusModeIndex)
            {
                _mtpDevice.LSFocusModeIndex = LSFocusSettingCbx.SelectedIndex;
            }
            // The flag is cleared only after the write, and keyboard focus then goes back to the
            // shutter button, so the combo box no longer holds focus.
            _IsLSFocusSettingChanging = false;
            ShutterBtn.Focus();
        }

        #endregion

        #region バルブタイマー

        private void BulbTimeUpBtn_Click(object sender, RoutedEventArgs e)
        {
            // TimeStep is one second, one minute or one hour, as chosen by clicking the seconds,
            // minutes or hours box.
            TSBulbTime += TimeStep;
            // On clamping, the value is refreshed at seconds level so all three boxes are
            // rewritten, because the limit can change digits outside the selected field. The call
            // after it then refreshes only down to the selected field.
            if (TSBulbTime > TSBulbTimeLimit)
            {
                TSBulbTime = TSBulbTimeLimit;
                RefreshTbxBulbTime(BulbTimeElement.sec);
            }
            RefreshTbxBulbTime(SelectedBulbTimeElement);
        }

        private void BulbtimeDnBtn_Click(object sender, RoutedEventArgs e)
        {
            // For example, 00:00:30 with a one-minute step gives a negative span, which is clamped
            // to zero. The seconds-level refresh then clears the 30 seconds from the display too.
            TSBulbTime -= TimeStep;
            if (TSBulbTime < TimeSpan.Zero)
            {
                TSBulbTime = TimeSpan.Zero;
                RefreshTbxBulbTime(BulbTimeElement.sec);
            }
            RefreshTbxBulbTime(SelectedBulbTimeElement);
        }

        private void TbxBulbSec_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking a field highlights it and makes the up/down buttons step by that unit. The
            // minutes and hours handlers below do the same for their own field.
            TbxBulbSec.Foreground = HighlightColor;
            TbxBulbMin.Foreground = DefaultColor;
            TbxBulbHur.Foreground = DefaultColor;
            SelectedBulbTimeElement = BulbTimeElement.sec;
            TimeStep = OneSecond;
        }

        private void TbxBulbMin_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TbxBulbSec.Foreground = DefaultColor;
            TbxBulbMin.Foreground = HighlightColor;
            TbxBulbHur.Foreground = DefaultColor;
            SelectedBulbTimeElement = BulbTimeElement.min;
            TimeStep = OneMinute;
        }

        private void TbxBulbHur_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TbxBulbSec.Foreground = DefaultColor;
            TbxBulbMin.Foreground = DefaultColor;
            TbxBulbHur.Foreground = HighlightColor;
            SelectedBulbTimeElement = BulbTimeElement.hour;
            TimeStep = OneHour;
        }

        /// <summary>
        /// Refreshes cascade from coarse to fine. Hours are always rewritten, minutes unless the
        /// element is hour, and seconds only for sec, so passing sec refreshes all three boxes.
        /// </summary>
        private void RefreshTbxBulbTime(BulbTimeElement element)
        {
            //時
            TbxBulbHur.Text = TSBulbTime.ToString(@"hh\:");
            if (element == BulbTimeElement.hour)
                return;
            //分
            TbxBulbMin.Text = TSBulbTime.ToString(@"mm\'");
            if (element == BulbTimeElement.min)
                return;
            //秒
            TbxBulbSec.Text = TSBulbTime.ToString(@"ss\""");
        }

        /// <summary>
        /// Raised from RaiseBulbTimerTicked, which runs on the timer's pool thread, so handlers are
        /// invoked on that thread and not on the UI thread.
        /// </summary>
        public event PropertyChangedEventHandler DisplayChanged;

        private void RaiseBulbTimerTicked()
        {
            if (DisplayChanged != null)
            {
                // The property name "BulbTimerTicked" is what BulbTimerRefresh checks before it
                // touches the display.
                DisplayChanged(this, new PropertyChangedEventArgs("BulbTimerTicked"));
            }
        }
        
        private void StartBulbTimer()
        {
            // The field highlight is cleared, and the current length is saved as DefaultBulbTime
            // so StopBulbTimer can restore it for the next exposure.
            TbxBulbSec.Foreground = DefaultColor;
            TbxBulbMin.Foreground = DefaultColor;
            TbxBulbHur.Foreground = DefaultColor;
            Properties.Settings.Default.DefaultBulbTime = TSBulbTime;
            // The up/down panel stays disabled during the countdown. BulbTimerRefresh re-enables
            // it once _isBulbTimerStarted is false again.
            BulbTimeUpDnStp.IsEnabled = false;
            // The timer is created on first use with a one-second due time and period. Later
            // starts reuse it through Change, because StopBulbTimer only pauses it.
            if (ExposureTimer == null)
            {
                BulbTimerTickDelegate = new TimerCallback(BulbTimerTick);
                ExposureTimer = new System.Threading.Timer(BulbTimerTickDelegate, null, OneSecond, OneSecond);
            }
            else
            {
                ExposureTimer.Change(OneSecond, OneSecond);
            }
            // In the self-timer drive modes, the first 12 or 2 ticks only consume _selfTimerWait,
            // so the countdown of TSBulbTime starts that many seconds later.
            if (_mtpDevice.DriveModeNew == (int)NewDriveMode.SelfTimer_12sec)
            {
                _selfTimerWait = 12;
            }
            else if (_mtpDevice.DriveModeNew == (int)NewDriveMode.SelfTimer_2sec)
            {
                _selfTimerWait = 2;
            }
            _isBulbTimerStarted = true;
        }

        private void StopBulbTimer()
        {
            // If no exposure has been timed yet, there is no timer to stop.
            if (ExposureTimer == null)
            {
                return;
            }
            // Infinite due time and period pause the timer without disposing it, so StartBulbTimer
            // can resume it with Change.
            ExposureTimer.Change(Timeout.Infinite, Timeout.Infinite);
            _isBulbTimerStarted = false;
            // The length saved at start is restored, so the next exposure starts from the same
            // value and not from zero.
            TSBulbTime = Properties.Settings.Default.DefaultBulbTime;
            // _isBulbTimerStarted is already false here, so the refresh this triggers shows the
            // restored length and re-enables the up/down panel.
            RaiseBulbTimerTicked();
        }

        /// <summary>
        /// バルブ撮りのタイマーループ処理
        /// </summary>
        /// <param name="o"></param>
        private void BulbTimerTick(object o)
        {
            // Runs on a pool thread once a second. For example, with the 2-second self-timer and
            // 00:00:05, ticks 1 and 2 only lower _selfTimerWait, ticks 3 to 7 count down, and tick
            // 7 reaches zero and ends the exposure.
            if (_selfTimerWait > 0)
            {
                _selfTimerWait--;
                return;
            }
            TSBulbTime -= OneSecond;
            RaiseBulbTimerTicked();
            // The check is for exact equality with zero. It works because the count starts from
            // whole seconds and drops by one second per tick.
            if (TSBulbTime == TimeSpan.Zero)
            {
                Thread.Sleep(100);//シャッターリリース前に100ms待つ
                // CamRelease(false) ends the open exposure. The flag is cleared so that a later
                // mouse-up on the shutter button is not taken as ending an exposure.
                _mtpDevice.CamRelease(false);
                _isInitiateCaptureFromApp = false;
                // Called from inside the timer callback; it pauses the timer, restores the length
                // and raises the last display refresh.
                StopBulbTimer();
            }
        }

        delegate void BulbTimerRefreshNotifyDelegate(object sender, PropertyChangedEventArgs e);

        /// <summary>
        /// Has the signature of a DisplayChanged handler. It posts the refresh with BeginInvoke
        /// because the event arrives on the timer thread and WPF controls may only be touched on
        /// the dispatcher's thread, and BeginInvoke does not block the timer.
        /// </summary>
        private void BulbTimerTicked(object sender, PropertyChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(new BulbTimerRefreshNotifyDelegate(BulbTimerRefresh), sender, e);
        }

        private void BulbTimerRefresh(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BulbTimerTicked")
            {
                try
                {
                    // Rewrites all three boxes, because a countdown tick can change minutes or
                    // hours as well as seconds.
                    RefreshTbxBulbTime(BulbTimeElement.sec);
                    if (!_isBulbTimerStarted)
                    {
                        BulbTimeUpDnStp.IsEnabled = true;
                    }
                }
                catch (Exception)
                { }
            }
        }

        #endregion

        #region　撮影/動画

        private void MovieModeBtn_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked already holds the state the click asks for. The handler tries SetMovieMode
            // with that state and, if the call fails, puts IsChecked back so the button matches
            // the device. The text turns red for movie mode and gray otherwise.
            if (MovieModeBtn.IsChecked == true)
            {
                //動画モードONの場合
                if (_mtpDevice.SetMovieMode(true))
                {
                    MovieModeBtn.IsChecked = true;
                    MovieModeBtn.Foreground = new SolidColorBrush(Colors.Red);
                }
                else
                {
                    MovieModeBtn.IsChecked = false;
                }
            }
            else
            {
                //動画モードOFFの場合
                if (_mtpDevice.SetMovieMode(false))//ファンクションを呼んでみて成功すれば変更内容反映
                {
                    MovieModeBtn.IsChecked = false;
                    MovieModeBtn.Foreground = new SolidColorBrush(Colors.Gray);
                }
                else
                {
                    MovieModeBtn.IsChecked = true;
                }
            }
        }

        // タッチAFでのレリーズ: AF から レリーズまでの待ち時間(ms)
        private const int ReleaseBtnPressDelayMSec = 500;

        private void ShutterBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!IsConnected) return;
            // A plain click releases without touch AF first.
            SendReleaseCommand(false);
        }

        /// <summary>
        /// Click より先に来る。アプリから始めたバルブ露光中のクリックは露光の終了とし、
        /// Click（新たなレリーズ）にはしない。
        /// </summary>
        private void ShutterBtn_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!IsConnected) return;
            // Only a bulb exposure that the app itself opened, outside movie mode, is ended by
            // this mouse-up.
            if (_isBulb && _isInitiateCaptureFromApp && !_mtpDevice.IsMovieMode)
            {
                _mtpDevice.CamRelease(false);
                _isInitiateCaptureFromApp = false;
                // Pauses the countdown, if one is running, and restores the bulb length.
                StopBulbTimer();
                // Releasing capture and marking the event handled stops this mouse-up from going
                // on to raise Click, which would start a new exposure.
                ShutterBtn.ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        /// <summary>
        /// レリーズ。動画モードでは記録の開始/停止、バルブでは露光開始(終了はバルブタイマーか次のクリック)。
        /// AF後のレリーズ(IsReleaseWithAF)はデバイスが行う。
        /// </summary>
        /// <param name="afFirst">true: 先にAF(タッチAF)し、待ってからレリーズ</param>
        private void SendReleaseCommand(bool afFirst)
        {
            if (!IsConnected) return;

            // In movie mode each release toggles recording according to the device's own
            // IsMovieRecording: true starts recording and false stops it. _isMovRec mirrors the
            // result, and the early return skips the bulb and AF paths.
            if (_mtpDevice.IsMovieMode)
            {
                //動画記録の開始/停止
                if (_mtpDevice.IsMovieRecording)
                {
                    _mtpDevice.CamRelease(false);
                    _isMovRec = false;
                }
                else
                {
                    _mtpDevice.CamRelease(true);
                    _isMovRec = true;
                }
                return;
            }

            if (_isBulb)
            {
                //バルブ露光開始
                _mtpDevice.CamRelease(true);
                // 本体のバルブタイマーでなければ、露光の終了はアプリで行う
                if (!_mtpDevice.IsCamBulbTimer)
                {
                    _isInitiateCaptureFromApp = true;
                    if (_useAppBulbTimerFlag)
                    {
                        StartBulbTimer();
                    }
                }
                return;
            }

            // When the device does not combine AF and release itself, AF is started first.
            // ReleaseBtnPressDelayTimer is then armed to fire once after ReleaseBtnPressDelayMSec
            // (500 ms), with Timeout.Infinite as its period, and the release follows when it
            // fires.
            if (afFirst && !_mtpDevice.IsReleaseWithAF)
            {
                _mtpDevice.CamAutoFocus();
                ReleaseBtnPressDelayTimer.Change(ReleaseBtnPressDelayMSec, Timeout.Infinite);
                return;
            }
            // With IsReleaseWithAF, or without afFirst, the release is sent straight away.
            _mtpDevice.CamRelease(true);
        }

        /// <summary>
        /// AF後の待ち時間が過ぎたらレリーズ（タイマースレッド）
        /// </summary>
        private void ReleaseBtnPressTimerCallback(object o)
        {
            // Connection is checked again because it can drop during the 500 ms between AF and
            // release.
            if (!IsConnected) return;
            _mtpDevice.CamRelease(true);
        }

        #endregion

        #region 構図補正

        private void CompositionAdjUpBtn_Click(object sender, RoutedEventArgs e)//上
        {
            // The device returns the resulting direction and amount for this axis after the
            // one-step move, not the step that was asked for.
            byte bDir, bAmt;//bDir=方向、bAmt=量の戻り値へ渡すアドレス
            switch (_mtpDevice.CompositionAdjustment(CmpAdjDir.up, 1, out bDir, out bAmt))
            {
                // Ok re-enables the opposite button, which a limit may have disabled.
                // DevicePropNotSupported disables this button, and other codes leave the buttons
                // as they are.
                case MtpResCode.Ok:
                    if (!CompositionAdjDownBtn.IsEnabled) CompositionAdjDownBtn.IsEnabled = true;
                    break;
                case MtpResCode.DevicePropNotSupported:
                    CompositionAdjUpBtn.IsEnabled = false;
                    break;
                default:
                    break;
            }
            // The label and guide image show the amount the device returned, whatever the result
            // code was.
            CompositionAdjustY.Content = bAmt.ToString();

            // Guide image 0 means no offset, 1 an upward offset and 2 any other direction. For
            // example, from 2 down, one Up press returns down 1 (image 2) and a second press
            // returns 0 (image 0).
            if (bAmt == 0)
                AdjustGuideYImg.Source = AdjustGuideYImages[0];
            else if (bDir == CmpAdjDir.up)
                AdjustGuideYImg.Source = AdjustGuideYImages[1];
            else
                AdjustGuideYImg.Source = AdjustGuideYImages[2];

            // The stored Y direction and amount are what the rotation handlers compare with
            // CamCompositionAdjLimY.
            cmpAdjDirY = bDir;
            cmpAdjY = bAmt;
        }

        private void CompositionAdjDownBtn_Click(object sender, RoutedEventArgs e)//下
        {
            byte bDir, bAmt;//bDir=方向、bAmt=量の戻り値へ渡すアドレス
            // Mirror of the Up handler: it moves one step down and re-enables Up on Ok.
            switch (_mtpDevice.CompositionAdjustment(CmpAdjDir.down, 1, out bDir, out bAmt))
            {
                case MtpResCode.Ok:
                    if (!CompositionAdjUpBtn.IsEnabled) CompositionAdjUpBtn.IsEnabled = true;
                    break;
                case MtpResCode.DevicePropNotSupported:
                    CompositionAdjDownBtn.IsEnabled = false;
                    break;
                default:
                    break;
            }
            CompositionAdjustY.Content = bAmt.ToString();

            if (bAmt == 0)
                AdjustGuideYImg.Source = AdjustGuideYImages[0];
            else if (bDir == CmpAdjDir.up)
                AdjustGuideYImg.Source = AdjustGuideYImages[1];
            else
                AdjustGuideYImg.Source = AdjustGuideYImages[2];

            cmpAdjDirY = bDir;
            cmpAdjY = bAmt;
        }

        private void CompositionAdjLeftBtn_Click(object sender, RoutedEventArgs e)//左
        {
            byte bDir, bAmt;//bDir=方向、bAmt=量の戻り値へ渡すアドレス
            // Horizontal offsets use the X label and images. Image 1 means right and image 2 any
            // other direction.
            switch (_mtpDevice.CompositionAdjustment(CmpAdjDir.left, 1, out bDir, out bAmt))
            {
                case MtpResCode.Ok:
                    if (!CompositionAdjRightBtn.IsEnabled) CompositionAdjRightBtn.IsEnabled = true;
                    break;
                case MtpResCode.DevicePropNotSupported:
                    CompositionAdjLeftBtn.IsEnabled = false;
                    break;
                default:
                    break;
            }
            CompositionAdjustX.Content = bAmt.ToString();

            if (bAmt == 0)
                AdjustGuideXImg.Source = AdjustGuideXImages[0];
            else if (bDir == CmpAdjDir.right)
                AdjustGuideXImg.Source = AdjustGuideXImages[1];
            else
                AdjustGuideXImg.Source = AdjustGuideXImages[2];

            // The stored X direction and amount are what the rotation handlers compare with
            // CamCompositionAdjLimX.
            cmpAdjDirX = bDir;
            cmpAdjX = bAmt;
        }

        private void CompositionAdjRightBtn_Click(object sender, RoutedEventArgs e)//右
        {
            byte bDir, bAmt;//bDir=方向、bAmt=量の戻り値へ渡すアドレス
            // Mirror of the Left handler: it moves one step right and re-enables Left on Ok.
            switch (_mtpDevice.CompositionAdjustment(CmpAdjDir.right, 1, out bDir, out bAmt))
            {
                case MtpResCode.Ok:
                    if (!CompositionAdjLeftBtn.IsEnabled) CompositionAdjLeftBtn.IsEnabled = true;
                    break;
                case MtpResCode.DevicePropNotSupported:
                    CompositionAdjRightBtn.IsEnabled = false;
                    break;
                default:
                    break;
            }
            CompositionAdjustX.Content = bAmt.ToString();

            if (bAmt == 0)
                AdjustGuideXImg.Source = AdjustGuideXImages[0];
            else if (bDir == CmpAdjDir.right)
                AdjustGuideXImg.Source = AdjustGuideXImages[1];
            else
                AdjustGuideXImg.Source = AdjustGuideXImages[2];

            cmpAdjDirX = bDir;
            cmpAdjX = bAmt;

        }

        private void CompositionAdjRPlusBtn_Click(object sender, RoutedEventArgs e)//反時計回り
        {
            byte bDir, bAmt;//bDir=方向、bAmt=量の戻り値へ渡すアドレス
            // Rotation uses the same result handling, with the R label and images, where image 1
            // means clockwise and 2 any other direction.
            switch (_mtpDevice.CompositionAdjustment(CmpAdjDir.counterclockwise, 1, out bDir, out bAmt))
            {
                case MtpResCode.Ok:
                    if (!CompositionAdjRMinusBtn.IsEnabled) CompositionAdjRMinusBtn.IsEnabled = true;
                    break;
                case MtpResCode.DevicePropNotSupported:
                    CompositionAdjRPlusBtn.IsEnabled = false;
                    break;
                default:
                    break;
            }
            CompositionAdjustR.Content = bAmt.ToString();

            // When the rotation returns to zero, all four shift buttons are enabled again. The
            // limit checks below may then disable one button per axis.
            if (bAmt == 0)
            {
                AdjustGuideRImg.Source = AdjustGuideRImages[0];
                CompositionAdjUpBtn.IsEnabled = true;
                CompositionAdjDownBtn.IsEnabled = true;
                CompositionAdjLeftBtn.IsEnabled = true;
                CompositionAdjRightBtn.IsEnabled = true;
            }
            else if (bDir == CmpAdjDir.clockwise)
                AdjustGuideRImg.Source = AdjustGuideRImages[1];
            else
                AdjustGuideRImg.Source = AdjustGuideRImages[2];

            cmpAdjDirR = bDir;
            cmpAdjR = bAmt;

            // A shift axis sitting exactly at the device limit gets its outward button disabled,
            // chosen from the stored direction. For example, X at the limit toward left disables
            // Left and leaves Right enabled.
            if (_mtpDevice.CamCompositionAdjLimX == cmpAdjX)
            {
                if (cmpAdjDirX == CmpAdjDir.left)
                    CompositionAdjLeftBtn.IsEnabled = false;
                else
                    CompositionAdjRightBtn.IsEnabled = false;
            }
            if (_mtpDevice.CamCompositionAdjLimY == cmpAdjY)
            {
                if (cmpAdjDirY == CmpAdjDir.up)
                    CompositionAdjUpBtn.IsEnabled = false;
                else
                    CompositionAdjDownBtn.IsEnabled = false;
            }
        }

        private void CompositionAdjRMinusBtn_Click(object sender, RoutedEventArgs e)//時計回り
        {
            byte bDir, bAmt;//bDir=方向、bAmt=量の戻り値へ渡すアドレス
            // Mirror of the counterclockwise handler: it rotates one step clockwise and re-enables
            // RPlus on Ok.
            switch (_mtpDevice.CompositionAdjustment(CmpAdjDir.clockwise, 1, out bDir, out bAmt))
            {
                case MtpResCode.Ok:
                    if (!CompositionAdjRPlusBtn.IsEnabled) CompositionAdjRPlusBtn.IsEnabled = true;
                    break;
                case MtpResCode.DevicePropNotSupported:
                    CompositionAdjRMinusBtn.IsEnabled = false;
                    break;
                default:
                    break;
            }
            CompositionAdjustR.Content = bAmt.ToString();
            if (bAmt == 0)
            {
                AdjustGuideRImg.Source = AdjustGuideRImages[0];
                CompositionAdjUpBtn.IsEnabled = true;
                CompositionAdjDownBtn.IsEnabled = true;
                CompositionAdjLeftBtn.IsEnabled = true;
                CompositionAdjRightBtn.IsEnabled = true;
            }
            else if (bDir == CmpAdjDir.clockwise)
                AdjustGuideRImg.Source = AdjustGuideRImages[1];
            else
                AdjustGuideRImg.Source = AdjustGuideRImages[2];

            cmpAdjDirR = bDir;
            cmpAdjR = bAmt;

            if (_mtpDevice.CamCompositionAdjLimX == cmpAdjX)
            {
                if (cmpAdjDirX == CmpAdjDir.left)
                    CompositionAdjLeftBtn.IsEnabled = false;
                else
                    CompositionAdjRightBtn.IsEnabled = false;
            }
            if (_mtpDevice.CamCompositionAdjLimY == cmpAdjY)
            {
                if (cmpAdjDirY == CmpAdjDir.up)
                    CompositionAdjUpBtn.IsEnabled = false;
                else
                    CompositionAdjDownBtn.IsEnabled = false;
            }
        }

        private void CompositionAdjResetBtn_Click(object sender, RoutedEventArgs e)//構図合わせリセット
        {
            byte bDir, bAmt;//bDir=方向、bAmt=量の戻り値へ渡すアドレス
            // Reset sends amount 0 and ignores the result code and the returned values. The local
            // state, labels, images and all six buttons are then set to the neutral position.
            _mtpDevice.CompositionAdjustment(CmpAdjDir.reset, 0, out bDir, out bAmt);
            cmpAdjDirX = cmpAdjDirY = cmpAdjDirR = CmpAdjDir.reset;
            cmpAdjX = 0;
            cmpAdjY = 0;
            cmpAdjR = 0;
            CompositionAdjustX.Content = "0";
            CompositionAdjustY.Content = "0";
            CompositionAdjustR.Content = "0";
            AdjustGuideXImg.Source = AdjustGuideXImages[0];
            AdjustGuideYImg.Source = AdjustGuideYImages[0];
            AdjustGuideRImg.Source = AdjustGuideRImages[0];
            CompositionAdjUpBtn.IsEnabled = true;
            CompositionAdjDownBtn.IsEnabled = true;
            CompositionAdjRightBtn.IsEnabled = true;
            CompositionAdjLeftBtn.IsEnabled = true;
            CompositionAdjRPlusBtn.IsEnabled = true;
            CompositionAdjRMinusBtn.IsEnabled = true;

        }

        private void CompositionCtrlChk_Checked(object sender, RoutedEventArgs e)//構図補正コントロールON
        {
            // Turns composition adjustment on or off on the device. The Unchecked handler below
            // writes false.
            _mtpDevice.CompositionAdjustmentSw = true;
        }

        private void CompositionCtrlChk_Unchecked(object sender, RoutedEventArgs e)//構図補正コントロールOFF
        {
            _mtpDevice.CompositionAdjustmentSw = false;
        }

        #endregion

        #region 設定パネル

        private void CamFocusAssistSettingCbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsConnected) return;
            // Writes happen only while the combo box is enabled, so a selection change in a
            // disabled box is not sent. The index is cast to byte as the peaking mode.
            if (!CamFocusAssistSettingCbx.IsEnabled) return;
            _mtpDevice.FocusPeakingMode = (byte)CamFocusAssistSettingCbx.SelectedIndex;
        }

        private void ApertureKeepSwTbn_Checked(object sender, RoutedEventArgs e)
        {
            if (!IsConnected) return;
            // Each toggle writes its state only while connected. When disconnected, the button
            // changes but the device does not.
            _mtpDevice.ApertureKeepSw = true;
        }

        private void ApertureKeepSwTbn_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!IsConnected) return;
            _mtpDevice.ApertureKeepSw = false;
        }

        private void PreviewBtn_Checked(object sender, RoutedEventArgs e)
        {
            if (!IsConnected) return;
            _mtpDevice.PreviewSw = true;
        }

        private void PreviewBtn_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!IsConnected) return;
            _mtpDevice.PreviewSw = false;
        }

        private void LvRotationSettingCbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new rotation setting is applied by laying out the live view panel again.
            RotateLvPanel(false);
        }

        private void SaveFolderTbx_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SaveFolderTbx.SelectAll();
        }

        private void LSFocusDriveFarBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!IsConnected) return;
            // +1 drives focus toward far and -1 toward near, one command per click.
            _mtpDevice.LSFocusControl = 1;
        }

        private void LSFocusDriveNearBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!IsConnected) return;
            _mtpDevice.LSFocusControl = -1;
        }

        private void LSWBModeCbx_DropDownOpened(object sender, EventArgs e)
        {
            // Same open/close pattern as the focus mode box: the flag marks the open list, and the
            // device is written only if the choice differs.
            _IsLSWBModifing = true;
        }

        private void LSWBModeCbx_DropDownClosed(object sender, EventArgs e)
        {
            if (_mtpDevice.LSWBMode != LSWBModeCbx.SelectedIndex)
            {
                _mtpDevice.LSWBMode = LSWBModeCbx.SelectedIndex;
            }
            _IsLSWBModifing = false;
            ShutterBtn.Focus();
        }

        private void LsLvZoomMagnificationCbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsConnected)
                return;
            // Item text such as "5x" has its trailing x characters trimmed and is parsed to 5.
            // Text that does not leave a number from 0 to 255 makes byte.Parse throw.
            _mtpDevice.LvZoomMag = byte.Parse((LsLvZoomMagnificationCbx.SelectedItem as ComboBoxItem).Content.ToString().TrimEnd(new char[] { 'x' }));
        }

        private void LsLVZoomSwitchBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!IsConnected)
            {
                // When disconnected, the toggle is put back to unchecked, so zoom never appears on
                // without a device.
                LsLVZoomSwitchBtn.IsChecked = false;
                return;
            }

            MessageTextBlock.Inlines.Clear();

            // Visibility of the AF area follows its current state, not IsChecked. The grid is
            // shown only in PC live view with the grid option on, and is always hidden when the
            // area is hidden.
            if (AFAreaBdr.Visibility == Visibility.Hidden)
            {
                AFAreaBdr.Visibility = Visibility.Visible;
                AFAreaRectangle.BorderBrush = new SolidColorBrush(Colors.White);
                if (_mtpDevice.PcLiveViewMode && AppOptions.CurrentSetting.IsDispLVGrid)
                {
                    LVGrid.Visibility = Visibility.Visible;//グリッドを表示
                }
            }
            else
            {
                AFAreaBdr.Visibility = Visibility.Hidden;
                LVGrid.Visibility = Visibility.Hidden;//グリッドを隠す
            }
            // The zoom state sent to the device is the toggle's IsChecked value.
            _mtpDevice.IsLVZoom = (bool)LsLVZoomSwitchBtn.IsChecked;
        }

        private void SaveFolderTbx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (SaveFolderTbx.Text.Length > 0)
                {
                    string savedirtmp = SaveFolderTbx.Text;                    
                    // A typed path is adopted only if it exists. Otherwise the box reverts to the
                    // last accepted folder, and the text is selected either way so the next typing
                    // replaces it.
                    if (System.IO.Directory.Exists(savedirtmp))
                    {
                        _saveFolder = savedirtmp;
                        SaveFolderTbx.ToolTip = _saveFolder;
                        if (IsConnected)
                        {
                            // While connected, the device gets the session subfolder, which
                            // SelectSubFolder may create on disk at this point.
                            _mtpDevice.saveFolder = SelectSubFolder(_saveFolder, AppOptions.CurrentSetting.IsAutoCreateSubFolder, AppOptions.CurrentSetting.RuleOfCreateSubFolder,
                                                                    AppOptions.CurrentSetting.SubFolderBaseName, AppOptions.CurrentSetting.NumberOfDigitsOfSubFolderNumber);
                        }
                    }
                    else
                    {
                        SaveFolderTbx.Text = _saveFolder;
                    }
                    SaveFolderTbx.SelectAll();
                }
            }
        }

        private void SaveFolderBtn_Click(object sender, RoutedEventArgs e)
        {
            ShowSaveFolderSelectDlg();
        }

        /// <summary>
        /// 保存先フォルダ選択ダイアログ。選んだフォルダを表示し、接続中(接続処理中を含む)はデバイスに
        /// 今回の保存先サブフォルダを渡す。
        /// </summary>
        private void ShowSaveFolderSelectDlg()
        {
            if (_saveFolder != null)
            {
                // The dialog opens at the current folder when one is set, and ShowDialog is given
                // win32handle as its owner.
                saveFolderDlg.SelectedPath = _saveFolder;
            }
            if (saveFolderDlg.ShowDialog(win32handle) == System.Windows.Forms.DialogResult.OK)
            {
                _saveFolder = saveFolderDlg.SelectedPath;
                SaveFolderTbx.Text = _saveFolder;
                SaveFolderTbx.ToolTip = _saveFolder;
                if (_mtpDevice != null)
                {
                    _mtpDevice.saveFolder = SelectSubFolder(_saveFolder, AppOptions.CurrentSetting.IsAutoCreateSubFolder, AppOptions.CurrentSetting.RuleOfCreateSubFolder,
                                                            AppOptions.CurrentSetting.SubFolderBaseName, AppOptions.CurrentSetting.NumberOfDigitsOfSubFolderNumber);
                }
            }
        }

        private void WBColorTempBtn_Click(object sender, RoutedEventArgs e)
        {
            // The colour temperature dialog is modal, owned by this window, and works directly on
            // _mtpDevice.
            ColorTempDlgWindow CtDlg = new ColorTempDlgWindow();

            CtDlg.CamObject = _mtpDevice;
            CtDlg.Owner = Window.GetWindow(this);
            CtDlg.ShowDialog();
        }

        private void ApertureKeepBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!IsConnected) return;
            // The new state is taken from the device's current flag, not from the button. Image 0
            // shows off and image 1 shows on.
            if (_mtpDevice.ApertureKeepSw)
            {
                _mtpDevice.ApertureKeepSw = false;
                ApertureKeepBtnImg.Source = ApertureKeepImages[0];
            }
            else
            {
                _mtpDevice.ApertureKeepSw = true;
                ApertureKeepBtnImg.Source = ApertureKeepImages[1];
            }
        }

        #endregion

        private void CIDetailsBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!IsConnected)
                return;
            // Opens only while connected: a modal dialog, owned by this window, that works on
            // _mtpDevice.
            CIDetailParamDlgWindow CIParamDlg = new CIDetailParamDlgWindow();
            CIParamDlg.CamObject = _mtpDevice;
            CIParamDlg.Owner = Window.GetWindow(this);
            CIParamDlg.ShowDialog();
        }

        private void SlotSettingCbx_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!IsConnected)
                return;
            
            // Any non-zero wheel movement, up or down, flips the slot: 0x00 becomes 0x01, and any
            // other value becomes 0x00.
            if (e.Delta != 0)
            {
                if (_mtpDevice.CurrentWritingSlot == 0x00)
                    _mtpDevice.CurrentWritingSlot = 0x01;
                else
                    _mtpDevice.CurrentWritingSlot = 0x00;
            }
        }

        #region コンテキストメニュー

        private void MenuItemExpand_Click(object sender, RoutedEventArgs e)
        {
            if (!IsConnected)
                return;
            // Expansion is offered only when the device supports high-resolution PC live view. In
            // all three menu handlers, the item for the state just entered is disabled and the
            // other two are enabled.
            if (_mtpDevice.IsPcLvHighResolutionSupported)
            {
                ChangeMainWindowState((int)AppWindowSizeState.Maximized);
                WinCntxItemExpand.IsEnabled = false;
                WinCntxItemRestore.IsEnabled = true;
                WinCntxItemShrink.IsEnabled = true;
            }
        }

        private void MenuItemShrink_Click(object sender, RoutedEventArgs e)
        {
            // Narrow state showing only the control panel.
            ChangeMainWindowState((int)AppWindowSizeState.Middle);
            WinCntxItemExpand.IsEnabled = true;
            WinCntxItemRestore.IsEnabled = true;
            WinCntxItemShrink.IsEnabled = false;
        }

        private void MenuItemRestore_Click(object sender, RoutedEventArgs e)
        {
            // Back to the default window and canvas sizes.
            ChangeMainWindowState((int)AppWindowSizeState.Normal);
            WinCntxItemExpand.IsEnabled = true;
            WinCntxItemRestore.IsEnabled = false;
            WinCntxItemShrink.IsEnabled = true;
        }

        private void MenuItemMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void ResizeBtn_Click(object sender, RoutedEventArgs e)
        {
            // 通常サイズと縮小(電子望遠鏡)を切り替える。拡大中は通常サイズに戻す。
            if (_mainWindowState == (int)AppWindowSizeState.Normal)
            {
                MenuItemShrink_Click(sender, e);
            }
            else
            {
                MenuItemRestore_Click(sender, e);
            }
        }

        /// <summary>
        /// ウインドウ、ライブビューキャンバス、ポストビューパネル、メッセージ欄の大きさを
        /// AppWindowSizeState の値に合わせる
        /// </summary>
        private void ChangeMainWindowState(int state)
        {
            // Every state starts from the default canvas and post-view sizes. Only Maximized
            // widens them, so Middle narrows the window but keeps the default canvas size.
            double lvWidth = Defines.DefaultLVCanvasWidth;
            double lvHeight = Defines.DefaultLVCanvasHeight;
            double pvWidth = Defines.DefaultPostViewPanelWidth;
            double pvHeight = Defines.DefaultPostViewPanelHeight;
            switch (state)
            {
                case (int)AppWindowSizeState.Middle:
                    // 縮小(電子望遠鏡): 操作パネルのみ
                    this.Width = Defines.NarrowWindowWidth;
                    this.Height = Defines.DefaultWindowHeight;
                    MsgTbSv.Width = Defines.NarrowMsgTbWidth;
                    break;
                case (int)AppWindowSizeState.Maximized:
                    // 拡大: 高精細ライブビュー
                    this.Width = Defines.WideWindowWidth;
                    this.Height = Defines.WideWindowHeight;
                    MsgTbSv.Width = Defines.DefaultMsgTbWidth;
                    lvWidth = Defines.WideLVCanvasWidth;
                    lvHeight = Defines.WideLVCanvasHeight;
                    pvWidth = Defines.WidePostViewPanelWidth;
                    pvHeight = Defines.WidePostViewPanelHeight;
                    break;
                case (int)AppWindowSizeState.Normal:
                // An unknown state is laid out as Normal, but its value is still stored in
                // _mainWindowState.
                default:
                    this.Width = Defines.DefaultWindowWidth;
                    this.Height = Defines.DefaultWindowHeight;
                    MsgTbSv.Width = Defines.DefaultMsgTbWidth;
                    break;
            }
            // ライブビューキャンバスとその中の画像・グリッド、ポストビューパネルとその画像
            LVCanvas.Width = LiveViewImg.Width = LVGrid.Width = lvWidth;
            LVCanvas.Height = LiveViewImg.Height = LVGrid.Height = lvHeight;
            PostViewPanel.Width = PostViewImg.Width = pvWidth;
            PostViewPanel.Height = PostViewImg.Height = pvHeight;
            // ResizeBtn_Click reads the stored state to decide which way to switch.
            _mainWindowState = state;

            // 縮小中のリサイズボタンは元に戻す向き(左右反転)で表示
            ResizeBtnImg.RenderTransformOrigin = new Point(0.5, 0.5);
            // A -1 horizontal scale about the centre (0.5, 0.5) mirrors the icon in place instead
            // of shifting it off the button.
            ResizeBtnImg.RenderTransform = new ScaleTransform((state == (int)AppWindowSizeState.Middle) ? -1 : 1, 1);

            // ポストビューパネルの位置はウインドウ幅で決まる
            RotateLvPanel(false);
        }
        
        #endregion
        
        #region 露出補正撮影関連

        private void ExpBracketModeCbx_DropDownOpened(object sender, EventArgs e)
        {
            // Same open/close pattern as the other combo boxes, but the index is written on every
            // close, even when it is unchanged.
            _isBktModeModifing = true;
        }

        private void ExpBracketModeCbx_DropDownClosed(object sender, EventArgs e)
        {
            if (!IsConnected)
                return;
            
            // The selected index is cast to byte and used directly as the bracket mode.
            _mtpDevice.EvBracketMode = (byte)ExpBracketModeCbx.SelectedIndex;
            _isBktModeModifing = false;
            ShutterBtn.Focus();
        }

        private void ExpBracketStepCbx_DropDownOpened(object sender, EventArgs e)
        {
            _isBktStepModifing = true;
        }

        private void ExpBracketStepCbx_DropDownClosed(object sender, EventArgs e)
        {
            if (!IsConnected)
                return;
            // The selected index is cast to byte and used as the bracket step index.
            _mtpDevice.EvBracketStepCurrentIndex = (byte)ExpBracketStepCbx.SelectedIndex;
            _isBktStepModifing = false;
            ShutterBtn.Focus();
        }

        #endregion

        #region メソッド

        /// <summary>
        /// Returns the folder the device should save into. It is the given folder when sw is false,
        /// a new numbered subfolder for EachSession, and otherwise a dated subfolder for today that
        /// is created if missing.
        /// </summary>
        private string SelectSubFolder(string saveFolder, bool sw, byte rule, string baseName, byte digits)
        {
            string tempName;
            string createName;
            DirectoryInfo di;
            int maxNum;
            bool isDigitsIncreased = false;
            if (!sw)
                return saveFolder;//機能オフの場合指定フォルダに保存

            if (rule == Defines.EachSession)
            {
                di = new DirectoryInfo(saveFolder);
                // Candidates are subfolders whose names start with baseName. When there are none,
                // the first folder is numbered 1 and zero-padded to digits, for example "S01" when
                // digits is 2.
                DirectoryInfo[] mDri = di.GetDirectories(baseName + "*");
                if (mDri.Length != 0)
                {
                    while (true)
                    {
                        // The pattern accepts 1 up to digits digits at the end of the name. The
                        // prefix is then stripped to read the number, and 0 is used when nothing
                        // matches.
                        tempName = baseName + @"\d{1," + digits.ToString() + "}$";
                        maxNum = mDri
                                .Select(x => Regex.Match(x.Name, tempName))
                                .Where(m => m.Success)
                                .Select((m) => int.Parse(m.Groups[0].Value.Replace(baseName, "")))
                                .DefaultIfEmpty(0)
                                .Max();
                        // There is room while maxNum + 1 still fits in digits. For example, with
                        // base "S", digits 2 and existing S01 and S07, the result is S08. If S99
                        // exists, digits goes to 3 and S100 is created, followed by the
                        // digits-increased message.
                        if (maxNum < Math.Pow(10, digits) - 1)
                        {
                            break;
                        }
                        else
                        {
                            digits += 1;//任意のサブフォルダに含まれる桁数を増やす
                            // Beyond 5 digits, a warning is shown, "_" is appended to baseName and
                            // numbering restarts at 1 digit, so the loop searches again under the
                            // new prefix.
                            if (digits > 5)//桁数の最大値は5で固定
                            {
                                System.Windows.MessageBox.Show(Properties.Resources.MbxSubFolderNumOverflowed, "IMAGE Transmitter 2", MessageBoxButton.OK, MessageBoxImage.Warning);
                                baseName += "_";//桁数も元に戻る
                                digits = 1;
                                isDigitsIncreased = false;
                            }
                            else
                            {
                                isDigitsIncreased = true;
                            }
                        }
                    }
                    // The format pads maxNum + 1 to the current digits, and CreateDirectory below
                    // creates that folder.
                    createName = System.IO.Path.Combine(saveFolder, string.Format("{0}{1" + ":d" + digits.ToString() + "}", baseName, (maxNum + 1)));
                }
                else
                {
                    createName = System.IO.Path.Combine(saveFolder, string.Format("{0}{1" + ":d" + digits.ToString() + "}", baseName, 1));
                }
                System.IO.Directory.CreateDirectory(createName);
                // The message comes after the folder has been created.
                if (isDigitsIncreased)
                {
                    System.Windows.MessageBox.Show(Properties.Resources.MbxSubFolderNumDigitsIncreased, "IMAGE Transmitter 2", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            else
            {
                //フォルダ作成
                tempName = System.IO.Path.Combine(saveFolder, baseName + DateTime.Today.ToString("yyyyMMdd"));
                // For example, base "S" gives "S" followed by today's date as yyyyMMdd. The same
                // folder is reused for the rest of the day.
                di = new DirectoryInfo(tempName);
                if (!di.Exists) di.Create();
                createName = tempName;
            }
            return createName;
        }

        private void DoEvents()
        {
            // Pushes a nested dispatcher frame and queues, at Background priority, a callback that
            // ends it. PushFrame therefore returns only after the pending higher-priority work,
            // such as input and rendering, has run.
            DispatcherFrame frame = new DispatcherFrame();
            DispatcherOperationCallback cb = delegate(object param)
            {
                ((DispatcherFrame)param).Continue = false;
                return null;
            };
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, cb, frame );
            Dispatcher.PushFrame(frame);
        }
        #endregion

    }
}
