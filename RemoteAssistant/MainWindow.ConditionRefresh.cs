/*
 * Keeps the main window's camera-status display in step with the device object `_mtpDevice` each
 * time it raises a property change named "ConditionChanged". Many `Last*` fields and display flags
 * carry the previously shown value between calls. Blocks that rebuild layout or post messages
 * therefore run only when a device value has moved. The `_Is...Modifing` and `_Is...Changing`
 * flags keep combo boxes the user is editing from being overwritten. A computed `inhibitOperation`
 * value decides whether live view is torn down and the settings controls are locked through
 * `ControlDisableSetting`. The single message area `MessageTextBlock` is cleared and rewritten by
 * several sections in turn, so a later section's text replaces an earlier one within the same
 * pass. Any exception inside the refresh body is caught and dropped, which ends that refresh
 * without updating the sections after the failing step.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;

namespace RemoteAssistant
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        //ボディステータス変化ハンドラ
        private void CamConditionDispRefresh(object sender, PropertyChangedEventArgs e)
        {
            // Decides whether live view is stopped and the settings controls are locked for this
            // refresh. Its value is set by the movie-mode or still-mode rules further down, and
            // skew correction can force it on.
            bool inhibitOperation = true;

            // While disconnected the handler returns before touching any control or reading
            // `_mtpDevice`, so nothing on screen changes until a connection exists again.
            if (IsConnected == false) //切断状態の場合は何もしない
            {
                return;
            }

            // マウスタップ中は処理しない
            if (IsMouseOperating) return;

            // Only the "ConditionChanged" notification drives this refresh. Change events with any
            // other property name fall through and do nothing.
            if (e.PropertyName == "ConditionChanged")
            {
                //State About 画像保存メディア
                try
                {
                    // Storage settings are recomputed when the device raises its writing-mode
                    // flag, or when either slot's format or activity differs from the values
                    // snapshotted last time. If nothing moved, this relatively heavy work is
                    // skipped on the event.
                    if (_mtpDevice.SdWritingModeChanged
                        || LastSD1Format != _mtpDevice.SD1Format
                        || LastSD2Format != _mtpDevice.SD2Format
                        || LastSD1Activity != _mtpDevice.SD1Activity
                        || LastSD2Activity != _mtpDevice.SD2Activity)
                    {
                        // The device flag is cleared and the four values are snapshotted before
                        // the recalculation calls. Because of this order, a throw inside
                        // `ImageSaveSettingCheck` or `CalcAvailableDriveSpace`, which the catch
                        // below swallows, still leaves the snapshot current. The same card change
                        // is then not retried on the next event.
                        _mtpDevice.SdWritingModeChanged = false;
                        LastSD1Format = _mtpDevice.SD1Format;
                        LastSD2Format = _mtpDevice.SD2Format;
                        LastSD1Activity = _mtpDevice.SD1Activity;
                        LastSD2Activity = _mtpDevice.SD2Activity;

                        // Raises the request that the slot-sequential icon code near the end of
                        // this method consumes. That code redraws the icon only while the slot
                        // setting is index 0 and no slot is reported as writing, then clears the
                        // request.
                        SlotSettingCbxImgChengeRequest = true;
                        ImageSaveSettingCheck();
                        CalcAvailableDriveSpace();
                    }

                    // While the device reports shooting, live-view zoom is marked as cancelled.
                    // This handler only sets the flag and never clears it.
                    if (_mtpDevice.IsShooting) //レリーズ中
                    {
                        _isLvZoomCanceled = true;   //リリーズ中LVズームOFF
                    }

                    // The multi-exposure message is written only when both the mode and the
                    // capturing flags are set. Later sections in the same pass can clear or
                    // replace it.
                    if (_mtpDevice.IsMultiCaptureMode && _mtpDevice.IsMultiCapturing)
                    {
                        MessageTextBlock.Inlines.Clear();
                        MessageTextBlock.Inlines.Add(Properties.Resources.TbxMultiExposuring);
                    }

                    // `LiveViewBtn.IsChecked` is a nullable bool, so comparing with `true` treats
                    // an indeterminate state as off. `LastRemoteControlWithLvFlag` makes the
                    // warning post once on entering remote control with live view on, and clear
                    // once on leaving, instead of being rewritten on every event.
                    if (_mtpDevice.IsRemoteControl && LiveViewBtn.IsChecked==true)    //リモート制御かつライブビューモードの場合
                    {
                        if (!LastRemoteControlWithLvFlag)
                        {
                            MessageTextBlock.Inlines.Clear();
                            MessageTextBlock.Inlines.Add(Properties.Resources.TbxCannotRCwUSBLV);
                            LastRemoteControlWithLvFlag = true;
                        }
                    }
                    else  //通常モードのコンディションの場合
                    {
                        if (LastRemoteControlWithLvFlag)
                        {
                            MessageTextBlock.Inlines.Clear();
                            LastRemoteControlWithLvFlag = false;
                        }
                    }

                    // Exposure-bracket section: it keeps the bracket mode combo tracking the
                    // device in both branches. It enables the step combo only while bracket mode
                    // is on and supported, and shows or clears the bracketing message.
                    if (_mtpDevice.IsExpBracketMode)
                    {
                        if (_mtpDevice.IsExpBracketSupport)
                        {
                            if (!_isBktModeModifing)
                            {
                                // EvBracketMode is used straight as a combo index, so the enum's
                                // order must match the combo item order.
                                ExpBracketModeCbx.SelectedIndex = _mtpDevice.EvBracketMode;
                            }
                            // The step combo is enabled only here, and disabled in the non-bracket
                            // branch below. Both checks look at the current state first so the
                            // property is written only on a real change.
                            if (ExpBracketStepCbx.IsEnabled == false)
                            {
                                ExpBracketStepCbx.IsEnabled = true;
                            }
                            // `_isBktStepModifing` blocks the device index from overwriting a step
                            // the user is in the middle of picking.
                            if (!_isBktStepModifing)
                            {
                                ExpBracketStepCbx.SelectedIndex = _mtpDevice.EvBracketStepCurrentIndex;
                            }
                        }
                        // A positive `BracketCount` is treated as a bracket sequence under way.
                        // `_brackettingStarted` remembers that this section posted a message, so
                        // the non-bracket branch can clear it once on leaving bracket mode.
                        if (_mtpDevice.BracketCount > 0)
                        {
                            _brackettingStarted = true;
                            MessageTextBlock.Inlines.Clear();
                            MessageTextBlock.Inlines.Add(Properties.Resources.TbxExpBracketting);
                        }
                        else
                        {
                            // With bracket mode on and a count of zero, the message area is
                            // cleared on every event. This also removes any message set earlier in
                            // this pass, such as the multi-exposure one.
                            _brackettingStarted = false;
                            MessageTextBlock.Inlines.Clear();
                        }
                    }
                    else    //ブラケット中ではない
                    {
                        // On leaving bracket mode the bracketing message is cleared once, only if
                        // this section had posted it. Messages posted by other sections are left
                        // alone afterwards.
                        if (_brackettingStarted)
                        {
                            _brackettingStarted = false;
                            MessageTextBlock.Inlines.Clear();
                        }

                        // Outside bracket mode the mode combo still follows the device unless the
                        // user is editing it. The step combo is disabled because no step applies.
                        if (_mtpDevice.IsExpBracketSupport)
                        {
                            if (!_isBktModeModifing)
                            {
                                ExpBracketModeCbx.SelectedIndex = _mtpDevice.EvBracketMode;
                            }
                            if (ExpBracketStepCbx.IsEnabled == true)
                            {
                                ExpBracketStepCbx.IsEnabled = false;
                            }
                        }
                    }

                    // The astro-tracer message is chosen by the first matching phase, checked in
                    // this order: test exposure, main exposure, movement not detected, exposure
                    // time too long, then the plain mode text. The area is cleared first so
                    // exactly one of these lines is shown.
                    if (_mtpDevice.IsAstroTracer3)
                    {
                        MessageTextBlock.Inlines.Clear();
                        if (_mtpDevice.IsAstroTracer3PreExp)
                        {
                            MessageTextBlock.Inlines.Add(Properties.Resources.TbxAstroTracer3TestExposure);
                        }
                        else if (_mtpDevice.IsAstroTracer3MainExp)
                        {
                            MessageTextBlock.Inlines.Add(Properties.Resources.TbxAstroTracer3MainExposure);
                        }
                        else if (_mtpDevice.IsAstro3MovementDetectFailed)
                        {
                            MessageTextBlock.Inlines.Add(Properties.Resources.TbxAstroTracer3MovmentNotDetected);
                        }
                        else if (_mtpDevice.IsAstro3ExposureTimeTooLong)
                        {
                            MessageTextBlock.Inlines.Add(Properties.Resources.TbxAstroTracer3ExpTimeFailed);
                        }
                        else
                        {
                            MessageTextBlock.Inlines.Add(Properties.Resources.TbxAstroTracer3Mode);
                        }
                        // Marks that the astro-tracer text is on screen, so the else branch clears
                        // the area once when the mode ends rather than on every later event.
                        _isAstro3Disp = true;

                    }
                    else if (_isAstro3Disp)
                    {
                        MessageTextBlock.Inlines.Clear();
                        _isAstro3Disp = false;
                    }

                    //GradND
                    if (_mtpDevice.IsGradNDProcessing)
                    {
                        // GradND processing replaces whatever message the sections above wrote in
                        // this pass. When astro-tracer and GradND are both active, the GradND text
                        // is the one left showing.
                        MessageTextBlock.Inlines.Clear();
                        MessageTextBlock.Inlines.Add(Properties.Resources.TbxGradNDProcessing);
                        _gradNDDisp = true;

                    }
                    else if (_gradNDDisp)
                    {
                        // `_gradNDDisp` limits this clear to the first event after processing
                        // ends.
                        MessageTextBlock.Inlines.Clear();
                        _gradNDDisp = false;
                    }

                    //動画モードの場合
                    if (LastMovieModeFlag != _mtpDevice.IsMovieMode)
                    {
                        // The movie or still layout is switched only on a transition of
                        // `IsMovieMode`. `LastMovieModeFlag` is updated right after, so the layout
                        // change runs once per switch.
                        ChangeUI4MovieMode(_mtpDevice.IsMovieMode);
                        LastMovieModeFlag = _mtpDevice.IsMovieMode;
                    }
                    if (_mtpDevice.IsMovieMode)
                    {
                        //ローカル変数の方が早いので
                        bool movieRecordingFlag;
                        movieRecordingFlag = _mtpDevice.IsMovieRecording;
                        if (movieRecordingFlag)
                        {
                            // A recording start is detected by the recording-button image not yet
                            // being visible. The recording timer is started with a one-second due
                            // time and period, and the elapsed counter starts at 1. The active
                            // slot's remaining label shows it as elapsed time:
                            // `TimeSpan(0,0,1).ToString()` gives "00:00:01". The label is SD1's
                            // when `SD1Activity` is set, otherwise SD2's.
                            if (MovieShutterBtnOnRecordingImg.Visibility != Visibility.Visible)
                            {
                                movieRecordingTimer.Change(1000, 1000);
                                _movieRecordingTimeCounter = 1;
                                if (_mtpDevice.SD1Activity)
                                {
                                    SD1RemainLbl.Content = new TimeSpan(0, 0, _movieRecordingTimeCounter).ToString();
                                }
                                else
                                {
                                    SD2RemainLbl.Content = new TimeSpan(0, 0, _movieRecordingTimeCounter).ToString();
                                }
                                // Swapping the two button images also serves as the state marker.
                                // The check above and the stop branch below both key off
                                // `MovieShutterBtnOnRecordingImg` being visible.
                                MovieShutterBtnImg.Visibility = Visibility.Hidden;
                                MovieShutterBtnOnRecordingImg.Visibility = Visibility.Visible;
                            }

                            // `_isInitiateCaptureFromApp` makes the recording message and the
                            // zoom-switch disable happen once per recording. The stop branch
                            // undoes both and resets the flag.
                            if (!_isInitiateCaptureFromApp)
                            {
                                MessageTextBlock.Inlines.Clear();
                                MessageTextBlock.Inlines.Add(Properties.Resources.TbxMovieShooting);
                                _isInitiateCaptureFromApp = true;
                                LVZoomSwitchBtn.IsEnabled = false;
                            }


                        }
                        else//動画撮影中でない場合
                        {
                            if (MovieShutterBtnOnRecordingImg.Visibility == Visibility.Visible)
                            {
                                // On stop, passing `Timeout.Infinite` for both the due time and
                                // the period halts the recording timer without disposing it, so
                                // the start branch can reuse it with `Change` next time.
                                movieRecordingTimer.Change(Timeout.Infinite, Timeout.Infinite);
                                MovieShutterBtnImg.Visibility = Visibility.Visible;
                                MovieShutterBtnOnRecordingImg.Visibility = Visibility.Hidden;
                            }

                            if (_isInitiateCaptureFromApp)
                            {
                                MessageTextBlock.Inlines.Clear();
                                _isInitiateCaptureFromApp = false;

                                // Live-view zoom switching is re-enabled only when this handler
                                // had disabled it at recording start.
                                LVZoomSwitchBtn.IsEnabled = true;
                            }
                        }
                        // While in movie mode the pixel-size and frame-rate combos take the device
                        // values as direct indices. This does not happen while the user is
                        // changing either one.
                        if (_IsMoviePixSizeChanging == false)
                        {
                            MoviePixSizeCbx.SelectedIndex = _mtpDevice.MoviePixSize;
                        }
                        if (_IsMovieFrameRateChanging == false)
                        {
                            MovieFrameRateCbx.SelectedIndex = _mtpDevice.MovieFrameRate;
                        }
                    }

                    if (_mtpDevice.IsMovieMode)
                    {
                        // In movie mode, operation is locked when movie is unsupported or no
                        // slot's writing-mode checkbox is enabled. SD2 counts only on dual-slot
                        // bodies. Example: on a single-slot body with `SD1WritingModeChk`
                        // disabled, this gives `!(false | (false & x))`, which is true, so
                        // operation is locked. The non-short-circuit `|` and `&` give the same
                        // result as `||` and `&&` for these bools.
                        inhibitOperation = _mtpDevice.IsMovieSupported == false || !(SD1WritingModeChk.IsEnabled | (_mtpDevice.IsDualSlot & SD2WritingModeChk.IsEnabled));
                    }
                    else
                    {
                        // In still mode, `==` binds tighter than `|`, so this reads as: interval
                        // mode, or drive mode equal to multi-exposure continuous, or drive mode
                        // equal to self-timer continuous. Noise reduction and GradND processing
                        // then add to the lock.
                        inhibitOperation = _mtpDevice.IsIntervalMode | _mtpDevice.DriveModeNew == (int)NewDriveMode.MultiExposureContinuous | _mtpDevice.DriveModeNew == (int)NewDriveMode.SelfTimerContinuous;
                        inhibitOperation |= _mtpDevice.IsNoiseReducing;
                        inhibitOperation |= _mtpDevice.IsGradNDProcessing;
                    }

                    // The skew-correction program mode locks operation in both movie and still
                    // mode, whatever the rules above decided.
                    if (_mtpDevice.ProgMode == (int)LSProgMode.SkewCorrection)
                    {
                        inhibitOperation |= true;
                    }
                    if (inhibitOperation)    //LVモード中の場合はLVモードを解除 UPDATE 2016.6.29
                    {
                        // Live view is torn down only on the transition into the locked state,
                        // while `IsOperationInhibited` is still false. Staying locked over many
                        // events does not repeat the teardown.
                        if (IsOperationInhibited == false)
                        {
                            //ライブビューモード中の場合はライブビューモードを解除
                            if (LiveViewBtn.IsChecked == true)
                            {
                                try
                                {
								    // Any exception from switching the device out of PC live view
								    // is dropped. This lets the window's live-view controls below
								    // be reset even if the device call fails.
								    _mtpDevice.PcLiveViewMode = false;
                                }
                                catch
                                {
                                }

                                LiveViewBtn.IsChecked = false;
                                PostViewPanel.Visibility = Visibility.Hidden;
                                if (_mtpDevice.IsLS)
                                {
                                    // On bodies where `IsLS` is set, the live-view control tab
                                    // stays visible after live view ends. On other bodies it is
                                    // hidden with the rest of the live-view panels.
                                    LvControlTab.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    LvControlTab.Visibility = Visibility.Hidden;
                                }
                                LVGrid.Visibility = Visibility.Hidden;
                                AFAreaBdr.Visibility = Visibility.Hidden;

                                RotateLvPanel(true);
                            }

                            //ライブビュー画像表示を止める
                            LiveViewImg.Source = null;
                            // Both image sources are cleared whenever the lock begins, including
                            // when live view was already off, so no stale frame stays on screen.
                            PostViewImg.Source = null;
                        }

                        //全ての設定ボタンを無効化 2020.8.18
                        ControlDisableSetting(false);

                        // This lock flag is read further down. The Av, Tv, Sv and Xv sections skip
                        // their fixed-value display while it is set, and the AF button is left
                        // alone. It also stops the live-view teardown from running again on the
                        // next event.
                        IsOperationInhibited = true;
                    }
                    else
                    {
                        // Controls are re-enabled on every refresh that reaches this point
                        // unlocked, not only on the transition out of the lock.
                        ControlDisableSetting(true);

                        IsOperationInhibited = false;
                    }

                    // The mirror-up indicator is managed only when `IndependentMirrorUp` is set,
                    // and it is written only when the device's mirror-up state differs from the
                    // last one shown.
                    if (IndependentMirrorUp && _mtpDevice.IsMirroUpMode != LastMirrorUpMode)
                    {
                        if (_mtpDevice.IsMirroUpMode)
                            ExModeImg.Visibility = Visibility.Visible;
                        else
                            ExModeImg.Visibility = Visibility.Hidden;
                        LastMirrorUpMode = _mtpDevice.IsMirroUpMode;
                    }

					//UI制御
					if (_mtpDevice.IsMovieMode == false)
                    {
                        // Still-mode bulb handling for astro-tracer, B and B_Lens picks one of
                        // three displays. The camera's own bulb timer takes priority. The app's
                        // timer follows when the mode is astro-tracer or the app option asks for
                        // it. Otherwise a plain "Bulb" label is shown.
                        if (_mtpDevice.ExposureMode == (int)ExpMode.AstroTracer || _mtpDevice.ExposureMode == (int)ExpMode.B || _mtpDevice.ExposureMode == (int)ExpMode.B_Lens) 
                        {
                            if (_mtpDevice.IsCamBulbTimer)   // 本体でのBulbTimer/DRIVE設定の影響 2024.4.1
                            {
                                // With the camera's bulb timer, the interval and star-stream drive
                                // items stay selectable. The fixed shutter label shows the
                                // camera's timer value, and the app timer is marked unused.
                                DriveCbxItem_Int.Visibility = Visibility.Visible;
                                DriveCbxItem_IntMulti.Visibility = Visibility.Visible;
                                DriveCbxItem_IntMovie.Visibility = Visibility.Visible;
                                DriveCbxItem_StarStream.Visibility = Visibility.Visible;
                                UnchangeableTv.Visibility = Visibility.Visible;
                                UnchangeableTvLabel.Content = _mtpDevice.CamBulbTimerValue;
                                ExpTimerDisp.Visibility = Visibility.Hidden;
                                _useAppBulbTimerFlag = false;
                            }
                            else if (_mtpDevice.ExposureMode == (int)ExpMode.AstroTracer || AppOptions.CurrentSetting.IsUseBulbTimer)
                            {
                                // With the app's bulb timer, the interval and star-stream drive
                                // items are collapsed. The shutter-speed combo and fixed label are
                                // hidden in favour of the exposure-timer display.
                                DriveCbxItem_Int.Visibility = Visibility.Collapsed;
                                DriveCbxItem_IntMulti.Visibility = Visibility.Collapsed;
                                DriveCbxItem_IntMovie.Visibility = Visibility.Collapsed;
                                DriveCbxItem_StarStream.Visibility = Visibility.Collapsed;
                                ShutterSpeedCbx.Visibility = Visibility.Hidden;
                                UnchangeableTv.Visibility = Visibility.Hidden;
                                UnchangeableTvLabel.Content = "";

                                //撮影中は設定しない
                                if (_mtpDevice.ExposureMode == (int)ExpMode.AstroTracer && !_isInitiateCaptureFromApp)
                                {
                                    // The astro-tracer time limit, cast to whole seconds, caps the
                                    // app bulb time. Example: a limit of 300 gives 00:05:00, so a
                                    // bulb time of ten minutes is cut to five and a three-minute
                                    // time is kept. The cap is not applied while an app-started
                                    // capture is running.
                                    TimeSpan apptimer = new TimeSpan(0, 0, 0, (int)_mtpDevice.AstroTracerTimeLimit);

                                    if (TSBulbTime > apptimer)
                                    {
                                        TSBulbTime = apptimer;
                                    }
                                }
                                // Runs after any capping above, so the timer text is refreshed
                                // from the possibly reduced `TSBulbTime`.
                                RefreshTbxBulbTime(BulbTimeElement.sec);
                                ExpTimerDisp.Visibility = Visibility.Visible;
                                _useAppBulbTimerFlag = true;
                            }
                            else   //カメラBulbTimer無しの場合
                            {
                                // Without any bulb timer the same drive items are collapsed, and
                                // the fixed shutter label simply reads "Bulb".
                                DriveCbxItem_Int.Visibility = Visibility.Collapsed;
                                DriveCbxItem_IntMulti.Visibility = Visibility.Collapsed;
                                DriveCbxItem_IntMovie.Visibility = Visibility.Collapsed;
                                DriveCbxItem_StarStream.Visibility = Visibility.Collapsed;
                                UnchangeableTv.Visibility = Visibility.Visible;
                                UnchangeableTvLabel.Content = "Bulb";
                                ExpTimerDisp.Visibility = Visibility.Hidden;
                                _useAppBulbTimerFlag = false;
                            }
                        }
                    }

                    // The exposure-mode layout is rebuilt only when the exposure mode changes, or,
                    // on `IsLS` bodies, when the program mode changes. The snapshots are taken at
                    // the end of the block, so a throw partway through leaves them stale and the
                    // whole rebuild runs again on the next event.
                    if (LastExposureMode != _mtpDevice.ExposureMode || (_mtpDevice.IsLS && LastProgramMode != _mtpDevice.ProgMode))
                    {
                        if (_mtpDevice.IsLS)
                        {
                            // The `LS` image tables are indexed directly by the device's exposure
                            // mode and program mode values. In the Program and Cals dial positions
                            // no program-mode image is shown.
                            ExpModeImg.Source = LsExpModeImages[_mtpDevice.ExposureMode];
                            if (_mtpDevice.ExposureMode == (int)LSModeDial.Program || _mtpDevice.ExposureMode == (int)LSModeDial.Cals)
                            {
                                LsProgModeImg.Source = null;
                            }
                            else
                            {
                                LsProgModeImg.Source = LsProgModeImages[_mtpDevice.ProgMode];
                            }
                            DoEvents();
                            // The image-size combo is loaded with the Cals item set for the Cals
                            // dial position, and the normal `LS` set for every other position.
                            if (_mtpDevice.ExposureMode == (int)LSModeDial.Cals)
                            {
                                ImageSizeCbiSetting(ImgSizeCbxMode.LS_Cals);
                            }
                            else
                            {
                                ImageSizeCbiSetting(ImgSizeCbxMode.LS_Norm);
                            }
                            if (_mtpDevice.ProgMode == (int)LSProgMode.Firefighting)
                            {
                                // The Firefighting program offers only the fixed focus item. Every
                                // other program shows the macro, 1 cm macro and pan-focus items
                                // instead and hides fixed.
                                CbiFixed.Visibility = Visibility.Visible;
                                CbiMacro.Visibility = Visibility.Collapsed;
                                CbiMacro1cm.Visibility = Visibility.Collapsed;
                                CbiPanFocus.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                CbiFixed.Visibility = Visibility.Collapsed;
                                CbiMacro.Visibility = Visibility.Visible;
                                CbiMacro1cm.Visibility = Visibility.Visible;
                                CbiPanFocus.Visibility = Visibility.Visible;
                            }
                            if (_mtpDevice.ProgMode == (int)LSProgMode.ZoomMacro)
                            {
                                // ZoomMacro disables both the zoom group and the focus settings.
                                // DOFComposite disables only the focus settings. Every other
                                // program re-enables the focus settings.
                                ZoomGrpBx.IsEnabled = false;
                                LSFocusSettingPanel.IsEnabled = false;
                            }
                            else if (_mtpDevice.ProgMode == (int)LSProgMode.DOFComposite)
                            {
                                LSFocusSettingPanel.IsEnabled = false;
                            }
                            else
                            {
                                LSFocusSettingPanel.IsEnabled = true;
                            }
                        }
                        else if (_mtpDevice.IsMovieMode)
                        {
                            // Movie mode uses its own icon table, indexed directly by the exposure
                            // mode value.
                            ExpModeImg.Source = MovieExpModeImages[_mtpDevice.ExposureMode];
                        }
                        else
                        {
                            ExpModeImg.Source = ExpModeImages[_mtpDevice.ExposureMode];

                            if (_mtpDevice.IsTvBracketSupport && _mtpDevice.ExposureMode == (int)ExpMode.Tv)
                            {
                                // Motion-bracket drive items appear in Tv mode when the body
                                // supports Tv bracketing. Their remote variants are added only for
                                // models whose name starts with `MODEL_K_3III`. On other models in
                                // this case the remote items keep whatever visibility they had.
                                DriveCbxItem_MotionBracket.Visibility = Visibility.Visible;
                                DriveCbxItem_MotionBktSelf.Visibility = Visibility.Visible;
                                DriveCbxItem_MotionBktSelf2sec.Visibility = Visibility.Visible;
                                if (_mtpDevice.Model.StartsWith(Defines.MODEL_K_3III))
                                {
                                    DriveCbxItem_MotionBktRemote.Visibility = Visibility.Visible;
                                    DriveCbxItem_MotionBktRemote3sec.Visibility = Visibility.Visible;
                                }
                            }
                            else
                            {
                                // For `MODEL_K_3III` models, TAv and TAv_Lens also offer the full
                                // motion-bracket set, remote variants included. Every other case
                                // collapses all five items.
                                if (_mtpDevice.Model.StartsWith(Defines.MODEL_K_3III) && (_mtpDevice.ExposureMode == (int)ExpMode.TAv || _mtpDevice.ExposureMode == (int)ExpMode.TAv_Lens))
                                {
                                    DriveCbxItem_MotionBracket.Visibility = Visibility.Visible;
                                    DriveCbxItem_MotionBktSelf.Visibility = Visibility.Visible;
                                    DriveCbxItem_MotionBktSelf2sec.Visibility = Visibility.Visible;
                                    DriveCbxItem_MotionBktRemote.Visibility = Visibility.Visible;
                                    DriveCbxItem_MotionBktRemote3sec.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    DriveCbxItem_MotionBracket.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_MotionBktSelf.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_MotionBktSelf2sec.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_MotionBktRemote.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_MotionBktRemote3sec.Visibility = Visibility.Collapsed;
                                }
                            }

                            if (_mtpDevice.IsAvBracketSupport && _mtpDevice.ExposureMode == (int)ExpMode.Av)
                            {
                                // DOF-bracket drive items follow the same pattern in Av mode with
                                // Av bracketing support. The remote variants are added only for
                                // `MODEL_K_3III`.
                                DriveCbxItem_DOFBracket.Visibility = Visibility.Visible;
                                DriveCbxItem_DOFBktSelf.Visibility = Visibility.Visible;
                                DriveCbxItem_DOFBktSelf2sec.Visibility = Visibility.Visible;
                                if (_mtpDevice.Model.StartsWith(Defines.MODEL_K_3III))
                                {
                                    DriveCbxItem_DOFBktRemote.Visibility = Visibility.Visible;
                                    DriveCbxItem_DOFBktRemote3sec.Visibility = Visibility.Visible;
                                }
                            }
                            else if (_mtpDevice.Model.StartsWith(Defines.MODEL_K_3III) && _mtpDevice.ExposureMode == (int)ExpMode.TAv)
                            {
                                // For `MODEL_K_3III` the DOF-bracket set is also offered in TAv.
                                // Unlike the motion-bracket rule, this does not include TAv_Lens.
                                DriveCbxItem_DOFBracket.Visibility = Visibility.Visible;
                                DriveCbxItem_DOFBktSelf.Visibility = Visibility.Visible;
                                DriveCbxItem_DOFBktSelf2sec.Visibility = Visibility.Visible;
                                DriveCbxItem_DOFBktRemote.Visibility = Visibility.Visible;
                                DriveCbxItem_DOFBktRemote3sec.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                DriveCbxItem_DOFBracket.Visibility = Visibility.Collapsed;
                                DriveCbxItem_DOFBktSelf.Visibility = Visibility.Collapsed;
                                DriveCbxItem_DOFBktSelf2sec.Visibility = Visibility.Collapsed;
                                DriveCbxItem_DOFBktRemote.Visibility = Visibility.Collapsed;
                                DriveCbxItem_DOFBktRemote3sec.Visibility = Visibility.Collapsed;
                            }

                            if (_mtpDevice.ExposureMode == (int)ExpMode.B || _mtpDevice.ExposureMode == (int)ExpMode.B_Lens || _mtpDevice.ExposureMode == (int)ExpMode.AstroTracer) 
                            { 
                                // Bulb-type modes hide the shutter-speed and exposure-compensation
                                // combos. `_fixefTvValue` and `_isBulb` are set, and later
                                // sections read them to keep the fixed shutter label and to lock
                                // touch AF.
                                ShutterSpeedCbx.Visibility = Visibility.Hidden;
                                _fixefTvValue = true;

                                ExpCmpCbx.Visibility = Visibility.Hidden;
                                _isBulb = true;

                                // Continuous, bracket and multi-exposure drive items do not apply
                                // in these modes and are collapsed.
                                DriveCbxItem_ContH.Visibility = Visibility.Collapsed;
                                DriveCbxItem_ContM.Visibility = Visibility.Collapsed;
                                DriveCbxItem_ContL.Visibility = Visibility.Collapsed;
                                if(_mtpDevice.IsSelfTimerContinuousNewSupported) {
                                    // Bodies with the newer self-timer continuous support have
                                    // separate high, medium and low items, for the timer and
                                    // remote variants. Older bodies have a single self-timer
                                    // continuous item and a single remote continuous item.
                                    DriveCbxItem_SelfTmrContHi.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_SelfTmrContMi.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_SelfTmrContLo.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_SelfTmr2secContHi.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_SelfTmr2secContMi.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_SelfTmr2secContLo.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_RemoteCont_H.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_RemoteCont_M.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_RemoteCont_L.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_Remote3secCont_H.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_Remote3secCont_M.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_Remote3secCont_L.Visibility = Visibility.Collapsed;

                                } else {
                                    DriveCbxItem_SelfTmrCont.Visibility = Visibility.Collapsed;
                                    DriveCbxItem_RemoteCont.Visibility = Visibility.Collapsed;
                                }
                                DriveCbxItem_Bracket.Visibility = Visibility.Collapsed;
                                DriveCbxItem_BracketSelf.Visibility = Visibility.Collapsed;
                                DriveCbxItem_BracketRemote.Visibility = Visibility.Collapsed;
                                // The older remote-continuous item is collapsed here for every
                                // body, including those that took the newer branch above.
                                DriveCbxItem_RemoteCont.Visibility = Visibility.Collapsed;
                                DriveCbxItem_MultiExpCont.Visibility = Visibility.Collapsed;
                                DriveCbxItem_BracketSelf2sec.Visibility = Visibility.Collapsed;
                                DriveCbxItem_BracketRemote3sec.Visibility = Visibility.Collapsed;

                            }
                            else if (_mtpDevice.ExposureMode == (int)ExpMode.LS)
                            {
                                // The LS exposure mode collapses several drive items and replaces
                                // the shutter-speed combo with a fixed "LS" label. `_fixefTvValue`
                                // keeps the Tv section below from overwriting that text.
                                DriveCbxItem_ContH.Visibility = Visibility.Collapsed;
                                DriveCbxItem_ContL.Visibility = Visibility.Collapsed;
								DriveCbxItem_SelfTmr2s.Visibility = Visibility.Collapsed;
                                DriveCbxItem_Remote3Sec.Visibility = Visibility.Collapsed;
								DriveCbxItem_RemoteCont.Visibility = Visibility.Collapsed;
                                DriveCbxItem_MultiExpCont.Visibility = Visibility.Collapsed;

                                ShutterSpeedCbx.Visibility = Visibility.Hidden;
                                UnchangeableTv.Visibility = Visibility.Visible;
                                UnchangeableTvLabel.Content = "LS";
                                ExpTimerDisp.Visibility = Visibility.Hidden;
                                _fixefTvValue = true;
                                _isBulb = false;
                            }
                            else
                            {
                                // Every other still exposure mode restores the drive items that
                                // the bulb and LS branches can collapse, subject to the model and
                                // feature checks that follow.
                                DriveCbxItem_ContH.Visibility = Visibility.Visible;
                                DriveCbxItem_ContL.Visibility = Visibility.Visible;
                                DriveCbxItem_SelfTmr2s.Visibility = Visibility.Visible;
                                if (_mtpDevice.IsSelfTimerContinuousNewSupported)
                                {
                                    // Bodies with the newer self-timer continuous support get the
                                    // six rate-specific timer items and the 2-second bracket item.
                                    // Older bodies get the single self-timer continuous item.
                                    DriveCbxItem_SelfTmrContHi.Visibility = Visibility.Visible;
                                    DriveCbxItem_SelfTmrContMi.Visibility = Visibility.Visible;
                                    DriveCbxItem_SelfTmrContLo.Visibility = Visibility.Visible;
                                    DriveCbxItem_SelfTmr2secContHi.Visibility = Visibility.Visible;
                                    DriveCbxItem_SelfTmr2secContMi.Visibility = Visibility.Visible;
                                    DriveCbxItem_SelfTmr2secContLo.Visibility = Visibility.Visible;
                                    DriveCbxItem_BracketSelf2sec.Visibility = Visibility.Visible;
                                } else {
                                    DriveCbxItem_SelfTmrCont.Visibility = Visibility.Visible;
                                }
                                // Remote continuous items follow the same split. The older single
                                // remote-continuous item is skipped for the model prefix tested
                                // here, as the note says.
                                if(_mtpDevice.IsRemoteContinuousNewSupported)
                                {
                                    DriveCbxItem_RemoteCont_H.Visibility = Visibility.Visible;
                                    DriveCbxItem_RemoteCont_M.Visibility = Visibility.Visible;
                                    DriveCbxItem_RemoteCont_L.Visibility = Visibility.Visible;
                                    DriveCbxItem_Remote3secCont_H.Visibility = Visibility.Visible;
                                    DriveCbxItem_Remote3secCont_M.Visibility = Visibility.Visible;
                                    DriveCbxItem_Remote3secCont_L.Visibility = Visibility.Visible;
                                    DriveCbxItem_BracketRemote3sec.Visibility = Visibility.Visible;
                                }
                                else if(!_mtpDevice.Model.StartsWith(Defines.MODEL_KP)) 
                                {
                                    //KPには昔の遠隔連発が無いため
                                    DriveCbxItem_RemoteCont.Visibility = Visibility.Visible;
                                }
                                // Multi-exposure continuous and the two interval items are shown
                                // for every model in these modes.
                                DriveCbxItem_MultiExpCont.Visibility = Visibility.Visible;
                                DriveCbxItem_Int.Visibility = Visibility.Visible;
                                DriveCbxItem_IntMulti.Visibility = Visibility.Visible;
                                // Medium continuous, the bracket items, interval movie and star
                                // stream are offered only when the model name does not start with
                                // `MODEL_645Z`.
                                if (!_mtpDevice.Model.StartsWith(Defines.MODEL_645Z))
                                {
                                    DriveCbxItem_ContM.Visibility = Visibility.Visible;
                                    DriveCbxItem_Bracket.Visibility = Visibility.Visible;
                                    DriveCbxItem_BracketSelf.Visibility = Visibility.Visible;
                                    DriveCbxItem_IntMovie.Visibility = Visibility.Visible;
                                    DriveCbxItem_StarStream.Visibility = Visibility.Visible;
                                }

                                // Remote bracketing is shown only for models starting with
                                // `MODEL_FF` or `MODEL_K_3III`. On other models this item keeps
                                // its previous visibility.
                                if (_mtpDevice.Model.StartsWith(Defines.MODEL_FF) || _mtpDevice.Model.StartsWith(Defines.MODEL_K_3III))
                                { 
                                    DriveCbxItem_BracketRemote.Visibility = Visibility.Visible;
                                }
                                // The 3-second remote item is re-shown for every model except
                                // those starting with `MODEL_KP`.
                                if (!_mtpDevice.Model.StartsWith(Defines.MODEL_KP))
                                {
                                    DriveCbxItem_Remote3Sec.Visibility = Visibility.Visible;
                                }

                                // Normal modes bring back the shutter-speed and
                                // exposure-compensation combos. They also clear both fixed-value
                                // flags, so the Tv section and the touch-AF lock treat the mode as
                                // ordinary.
                                ShutterSpeedCbx.Visibility = Visibility.Visible;
                                UnchangeableTv.Visibility = Visibility.Hidden;
                                ExpTimerDisp.Visibility = Visibility.Hidden;

                                ExpCmpCbx.Visibility = Visibility.Visible;
                                _fixefTvValue = false;

                                _isBulb = false;
                            }
                        }
                        // The program-mode snapshot is taken only on `IsLS` bodies, matching the
                        // test that opens this block.
                        LastExposureMode = _mtpDevice.ExposureMode;
                        if(_mtpDevice.IsLS) LastProgramMode = _mtpDevice.ProgMode;
                    }
                    // The four mode indicators are set on every refresh, without change detection.
                    AdvHypLbl.Visibility = (_mtpDevice.AdvancedHyperMode) ? Visibility.Visible : Visibility.Hidden;
                    HyperModeImg.Visibility = (_mtpDevice.HyperMode) ? Visibility.Visible : Visibility.Hidden;
                    ShiftModeImg.Visibility = (_mtpDevice.ShiftMode) ? Visibility.Visible : Visibility.Hidden;
                    UserModeImg.Visibility = (_mtpDevice.UserMode) ? Visibility.Visible : Visibility.Hidden;

                    // An exact match with `MODEL_645D`, not a prefix test, selects the older
                    // refresh scheme in the else branch. Every other model uses the changeable or
                    // fixed display logic here.
                    if (_mtpDevice.Model != Defines.MODEL_645D) //「機種依存」
                    {
                        if (_mtpDevice.IsAvChangeable)
                        {
                            // When the device allows aperture changes, the combo is shown. Its
                            // index is written only when it differs from the device and the user
                            // is not editing it.
                            ApertureCbx.Visibility = Visibility.Visible;
                            UnchangeableAv.Visibility = Visibility.Hidden;
                            if (!_IsAvModifing && ApertureCbx.SelectedIndex != _mtpDevice.AvCurrentIndex)
                            {
                                ApertureCbx.SelectedIndex = _mtpDevice.AvCurrentIndex;
                            }
                        }
                        else if (!IsOperationInhibited)
                        {
                            // When aperture is fixed and controls are not locked, the combo is
                            // hidden and deselected with -1. The fixed label shows the device text
                            // except in movie mode.
                            ApertureCbx.Visibility = Visibility.Hidden;
                            ApertureCbx.SelectedIndex = -1;
                            if (!_mtpDevice.IsMovieMode)    //動画モード中は不必要
                            {
                                UnchangeableAv.Visibility = Visibility.Visible;
                                UnchangeableAvLabel.Content = _mtpDevice.AvText;
                            }
                        }

                        if (_mtpDevice.ApertureKeepSw)
                        {
                            // `ApertureKeepImages` holds the off image at index 0 and the on image
                            // at index 1.
                            ApertureKeepBtnImg.Source = ApertureKeepImages[1];
                        }
                        else
                        {
                            ApertureKeepBtnImg.Source = ApertureKeepImages[0];
                        }

                        //Tv
                        if (_mtpDevice.IsTvChangeable)
                        {
                            ShutterSpeedCbx.Visibility = Visibility.Visible;
                            UnchangeableTv.Visibility = Visibility.Hidden;
                            // In LS exposure mode the shutter combo is not moved to the device
                            // index, because that mode shows the fixed "LS" label instead.
                            if (!_IsTvModifing && ShutterSpeedCbx.SelectedIndex != _mtpDevice.TvCurrentIndex && !(_mtpDevice.ExposureMode == (int)ExpMode.LS))
                            {
                                ShutterSpeedCbx.SelectedIndex = _mtpDevice.TvCurrentIndex;
                            }
                        }
                        else if (!IsOperationInhibited && !_isBulb)
                        {
                            // Skipped while locked or in bulb, so the "Bulb" or timer display set
                            // above stays put. When `_fixefTvValue` is set, the fixed label is
                            // shown without replacing its text.
                            ShutterSpeedCbx.Visibility = Visibility.Hidden;
                            ShutterSpeedCbx.SelectedIndex = -1;
                            if (!_mtpDevice.IsMovieMode)
                            {
                                UnchangeableTv.Visibility = Visibility.Visible;
                                if (!_fixefTvValue)
                                {
                                    UnchangeableTvLabel.Content = _mtpDevice.TvText;
                                }
                            }
                        }


                        if (_mtpDevice.IsSvChangeable)
                        {
                            SensitivityCbx.Visibility = Visibility.Visible;
                            UnchangeableSv.Visibility = Visibility.Hidden;
                            // On `IsLS` bodies with ISO auto, a separate label shows the device's
                            // sensitivity text and the combo is cleared with -1 and empty text.
                            // Without ISO auto the label is hidden and the combo follows the
                            // device index. This `IsLS` path has no user-editing guard.
                            if (_mtpDevice.IsLS)
                            {
                                if (_mtpDevice.IsIsoAuto)
                                {
                                    LsUnchangeableSv.Visibility = Visibility.Visible;
                                    LsUnchangeableSvLabel.Content = _mtpDevice.SvText;
                                    SensitivityCbx.SelectedIndex = -1;
                                    SensitivityCbx.Text = "";
                                }
                                else
                                {
                                    LsUnchangeableSv.Visibility = Visibility.Hidden;
                                    SensitivityCbx.SelectedIndex = _mtpDevice.SvCurrentIndex;
                                }
                            }
                            else if (!_IsSvModifing && SensitivityCbx.SelectedIndex != _mtpDevice.SvCurrentIndex)
                            {
                                // Other bodies update the sensitivity combo only when it differs
                                // from the device and the user is not editing it.
                                SensitivityCbx.SelectedIndex = _mtpDevice.SvCurrentIndex;
                            }
                        }
                        else if (!IsOperationInhibited)
                        {
                            SensitivityCbx.Visibility = Visibility.Hidden;
                            LsUnchangeableSv.Visibility = Visibility.Hidden;
                            if (!_mtpDevice.IsMovieMode)    //動画モード中は不必要
                            {
                                // Opacity is reset to full each time the fixed sensitivity label
                                // is shown.
                                UnchangeableSv.Visibility = Visibility.Visible;
                                UnchangeableSv.Opacity = 1.0;
                                UnchangeableSvLabel.Content = _mtpDevice.SvText;
                            }
                        }


                        if (_mtpDevice.IsXvChangeable)
                        {
                            // Exposure compensation follows the same pattern: combo when
                            // changeable, otherwise a fixed label with the device text while not
                            // locked. Unlike Av and Sv, the fixed label is shown in movie mode
                            // too.
                            ExpCmpCbx.Visibility = Visibility.Visible;
                            UnchangeableXv.Visibility = Visibility.Hidden;
                            if (!_IsXvModifing && ExpCmpCbx.SelectedIndex != _mtpDevice.XvCurrentIndex)
                            {
                                ExpCmpCbx.SelectedIndex = _mtpDevice.XvCurrentIndex;
                            }
                        }
                        else if (!IsOperationInhibited)
                        {
                            ExpCmpCbx.Visibility = Visibility.Hidden;
                            UnchangeableXv.Visibility = Visibility.Visible;
                            UnchangeableXvLabel.Content = _mtpDevice.XvText;
                        }


                        //Drive
                        if (!_IsDriveModeModifing && DriveModeCbx.SelectedIndex != DriveModeLUT.InternalToNominal[(uint)_mtpDevice.DriveModeNew])
                        {
                            // `DriveModeLUT.InternalToNominal` turns the device's drive-mode
                            // value, cast to `uint`, into a combo index. The comparison above uses
                            // the same mapping, so the combo is written only when the mapped index
                            // actually differs.
                            DriveModeCbx.SelectedIndex = DriveModeLUT.InternalToNominal[(uint)_mtpDevice.DriveModeNew];
                        }

                    }
                    else
                    {
                        // On `MODEL_645D` the combos are not hidden or swapped. Each one follows
                        // the device index when not being edited, and the fixed labels are
                        // refreshed alongside. The shutter combo is skipped in LS exposure mode
                        // and in bulb.
                        if (!_IsTvModifing && ShutterSpeedCbx.SelectedIndex != _mtpDevice.TvCurrentIndex && !(_mtpDevice.ExposureMode == (int)ExpMode.LS) && !_isBulb)
                        {
                            ShutterSpeedCbx.SelectedIndex = _mtpDevice.TvCurrentIndex;
                            UnchangeableTvLabel.Content = _mtpDevice.TvText;
                        }

                        if (!_IsAvModifing && ApertureCbx.SelectedIndex != _mtpDevice.AvCurrentIndex)
                        {
                            ApertureCbx.SelectedIndex = _mtpDevice.AvCurrentIndex;
                            // The aperture label copies the combo's displayed text after the index
                            // is set, rather than a device text property.
                            UnchangeableAvLabel.Content = ApertureCbx.Text;
                        }

                        if (!_IsSvModifing && SensitivityCbx.SelectedIndex != _mtpDevice.SvCurrentIndex)
                        {
                            SensitivityCbx.SelectedIndex = _mtpDevice.SvCurrentIndex;
                            // Sensitivity follows the aperture pattern, taking its label text from
                            // the combo after the index change.
                            UnchangeableSvLabel.Content = SensitivityCbx.Text;
                        }
                        if (!_IsXvModifing && ExpCmpCbx.SelectedIndex != _mtpDevice.XvCurrentIndex)
                        {
                            ExpCmpCbx.SelectedIndex = _mtpDevice.XvCurrentIndex;
                        }

                        // On this model the drive value is only snapshotted; the drive combo is
                        // not updated in this branch.
                        if (LastDriveMode != _mtpDevice.DriveMode)
                        {
                            LastDriveMode = _mtpDevice.DriveMode;
                        }
                    }

                    if (_mtpDevice.IsIsoAuto)
                    {
                        // The ISO auto marker is refreshed on every event, not only on change.
                        ISOAutoLbl.Content = "AUTO";
                    }
                    else
                    {
                        ISOAutoLbl.Content = "";
                    }

                    if (_mtpDevice.IsContinuousShootingMode || _isBulb) //連写中はAF不可 2020.10.5
                    {
                        // Continuous shooting or bulb locks touch AF. `LastLvAfMode` set to -1
                        // means nothing is saved. Example: with index 2 selected, 2 is saved and
                        // the combo is forced to 0 and disabled. Once neither condition holds,
                        // index 2 is restored, the combo re-enabled and the slot reset to -1.
                        if (LastLvAfMode == -1)
                        {
                            LastLvAfMode = (byte)TouchAFSwitchCbx.SelectedIndex;
                            TouchAFSwitchCbx.SelectedIndex = 0;
                            TouchAFSwitchCbx.IsEnabled = false;
                        }
                    }
                    else if (_mtpDevice.IsContinuousShootingMode == false && _isBulb == false && LastLvAfMode != -1)
                    {
                        TouchAFSwitchCbx.SelectedIndex = LastLvAfMode;
                        TouchAFSwitchCbx.IsEnabled = true;
                        LastLvAfMode = -1;
                    }


                    // Bodies without `IsLS` refresh AF mode, white balance and custom image.
                    // `IsLS` bodies use the LS focus, LS white balance and internal-memory display
                    // in the else branch.
                    if (_mtpDevice.IsLS == false)     //LS専用機でない
                    {
                        // AF関係
                        if (LastAFMode != _mtpDevice.AFMode)
                        {
                            // `AFModeImages` is indexed directly by the device AF mode. The icon
                            // is redrawn only when the mode changes.
                            AFModeImg.Source = AFModeImages[_mtpDevice.AFMode];
                            LastAFMode = _mtpDevice.AFMode;
                            if (!IsOperationInhibited)    // for LS modes
                            {
                                // AF mode 0 disables the AF button. The note says manual
                                // focus is inactive. The button is not touched while controls are
                                // locked.
                                AFBtn.IsEnabled = (_mtpDevice.AFMode > 0);    //マニュアルではインアクティブ
                            }
                        }

                        //WB
                        if (!_mtpDevice.IsMonochromeModel)
                        {
                            // Monochrome models skip the whole white-balance block. Otherwise the
                            // device value is mapped to a combo index through `WBModeLUT`, just as
                            // drive mode is.
                            if (!_IsWBModifing && WBModeCbx.SelectedIndex != WBModeLUT.InternalToNominal[(uint)_mtpDevice.WBMode])
                            {
                                WBModeCbx.SelectedIndex = WBModeLUT.InternalToNominal[(uint)_mtpDevice.WBMode];
                            }

                            //WB色温度処理
                            if (WBModeCbx.SelectedIndex >= WBModeLUT.InternalToNominal[WhiteBalanceMode.ColorTemp1] && WBModeCbx.SelectedIndex <= WBModeLUT.InternalToNominal[WhiteBalanceMode.ColorTemp3])
                            {
                                // The colour-temperature button is enabled while the combo's index
                                // lies in the mapped range from `ColorTemp1` to `ColorTemp3`
                                // inclusive. The tooltip shows the device temperature with a K
                                // suffix, for example 5500 gives "5500K". Because the test reads
                                // the combo itself, a selection the user is still editing also
                                // decides it.
                                WBColorTempBtn.IsEnabled = true;
                                LastColorTemp = _mtpDevice.CurrentColorTemperature;
                                WBColorTempBtn.ToolTip = LastColorTemp + "K";
                            }
                            else
                            {
                                WBColorTempBtn.IsEnabled = false;
                                WBColorTempBtn.ToolTip = null;
                            }
                        }

                        //CI
                        if (LastSupportImageToneNum != _mtpDevice.SupportImageToneNum)
                        {
                            // Custom-image item visibility is recomputed only when the supported
                            // tone count changes. Each item's visibility comes straight from its
                            // flag in `ImageToneSetting`.
                            LastSupportImageToneNum = _mtpDevice.SupportImageToneNum;
                            CICbxItem_Harubeni.Visibility = (_mtpDevice.ImageToneSetting.ITHarubeni) ? Visibility.Visible : Visibility.Collapsed;
                            CICbxItem_Katen.Visibility = (_mtpDevice.ImageToneSetting.ITKaten) ? Visibility.Visible : Visibility.Collapsed;
                            CICbxItem_Kyusyu.Visibility = (_mtpDevice.ImageToneSetting.ITKyusyu) ? Visibility.Visible : Visibility.Collapsed;
                            CICbxItem_Fuyuno.Visibility = (_mtpDevice.ImageToneSetting.ITFuyuno) ? Visibility.Visible : Visibility.Collapsed;
                            CICbxItem_Gold.Visibility = (_mtpDevice.ImageToneSetting.ITGold) ? Visibility.Visible : Visibility.Collapsed;
                        }
                        // Custom-image mode uses the same lookup-table mapping and the same
                        // user-editing guard as white balance.
                        if (!_IsCIModeModifing && CIModeCbx.SelectedIndex != CIModeLUT.InternalToNominal[(uint)_mtpDevice.CIMode])
                        {
                            CIModeCbx.SelectedIndex = CIModeLUT.InternalToNominal[(uint)_mtpDevice.CIMode];
                        }
                    }
                    else
                    {
                        if (LastLSFocusSetting != _mtpDevice.LSFocusModeIndex)
                        {
                            // The LS focus icon is indexed by the device focus-mode index.
                            // `LastLSFocusSetting` advances only when the user is not editing the
                            // combo, so while they are, this block repeats on every event until it
                            // can sync.
                            AFModeImg.Source = LsAfModeImages[_mtpDevice.LSFocusModeIndex];

                            if (!_IsLSFocusSettingChanging)
                            {
                                LSFocusSettingCbx.SelectedIndex = _mtpDevice.LSFocusModeIndex;
                                LastLSFocusSetting = _mtpDevice.LSFocusModeIndex;
                            }
                            // Fine-tune focus is enabled only for the Manual focus mode value.
                            if (_mtpDevice.LSFocusModeIndex == (int)LSFocusModeVal.Manual)
                            {
                                LSFocusFineTunePanel.IsEnabled = true;
                            }
                            else
                            {
                                LSFocusFineTunePanel.IsEnabled = false;
                            }
                        }

                        if (!_IsLSWBModifing && LSWBModeCbx.SelectedIndex != _mtpDevice.LSWBMode)
                        {
                            // The LS white-balance combo takes the device value as its index
                            // directly, with no lookup table.
                            LSWBModeCbx.SelectedIndex = _mtpDevice.LSWBMode;
                        }
                        LSCIModeImg.Source = LsCIModeImages[_mtpDevice.CIMode];

                        // With the internal drive active, the second-slot widgets are reused for
                        // internal memory. They show its remaining count, image size and quality.
                        if (_mtpDevice.InternalDriveActivity)
                        {
                            SD2FmtImg.Source = FormatImagesNew[0]; //IDX 0はINTERNAL保存の
                            SD2RemainLbl.Content = _mtpDevice.InternalMemoryRemain.ToString();

                            SD2SizeImg.Source = ImageSizeImages[_mtpDevice.ImageSize];
                            SD2StarImg.Source = StarImages[_mtpDevice.JpegQuality];
                        }

                        if (!_IsFocalLengthChanging && FocalLengthCbx.SelectedIndex != _mtpDevice.FLCurrentIdx)
                        {
                            // The focal-length combo follows the device index unless the user is
                            // changing it.
                            FocalLengthCbx.SelectedIndex = _mtpDevice.FLCurrentIdx;
                        }

                    }

                    if (LastBatteryLevel != _mtpDevice.BatteryLevel)
                    {
                        // `BatteryLevelImages` is indexed directly by the device battery level,
                        // and is redrawn only when the level changes.
                        BatteryLevelImg.Source = BatteryLevelImages[_mtpDevice.BatteryLevel];
                        LastBatteryLevel = _mtpDevice.BatteryLevel;
                    }
                    
                    if (LastGPSStatus != (int)_mtpDevice.GPSState)
                    {
                        LastGPSStatus = (int)_mtpDevice.GPSState;
                        // GPS state 0 hides the icon. Any other state n selects `GPSStatusImages[n
                        // - 1]`; for example state 2 shows the image at index 1.
                        if (LastGPSStatus == 0)//GPS_STATE_NOTCONNECTED
                        {
                            GPSStatusImg.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            GPSStatusImg.Source = GPSStatusImages[LastGPSStatus - 1];
                            GPSStatusImg.Visibility = Visibility.Visible;
                        }
                    }

                    // The temperature warning icon is written only when it disagrees with the
                    // device flag, in either direction.
                    if (_mtpDevice.IsTempWarning && TempWarningImg.Visibility == Visibility.Hidden)
                    {
                        TempWarningImg.Visibility = Visibility.Visible;
                    }
                    if (!_mtpDevice.IsTempWarning && TempWarningImg.Visibility == Visibility.Visible)
                    {
                        TempWarningImg.Visibility = Visibility.Hidden;
                    }

                    if (_mtpDevice.Model == Defines.MODEL_645D)
                    {
                        // `MODEL_645D` uses the older `FormatImages` table. Format codes 1 and 3
                        // drop the size and quality icons. For SD1 the image sources are nulled,
                        // and for SD2 the images are hidden and shown again when the format
                        // changes back.
                        SD1FmtImg.Source = FormatImages[_mtpDevice.SD1Format];
                        SD2FmtImg.Source = FormatImages[_mtpDevice.SD2Format];
                        if (_mtpDevice.SD1Format == 1 || _mtpDevice.SD1Format == 3)
                        {
                            SD1SizeImg.Source = null;
                            SD1StarImg.Source = null;
                        }
                        else
                        {
                            SD1SizeImg.Source = ImageSizeImages[_mtpDevice.ImageSize];
                            SD1StarImg.Source = StarImages[_mtpDevice.JpegQuality];
                        }
                        if (_mtpDevice.SD2Format == 1 || _mtpDevice.SD2Format == 3)
                        {
                            SD2SizeImg.Visibility = Visibility.Hidden;
                            SD2StarImg.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            SD2SizeImg.Source = ImageSizeImages[_mtpDevice.ImageSize];
                            SD2SizeImg.Visibility = Visibility.Visible;

                            SD2StarImg.Source = StarImages[_mtpDevice.JpegQuality];
                            SD2StarImg.Visibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        // Other models choose the slot icon from the newer table by card state
                        // when the slot's writing mode is set. Otherwise they use the older table
                        // by slot state. SD2 follows the same rule.
                        if (_mtpDevice.SD1WritingMode)
                        {
                            SD1Img.Source = SD1ImagesNew[_mtpDevice.Sd1CardState];
                        }
                        else
                        {
                            SD1Img.Source = SD1Images[_mtpDevice.SD1State];
                        }
                        // SD1's format, size and remaining display is skipped while the internal
                        // drive is active, because the internal-memory display above uses the
                        // second-slot widgets.
                        if (!_mtpDevice.InternalDriveActivity)
                        {
                            SD1FmtImg.Source = FormatImagesNew[_mtpDevice.SD1Format];

                            //Movie
                            if (_mtpDevice.IsMovieMode)
                            {
                                // In movie mode SD1's size, frame rate and remaining time update
                                // only when not recording and movie settings are supported. While
                                // recording, the elapsed-time text written at recording start is
                                // not overwritten here.
                                if (_mtpDevice.IsMovieRecording == false && _mtpDevice.IsMovieSettingSupported)
                                {
                                    SD1SizeImg.Source = MoviePixSizeImages[_mtpDevice.MoviePixSize];
                                    SD1StarImg.Source = MovieFrameRateImages[_mtpDevice.MovieFrameRate];
                                    // The remaining value is read as whole seconds. For example,
                                    // 3725 becomes `TimeSpan(0,0,0,3725)` and displays as
                                    // "01:02:05".
                                    SD1RemainLbl.Content = new TimeSpan(0, 0, 0, (int)_mtpDevice.SD1Remain).ToString();
                                }
                            }
                            else
                            {
                                // In still mode the remaining value is shown as a plain number of
                                // shots.
                                SD1RemainLbl.Content = _mtpDevice.SD1Remain.ToString();

                                // Format codes 1, 2 and 5 clear SD1's size and quality icons.
                                // Every other code shows them from the current image size and JPEG
                                // quality.
                                switch (_mtpDevice.SD1Format)
                                {
                                    case 1:
                                    case 2:
                                    case 5:
                                        SD1SizeImg.Source = null;
                                        SD1StarImg.Source = null;
                                        break;
                                    default:

                                        SD1SizeImg.Source = ImageSizeImages[_mtpDevice.ImageSize];
                                        SD1StarImg.Source = StarImages[_mtpDevice.JpegQuality];
                                        break;
                                }
                            }
                        }
                        //画像設定1
                        if (!_IsFileFormatChanging)
                        {
                            // Writing format 5 is shown at combo index 3. Other values are used as
                            // the index directly, so 2 gives 2 and 5 gives 3.
                            FileFormatCbx.SelectedIndex = (_mtpDevice.CamWritingFileFormat == 5) ? 3 : _mtpDevice.CamWritingFileFormat;
                        }
                        if (!_IsFileImageSizeChanging)
                        {
                            FileImageSizeCbx.SelectedIndex = _mtpDevice.ImageSize;
                        }
                        if (!_IsJpegCmpChanging)
                        {
                            FileJpgCmpCbx.SelectedIndex = _mtpDevice.JpegQuality;
                        }

                        if (_mtpDevice.IsDualSlot)
                        {
                            if (_mtpDevice.SD2WritingMode)
                            {
                                // On dual-slot bodies SD2's card icon follows the same
                                // writing-mode table choice as SD1.
                                SD2Img.Source = SD2ImagesNew[_mtpDevice.Sd2CardState];
                            }
                            else
                            {
                                SD2Img.Source = SD2Images[_mtpDevice.SD2State];
                            }
                            if (!_mtpDevice.IsMovieMode)
                            {
                                SD2FmtImg.Source = FormatImagesNew[_mtpDevice.SD2Format];
                                SD2RemainLbl.Content = _mtpDevice.SD2Remain.ToString();
                                // SD2 hides its size and quality icons for format codes 1, 2 and
                                // 5. Codes 3, 4 and any other value show them, setting both the
                                // source and the visibility.
                                switch (_mtpDevice.SD2Format)
                                {
                                    case 1:
                                    case 2:
                                    case 5:
                                        SD2SizeImg.Visibility = Visibility.Hidden;
                                        SD2StarImg.Visibility = Visibility.Hidden;
                                        break;
                                    case 3:
                                    case 4:
                                    default:
                                        SD2SizeImg.Source = ImageSizeImages[_mtpDevice.ImageSize];
                                        SD2SizeImg.Visibility = Visibility.Visible;
                                        SD2StarImg.Source = StarImages[_mtpDevice.JpegQuality];
                                        SD2StarImg.Visibility = Visibility.Visible;
                                        break;
                                }

                                if (!_IsSlotSettingChanging)
                                {
                                    // The slot-setting combo follows the device unless the user is
                                    // changing it. Index 2 replaces the file-format combo with the
                                    // fixed format label.
                                    SlotSettingCbx.SelectedIndex = _mtpDevice.CardSlotSetting;
                                    if (SlotSettingCbx.SelectedIndex == 2)
                                    {
                                        FileFormatCbx.Visibility = Visibility.Hidden;
                                        LblRAWPlusFormat.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        FileFormatCbx.Visibility = Visibility.Visible;
                                        LblRAWPlusFormat.Visibility = Visibility.Hidden;
                                        // With no writing slot reported, the sequential icon is
                                        // redrawn only for setting index 0 with a pending request
                                        // from the card-change step. It shows the SD2 reserve
                                        // image when SD1 is active, otherwise SD1's, then clears
                                        // the request.
                                        if (_mtpDevice.CurrentWritingSlot < 0)
                                        {
                                            // スロット切替順次のアイコンを切り替える
                                            if (SlotSettingCbx.SelectedIndex == 0 && SlotSettingCbxImgChengeRequest == true)
                                            {
                                                if (_mtpDevice.SD1Activity == true)
                                                {
                                                    SlotSequentialCbiImg.Source = new BitmapImage(new Uri("Images/SLOT_RESERVE_SD2.png", UriKind.Relative)); //順次
                                                }
                                                else
                                                {
                                                    SlotSequentialCbiImg.Source = new BitmapImage(new Uri("Images/SLOT_RESERVE_SD1.png", UriKind.Relative));
                                                }
                                                SlotSettingCbxImgChengeRequest = false;
                                            }
                                        }
                                        else if (_mtpDevice.CurrentWritingSlot == 0) //SD1書き込み中
                                        {
                                            // When slot 0 is writing, the sequential icon shows
                                            // the SD2 reserve image. Any other non-negative slot
                                            // shows the SD1 image. In both cases a new bitmap is
                                            // loaded on every event.
                                            SlotSequentialCbiImg.Source = new BitmapImage(new Uri("Images/SLOT_RESERVE_SD2.png", UriKind.Relative)); //順次
                                        }
                                        else
                                        {
                                            SlotSequentialCbiImg.Source = new BitmapImage(new Uri("Images/SLOT_RESERVE_SD1.png", UriKind.Relative));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // スロットの動画記録メディアの更新
                                if (_lastMovieSlotSetting != _mtpDevice.MovieCardSlotSetting)
                                {
                                    // The movie slot layout switches only when the movie slot
                                    // setting changes. Value 0 shows the SD1 movie label, size,
                                    // frame-rate and remaining widgets. Any other value shows the
                                    // SD2 set.
                                    _lastMovieSlotSetting = _mtpDevice.MovieCardSlotSetting;
                                    MovieSlotSettingCbx.SelectedIndex = _mtpDevice.MovieCardSlotSetting;
                                    if (_mtpDevice.MovieCardSlotSetting == 0)
                                    {
                                        SD1MovieLbl.Visibility = Visibility.Visible;
                                        SD2MovieLbl.Visibility = Visibility.Hidden;
                                        SD1SizeImg.Visibility = Visibility.Visible;
                                        SD1StarImg.Visibility = Visibility.Visible;
                                        SD2SizeImg.Visibility = Visibility.Hidden;
                                        SD2StarImg.Visibility = Visibility.Hidden;
                                        SD1RemainLbl.Visibility = Visibility.Visible;
                                        SD2RemainLbl.Visibility = Visibility.Hidden;
                                    }
                                    else
                                    {
                                        SD1MovieLbl.Visibility = Visibility.Hidden;
                                        SD2MovieLbl.Visibility = Visibility.Visible;
                                        SD1SizeImg.Visibility = Visibility.Hidden;
                                        SD1StarImg.Visibility = Visibility.Hidden;
                                        SD2SizeImg.Visibility = Visibility.Visible;
                                        SD2StarImg.Visibility = Visibility.Visible;
                                        SD1RemainLbl.Visibility = Visibility.Hidden;
                                        SD2RemainLbl.Visibility = Visibility.Visible;
                                    }
                                }
                                // SD2's movie size, frame rate and remaining time follow the same
                                // rule as SD1's: active slot, not recording, and movie settings
                                // supported. The remaining value is again read as seconds.
                                if (_mtpDevice.SD2Activity && _mtpDevice.IsMovieRecording == false && _mtpDevice.IsMovieSettingSupported)
                                {
                                    SD2SizeImg.Source = MoviePixSizeImages[_mtpDevice.MoviePixSize];
                                    SD2StarImg.Source = MovieFrameRateImages[_mtpDevice.MovieFrameRate];
                                    SD2RemainLbl.Content = new TimeSpan(0, 0, 0, (int)_mtpDevice.SD2Remain).ToString();
                                }

                            }
                        }

                    }

                    //ライブビューのAF状態を制御 2014.10.10
                    if (_mtpDevice.PcLiveViewMode)
                    {
                        // During PC live view the AF frame is white for AF mode 0 or while the
                        // live-view AF state flag is set. Otherwise an AF result of 1 draws it
                        // lime, 2 draws it red, and any other value white. A new brush is created
                        // on every event.
                        if (_mtpDevice.AFMode == 0 || _mtpDevice.UsbLvAfState == true) //AFON制御中の場合も白フレームを維持 2015.11.26
                        {
                            AFAreaRectangle.BorderBrush = new SolidColorBrush(Colors.White);
                        }
                        else
                        {
                            switch (_mtpDevice.UsbLvAfResult)
                            {
                                case 1:
                                    AFAreaRectangle.BorderBrush = new SolidColorBrush(Colors.Lime);
                                    break;
                                case 2:
                                    AFAreaRectangle.BorderBrush = new SolidColorBrush(Colors.Red);
                                    break;
                                default:
                                    AFAreaRectangle.BorderBrush = new SolidColorBrush(Colors.White);
                                    break;
                            }
                        }

                        if (_mtpDevice.IsCompositionAdjSupported)
                        {
                            //構図調整

                            if (_mtpDevice.CamCompositionAdjLimX == cmpAdjX) //画面端では押せないように
                            {
                                // When the X adjustment reaches the device limit, only the button
                                // for the current direction `cmpAdjDirX` is disabled. The opposite
                                // button keeps its state. Away from the limit both are enabled.
                                if (cmpAdjDirX == CmpAdjDir.left) //左方向変更可能の場合
                                {
                                    CompositionAdjLeftBtn.IsEnabled = false;
                                }
                                else
                                {
                                    CompositionAdjRightBtn.IsEnabled = false;
                                }
                            }
                            else
                            {
                                CompositionAdjLeftBtn.IsEnabled = true;
                                CompositionAdjRightBtn.IsEnabled = true;
                            }

                            if (_mtpDevice.CamCompositionAdjLimY == cmpAdjY) //画面端では押せないように
                            {
                                // The Y axis follows the same rule. The direction `up` disables
                                // the up button at the limit, and any other direction disables the
                                // down button.
                                if (cmpAdjDirY == CmpAdjDir.up) //下方向変更可能の場合
                                {
                                    CompositionAdjUpBtn.IsEnabled = false;
                                }
                                else
                                {
                                    CompositionAdjDownBtn.IsEnabled = false;
                                }
                            }
                            else
                            {
                                CompositionAdjUpBtn.IsEnabled = true;
                                CompositionAdjDownBtn.IsEnabled = true;
                            }

                            //回転対応
                            //回転角度が無い場合は全て操作不可能
                            if (_mtpDevice.CamCompositionAdjLimR == 0)
                            {
                                // A rotation limit of 0 disables both rotation buttons.
                                CompositionAdjRPlusBtn.IsEnabled = false;
                                CompositionAdjRMinusBtn.IsEnabled = false;
                            }
                            else if (_mtpDevice.CamCompositionAdjLimR > cmpAdjR)
                            {
                                // Below the limit both rotation buttons are enabled. At or past
                                // it, `counterclockwise` disables plus and any other direction
                                // disables minus. Example: with limit 3, a value of 1 enables
                                // both, and 3 with `counterclockwise` turns plus off.
                                CompositionAdjRPlusBtn.IsEnabled = true;
                                CompositionAdjRMinusBtn.IsEnabled = true;
                            }
                            else if (cmpAdjDirR == CmpAdjDir.counterclockwise)  //回転プラス可能の場合
                            {
                                CompositionAdjRPlusBtn.IsEnabled = false;
                            }
                            else
                            {
                                CompositionAdjRMinusBtn.IsEnabled = false;
                            }

                        }
                    }
                }
                catch(Exception)
                {
                }
            }
        }
    }
}
