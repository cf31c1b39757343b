/*
 * Handles the main window's control events and passes each user choice to the camera through
 * _mtpDevice; most handlers return early while IsConnected is false. Combo boxes work in pairs.
 * DropDownOpened raises an _Is…Modifing or _Is…Changing flag. DropDownClosed writes the selection
 * only when it differs from the camera's value, clears the flag and moves focus to ShutterBtn.
 * RotateLvPanel and RotatePostView combine a 0/90° panel rotation with a 0/180° image rotation to
 * get four orientations. WndProc receives the USB notifications set up by
 * RegisterUsbDeviceNotification. It connects after a device arrives and disconnects when the
 * camera stops answering after a removal.
 */
using Microsoft.Win32;
using RemoteAssistant.Properties;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

namespace RemoteAssistant
{
	public partial class MainWindow : Window
	{
		private void testbutton_Click(object sender, RoutedEventArgs e)
		{
			// The rotate field steps through 0, 1, 2, 3 and back to 0. Case 3 stores -1, and the
			// next click increments it to 0. A value outside 0–3 matches no case, but the margin
			// is still reapplied.
			rotate++;
			switch (rotate)
			{
				case 0:
					this.LVPanelRotation.Angle = 0.0;
					this.LVImageRotation.Angle = 0.0;
					this.PostViewMargin.Left = 300.0;
					this.PostViewMargin.Top = 550.0;
					break;
				case 1:
					this.LVPanelRotation.Angle = 90.0;
					this.LVImageRotation.Angle = 0.0;
					this.PostViewMargin.Left = 790.0;
					this.PostViewMargin.Top = 60.0;
					break;
				case 2:
					this.LVPanelRotation.Angle = 0.0;
					this.LVImageRotation.Angle = 180.0;
					this.PostViewMargin.Left = 300.0;
					this.PostViewMargin.Top = 550.0;
					break;
				case 3:
					this.LVPanelRotation.Angle = 90.0;
					this.LVImageRotation.Angle = 180.0;
					this.PostViewMargin.Left = 790.0;
					this.PostViewMargin.Top = 60.0;
					this.rotate = -1;
					break;
			}
			// Thickness is a value type, so changing PostViewMargin.Left or Top only edits the
			// field's copy. The panel's layout changes only when the struct is assigned back to
			// Margin here.
			this.PostViewPanel.Margin = this.PostViewMargin;
		}

		/// <summary>
		/// ライブビューパネルを回転する
		/// </summary>
		/// <param name="sw"> 回転角 true Landscape, false Portrait </param>
		private void RotateLvPanel(bool sw)
		{
			// This local hides the rotate field used by testbutton_Click. It is chosen in order: a
			// Landscape request, a disconnected camera, the combo override in PC live view, the
			// camera's RollingState, and finally PostViewRotate outside PC live view.
			int rotate;
			if (sw == true)
			{
				rotate = (int)LvRotationKind.LANDSCAPE; // Landscape
			}
			else
			{
				if (IsConnected == false)
				{
					rotate = (int)LvRotationKind.LANDSCAPE; // Landscape
				}
				else
				{
					if (_mtpDevice.PcLiveViewMode == true)
					{
						// A combo selection above NONE fixes the orientation by hand. NONE or
						// lower defers to the camera's own rolling sensor value.
						if (LvRotationSettingCbx.SelectedIndex > (int)LvRotationKind.NONE)
						{
							rotate = LvRotationSettingCbx.SelectedIndex;
						}
						else
						{
							rotate = _mtpDevice.RollingState;
						}
					}
					else
					{
						rotate = _mtpDevice.PostViewRotate;
					}
				}
			}
			// Portrait cases move the post view to the right of the live view, and landscape cases
			// move it below. Example: PORTRAIT_180 with Width equal to WideWindowWidth gives a
			// panel angle of 90, an image angle of 180, Left 1014 and Top 32. An unmatched value
			// changes no angle but still reapplies the current margin.
			switch (rotate)
			{
				case (int)LvRotationKind.LANDSCAPE:
					LVPanelRotation.Angle = 0;
					LVImageRotation.Angle = 0;
					PostViewMargin.Left = 286;
					if (MainWindow01.Width == Defines.WideWindowWidth)
					{
						PostViewMargin.Top = 764;
					}
					else
					{
						PostViewMargin.Top = 524;
					}
					break;
				case (int)LvRotationKind.PORTRAIT:
					LVPanelRotation.Angle = 90;
					LVImageRotation.Angle = 0;
					if (MainWindow01.Width == Defines.WideWindowWidth)
					{
						PostViewMargin.Left = 1014;
					}
					else
					{
						PostViewMargin.Left = 774;
					}
					PostViewMargin.Top = 32;
					break;
				case (int)LvRotationKind.LANDSCAPE_180:
					LVPanelRotation.Angle = 0;
					LVImageRotation.Angle = 180;
					PostViewMargin.Left = 286;
					if (MainWindow01.Width == Defines.WideWindowWidth)
					{
						PostViewMargin.Top = 764;
					}
					else
					{
						PostViewMargin.Top = 524;
					}
					break;
				case (int)LvRotationKind.PORTRAIT_180:
					LVPanelRotation.Angle = 90;
					LVImageRotation.Angle = 180;
					if (MainWindow01.Width == Defines.WideWindowWidth)
					{
						PostViewMargin.Left = 1014;
					}
					else
					{
						PostViewMargin.Left = 774;
					}
					PostViewMargin.Top = 32;
					break;
			}
			PostViewPanel.Margin = PostViewMargin;
		}

		/// <summary>
		/// ポストビューを回転させる場合、こちらを参照
		/// </summary>
		/// <param name="rotate"></param>
		private void RotatePostView(byte rotate)
		{
			// A value outside the four rotation kinds leaves both angles as they were.
			switch (rotate)
			{
				case (byte)LvRotationKind.LANDSCAPE: /* Landscape */
					PostViewPanelRotation.Angle = 0;
					PostViewImageRotation.Angle = 0;
					break;
				case (byte)LvRotationKind.PORTRAIT: /* Portrait */
					PostViewPanelRotation.Angle = 90;
					PostViewImageRotation.Angle = 0;
					break;
				case (byte)LvRotationKind.LANDSCAPE_180: /* Landscape_180 */
					PostViewPanelRotation.Angle = 0;
					PostViewImageRotation.Angle = 180;
					break;
				case (byte)LvRotationKind.PORTRAIT_180: /* Portrait_180 */
					PostViewPanelRotation.Angle = 90;
					PostViewImageRotation.Angle = 180;
					break;
			}
		}

		/// <summary>
		/// MouseLeftButtonDown：ライブビューイメージで、マウスの左ボタンが押された時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void LiveViewImg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Clicks act only when connected, not inhibited and in PC live view. In any other
			// state the event is left unhandled.
			if (IsConnected == false)
			{
				return;
			}
			if (IsOperationInhibited == true)
			{
				return;
			}
			if (_mtpDevice.PcLiveViewMode != true)
			{
				return;
			}
			Point pos;
			Point pos2;
			// pos is measured on the image and becomes the camera AF coordinate. pos2 is measured
			// on the canvas and is used only to place the on-screen AF frame.
			pos = e.GetPosition(LiveViewImg);
			pos2 = e.GetPosition(LVCanvas);
			if (_mtpDevice.IsLVZoom == true)
			{
				// Camera AF cannot move the point inside the zoomed view here. The click therefore
				// leaves zoom and restores the AF frame and the optional grid, and nothing is sent
				// to the camera.
				if (_mtpDevice.IsAvailableCAFInLVZoom == false)
				{
					LVZoomSwitchBtn.IsChecked = false;
					_mtpDevice.IsLVZoom = false;
					AFAreaBdr.Visibility = Visibility.Visible;
					if (AppOptions.CurrentSetting.IsDispLVGrid)
					{
						LVGrid.Visibility = Visibility.Visible;
					}
					return;
				}
				// When the camera does not judge the AF area itself, the click only triggers
				// focusing at the existing point and the frame is not moved.
				if (_mtpDevice.IsCamJudgeAreaOfCAFArea == false)
				{
					_mtpDevice.CamAutoFocus();
					return;
				}
			}
			else
			{
				// The camera's active AF area is scaled into screen units by _lvSizeRatio. A click
				// outside it is swallowed (Handled) without moving the frame or focusing.
				if ((pos.X < ((_lvSizeRatio * _mtpDevice.CAFActiveAreaOriginX))) ||
					(pos.X > ((_lvSizeRatio * _mtpDevice.CAFActiveAreaLimitX))) ||
					(pos.Y < ((_lvSizeRatio * _mtpDevice.CAFActiveAreaOriginY))) ||
					(pos.Y > ((_lvSizeRatio * _mtpDevice.CAFActiveAreaLimitY))))
				{
					e.Handled = true;
					return;
				}

				// For MODEL_645Z the offset shifts only the coordinate sent to the camera. pos2 is
				// untouched, so the drawn frame stays under the cursor.
				if (_mtpDevice.Model.StartsWith(Defines.MODEL_645Z)) pos.Offset(-40, 0);
			}

			// The frame is centred on the click. Example: pos2.X 400, CAFSpotWidth 60 and
			// _lvSizeRatio 1.5 give Left = 400 - 90/2 = 355.
			Canvas.SetLeft(this.AFAreaBdr, (pos2.X - (_mtpDevice.CAFSpotWidth * _lvSizeRatio) / 2));
			Canvas.SetTop(this.AFAreaBdr, (pos2.Y - (_mtpDevice.CAFSpotHeight * _lvSizeRatio) / 2));
			AFAreaBdr.Visibility = Visibility.Visible;
			this.AFAreaRectangle.BorderBrush = new SolidColorBrush(Colors.White);
			// Converts screen pixels back into camera live view coordinates. Example: pos.X 300 at
			// ratio 1.5 becomes 200. A ratio of 1 needs no division.
			if (_lvSizeRatio != 1)
			{
				pos.X = (pos.X / _lvSizeRatio);
				pos.Y = (pos.Y / _lvSizeRatio);
			}
			_mtpDevice.LiveViewAFPosition = pos;
			// Touch AF releases the shutter with AF, except during movie recording, where the
			// click only focuses.
			if (_mtpDevice.TouchAFSwitch == true && _mtpDevice.IsMovieRecording==false)
			{
				SendReleaseCommand(true);
			}
			else
			{
				_mtpDevice.CamAutoFocus();
			}
			e.Handled = true;
		}

		private void TouchAFSwitchCbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}

			if (TouchAFSwitchCbx.SelectedIndex == -1)
			{
				return;
			}

			// false はOFF, 1以上は押しながらAF
			_mtpDevice.TouchAFSwitch = TouchAFSwitchCbx.SelectedIndex > 0;
		}

		private void IsReleaseWithAFChk_Checked(object sender, RoutedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}
			_mtpDevice.IsReleaseWithAF = true;
		}

		private void IsReleaseWithAFChk_Unchecked(object sender, RoutedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}
			_mtpDevice.IsReleaseWithAF = false;
		}

		/// <summary>
		/// ウインドウのマウスの左ボタンを押したときの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainWindow01_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// マウス操作中はボディステータスの表示を更新しない（MouseLeftButtonUp で解除）
			IsMouseOperating = true;
		}

		/// <summary>
		/// ウインドウのマウスの左ボタンを離したときの処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainWindow01_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			IsMouseOperating = false;
		}

		/// <summary>
		/// グリーンボタンが押された時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void GreenBtn_Click(object sender, RoutedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}
			_mtpDevice.GreenButton();
		}

		/// <summary>
		/// AFボタンが押された時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void AFBtn_Click(object sender, RoutedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}
			_mtpDevice.CamAutoFocus();
		}

		/// <summary>
		/// シャッタースピードコンボボックスがドロップダウンされた時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void ShutterSpeedCbx_DropDownOpened(object sender, EventArgs e)
		{
			// The flag stays true from drop-down open until ShutterSpeedCbx_DropDownClosed has
			// applied the value.
			_IsTvModifing = true;
		}

		/// <summary>
		/// シャッタースピードコンボボックスがドロップダウンで閉じた時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void ShutterSpeedCbx_DropDownClosed(object sender, EventArgs e)
		{
			ShutterSpeedCbx_ValueChanged();
			_IsTvModifing = false;
			ShutterBtn.Focus();
		}

		/// <summary>
		/// シャッタースピードコンボボックスの設定内容を変更した時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void ShutterSpeedCbx_KeyUp(object sender, KeyEventArgs e)
		{
			// Every key release runs the same ShutterSpeedCbx_ValueChanged used on drop-down
			// close, so keyboard selection changes are applied without opening the list.
			ShutterSpeedCbx_ValueChanged();
		}

		private void SensitivityCbx_ValueChanged()
		{
			if (IsConnected == false)
			{
				return;
			}
			// With no list item selected, the box's text is reset to the camera's current SvText
			// instead of sending anything.
			if (SensitivityCbx.SelectedIndex == -1)
			{
				SensitivityCbx.Text = _mtpDevice.SvText;
			}
			else
			{
				// The camera is written only when the index really changed, which avoids a
				// redundant device request when the same item is picked again.
				if (_mtpDevice.SvCurrentIndex != SensitivityCbx.SelectedIndex)
				{
					_mtpDevice.SvCurrentIndex = SensitivityCbx.SelectedIndex;
				}
			}
		}

		private void SensitivityCbx_DropDownClosed(object sender, EventArgs e)
		{
			SensitivityCbx_ValueChanged();
			_IsSvModifing = false;
			ShutterBtn.Focus();
		}

		private void SensitivityCbx_DropDownOpened(object sender, EventArgs e)
		{
			_IsSvModifing = true;
		}

		/// <summary>
		/// 露出補正コンボボックスがドロップダウンされた時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void ExpCmpCbx_DropDownOpened(object sender, EventArgs e)
		{
			_IsXvModifing = true;
		}

		private void ExpCmpCbx_DropDownClosed(object sender, EventArgs e)
		{
			ExpCmpCbx_ValueChanged();
			_IsXvModifing = false;
			ShutterBtn.Focus();
		}

		private void ExpCmpCbx_ValueChanged()
		{
			if (IsConnected == false)
			{
				return;
			}
			// With no selection there is nothing to send, so the camera's value is left alone.
			if (ExpCmpCbx.SelectedIndex == -1)
			{
				return;
			}

			if (_mtpDevice.XvCurrentIndex != ExpCmpCbx.SelectedIndex)
			{
				_mtpDevice.XvCurrentIndex = ExpCmpCbx.SelectedIndex;
			}
		}

		/// <summary>
		/// SD1 ライブビュー記録モード設定トグルボタンのクリックイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SD1WritingModeClicked(object sender, RoutedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}
			MessageTextBlock.Inlines.Clear();

			// A change still in progress blocks a second one. The checkbox is put back to the
			// camera's current state so the UI does not show an unapplied value.
			if (_isCardWriteModeChanging)
			{
				MessageTextBlock.Inlines.Add(Properties.Resources.TbxCannotChangeCameraSetting);
				SD1WritingModeChk.IsChecked = _mtpDevice.SD1WritingMode;
				return;
			}
			if (_mtpDevice.IsImageTransferring || _mtpDevice.IsShooting || _mtpDevice.IsImageProcessing)
			{
				MessageTextBlock.Inlines.Add(Properties.Resources.TbxCannotChangeCameraSetting);
				SD1WritingModeChk.IsChecked = _mtpDevice.SD1WritingMode;
				return;
			}
			// Turning SD1 on needs a card (SD1State not 0), except on IsLS models, which skip the
			// card check. Turning it off is always allowed.
			if ((SD1WritingModeChk.IsChecked == true) && (_mtpDevice.SD1State == 0) && (_mtpDevice.IsLS == false))
			{
				MessageTextBlock.Inlines.Add(Properties.Resources.TbxNoSD1Card);
				SD1WritingModeChk.IsChecked = false;
				return;
			}
			// ここから
			this._isCardWriteModeChanging = true;
			this._mtpDevice.SD1WritingMode = SD1WritingModeChk.IsChecked.Value;
			// When live view is on, PcLiveViewMode is set to true again after the writing mode
			// changes. If that throws, the live view button is switched off instead of propagating
			// the error.
			if (LiveViewBtn.IsChecked == true)
			{
				try
				{
					this._mtpDevice.PcLiveViewMode = true;
				}
				catch
				{
					this.LiveViewBtn.IsChecked = false;
				}
			}
			this._isCardWriteModeChanging = false;
			// Runs after the flag is cleared, whether or not the live view restart succeeded.
			this.CalcAvailableDriveSpace();


		}

		/// <summary>
		/// SD2 ライブビュー記録モード設定トグルボタンのクリックイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SD2WritingModeClicked(object sender, RoutedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}
			MessageTextBlock.Inlines.Clear();

			if (_isCardWriteModeChanging)
			{
				MessageTextBlock.Inlines.Add(Properties.Resources.TbxCannotChangeCameraSetting);
				SD2WritingModeChk.IsChecked = _mtpDevice.SD2WritingMode;
				return;
			}
			if (_mtpDevice.IsImageTransferring || _mtpDevice.IsShooting || _mtpDevice.IsImageProcessing)
			{
				MessageTextBlock.Inlines.Add(Properties.Resources.TbxCannotChangeCameraSetting);
				SD2WritingModeChk.IsChecked = _mtpDevice.SD2WritingMode;
				return;
			}
			// Unlike SD1, there is no IsLS exemption: enabling SD2 always needs SD2State other
			// than 0.
			if ((SD2WritingModeChk.IsChecked == true) && (_mtpDevice.SD2State == 0))
			{
				MessageTextBlock.Inlines.Add(Properties.Resources.TbxNoSD2Card);
				SD2WritingModeChk.IsChecked = false;
				return;
			}
			// ここから
			this._isCardWriteModeChanging = true;
			this._mtpDevice.SD2WritingMode = SD2WritingModeChk.IsChecked.Value;
			if (LiveViewBtn.IsChecked == true)
			{
				try
				{
					this._mtpDevice.PcLiveViewMode = true;
				}
				catch
				{
					this.LiveViewBtn.IsChecked = false;
				}
			}
			this._isCardWriteModeChanging = false;
			this.CalcAvailableDriveSpace();

		}

		/// <summary>
		/// LVズームモード切替トグルボタンのクリックイベント
		/// DCU5のZキーに相当
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LVZoomSwitchBtn_Click(object sender, RoutedEventArgs e)
		{
			// Zoom needs a connected camera and live view. Otherwise the toggle is forced back
			// off.
			if (IsConnected == false || LiveViewBtn.IsChecked.Value == false)
			{
				LVZoomSwitchBtn.IsChecked = false;
				return;
			}
			MessageTextBlock.Inlines.Clear();

			if (_mtpDevice.IsImageTransferring || _mtpDevice.IsShooting || _mtpDevice.IsImageProcessing)
			{
				MessageTextBlock.Inlines.Add(Properties.Resources.TbxCannotChangeCameraSetting);
				// While the camera is busy transferring, shooting or processing, the toggle is
				// reset to the camera's IsLVZoom so the UI matches the device.
				LVZoomSwitchBtn.IsChecked = _mtpDevice.IsLVZoom;
				return;
			}
			// AFAreaBdr.Visibility : 表示(M) = Visible, 非表示(H) = hidden なのでVisibilityに注意
			if (AFAreaBdr.Visibility == Visibility.Hidden)
			{
				AFAreaBdr.Visibility = Visibility.Visible;
				AFAreaRectangle.BorderBrush = new SolidColorBrush(Colors.White);
				if (_mtpDevice.PcLiveViewMode && AppOptions.CurrentSetting.IsDispLVGrid)
				{
					LVGrid.Visibility = Visibility.Visible;
				}
			}
			else
			{
				AFAreaBdr.Visibility = Visibility.Hidden;
				LVGrid.Visibility = Visibility.Hidden;
			}
			// The camera follows the toggle's state after the overlays have been updated.
			_mtpDevice.IsLVZoom = LVZoomSwitchBtn.IsChecked.Value;
		}

		/// <summary>
		///  RAW画像保存トグルボタン
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RawAcquisitionSw_Click(object sender, RoutedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}
			else
			{
				// The flag is stored on the device first, then ImageSaveSettingCheck runs with the
				// updated combination. The JPEG and TIFF switches follow the same order.
				_mtpDevice.IsRawSaving = RawAcquisitionSw.IsChecked.Value;
				ImageSaveSettingCheck();
			}
		}

		/// <summary>
		/// JPEG画像保存設定
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void JpegAcquisitionSw_Click(object sender, RoutedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}
			else
			{
				_mtpDevice.IsJpgSaving = JpegAcquisitionSw.IsChecked.Value;
				ImageSaveSettingCheck();
			}
		}

		/// <summary>
		/// TIFF画像保存
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TiffAcquisitionSw_Click(object sender, RoutedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}
			else
			{
				_mtpDevice.IsTifSaving = TiffAcquisitionSw.IsChecked.Value;
				ImageSaveSettingCheck();
			}
		}

		private void MovieAcquisitionSw_Click(object sender, RoutedEventArgs e)
		{
			if(IsConnected == false)
			{
				return;
			}
			else
			{
				// Unlike the still-image switches, no ImageSaveSettingCheck follows the movie
				// flag.
				_mtpDevice.IsMovieSaving = MovieAcquisitionSw.IsChecked.Value;
			}
		}

		/// <summary>
		/// カメラシャットダウンボタンのクリックを処理する。
		/// </summary>
		private void CamShutDwnBtn_Click(object sender, RoutedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}

			// The connection is torn down only if the camera accepts the shutdown request.
			// Otherwise it stays connected and a message explains the refusal.
			if (_mtpDevice.RequestCamShutdown())
			{
				DisconnectDevice();
				MessageTextBlock.Inlines.Clear();
			}
			else
			{
				MessageTextBlock.Inlines.Clear();
				MessageTextBlock.Inlines.Add(Properties.Resources.TbxCannotCamShutdown);
			}
		}

		/// <summary>
		/// 終了ボタンのクリックを処理する。切断と設定の保存は MainWindow01_Closing で行う。
		/// </summary>
		private void ExitBtn_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}


		/// <summary>
		/// 撮影設定が出来ない場合に、コントロールをdisableにする。
		/// </summary>
		/// <param name="isEnabled"></param>
		private void ControlDisableSetting(bool isEnabled)
		{
			this.DriveModeCbx.IsEnabled= isEnabled;
			// White balance and custom image stay disabled in exposure mode 21, whatever isEnabled
			// is.
			this.WBModeCbx.IsEnabled = this.CIModeCbx.IsEnabled = (this._mtpDevice.ExposureMode != (int)ExpMode.SA_Auto && isEnabled);

			// The LS-only controls are touched only on IsLS models. Other models leave them as
			// they are.
			if (_mtpDevice.IsLS)
			{
				LSWBModeCbx.IsEnabled = isEnabled;
				if(_mtpDevice.IsMovieRecording)
				{
					// The zoom group stays disabled during movie recording even when isEnabled is
					// true.
					ZoomGrpBx.IsEnabled = false;
				}
				else
				{
					ZoomGrpBx.IsEnabled = isEnabled;
				}
				LSFocusSettingCbx.IsEnabled = isEnabled;
				// ANDing with its own state means this call can disable the fine-tune panel but
				// never re-enables it.
				LSFocusFineTunePanel.IsEnabled = LSFocusFineTunePanel.IsEnabled & isEnabled;
				LsLvZoomPanel.IsEnabled = isEnabled;
			}

			ShutterSpeedCbx.IsEnabled = isEnabled;
			ApertureCbx.IsEnabled = isEnabled;
			SensitivityCbx.IsEnabled = isEnabled;
			ExpCmpCbx.IsEnabled = isEnabled;
			ExpBracketModeCbx.IsEnabled = isEnabled;
			// The Unchangeable markers are hidden when controls are disabled. Enabling leaves
			// their visibility to whatever code set it before.
			if (isEnabled == false)
			{
				UnchangeableTv.Visibility = Visibility.Hidden;
				UnchangeableAv.Visibility = Visibility.Hidden;
				UnchangeableSv.Visibility = Visibility.Hidden;
				UnchangeableXv.Visibility = Visibility.Hidden;
			}

			this.GreenBtn.IsEnabled = isEnabled;
			// At the narrow window width the live view button is not touched here at all.
			if (MainWindow01.Width == Defines.NarrowWindowWidth)
			{
				; // 電子望遠鏡だったら何もしない
			}
			else
			{
				// For MODEL_FF in movie mode, or while grad ND is on standby, live view stays
				// disabled whatever isEnabled is.
				if ((_mtpDevice.Model.StartsWith(Defines.MODEL_FF)) && (_mtpDevice.IsMovieMode == true))
				{
					this.LiveViewBtn.IsEnabled = false;
				}
				else 			if (_mtpDevice.IsGradNDStandBy)
				{
					LiveViewBtn.IsEnabled = false;
				}
				else
				{
					this.LiveViewBtn.IsEnabled = isEnabled;
				}
			}
			// The AF button also needs an AFMode above 0, so a zero or lower AF mode keeps it
			// disabled.
			this.AFBtn.IsEnabled = isEnabled && _mtpDevice.AFMode > 0;

			// When LastGPSStatus equals GPSState shifted right by 7 in B mode, the shutter button
			// stays disabled regardless of isEnabled.
			if ((LastGPSStatus == (int)(ModeEnableInfo.GPSState >> 7)) && (_mtpDevice.ExposureMode == (int)ExpMode.B))
			{
				ShutterBtn.IsEnabled = false;
			}
			else
			{
				this.ShutterBtn.IsEnabled = isEnabled;
			}

			this.FileFormatCbx.IsEnabled = isEnabled;
			this.FileImageSizeCbx.IsEnabled = isEnabled;
			this.FileJpgCmpCbx.IsEnabled = isEnabled;
			this.SlotSettingCbx.IsEnabled = isEnabled;

			// Each later matching condition clears and overwrites the message. Only the last match
			// stays visible, so skew correction wins over self-timer, multi-exposure, interval and
			// movie mode.
			if (_mtpDevice.IsMovieMode && (isEnabled == false))
			{
				MessageTextBlock.Inlines.Clear();
				MessageTextBlock.Inlines.Add(Properties.Resources.TbxMovieMode);
			}

			if (_mtpDevice.IsIntervalMode)
			{
				MessageTextBlock.Inlines.Clear();
				MessageTextBlock.Inlines.Add(Properties.Resources.TbxIntervalMode);
			}

			if (_mtpDevice.DriveModeNew == (int)NewDriveMode.MultiExposureContinuous)
			{
				MessageTextBlock.Inlines.Clear();
				MessageTextBlock.Inlines.Add(Properties.Resources.TbxMultiExpContinuous);
			}

			if (_mtpDevice.DriveModeNew == (int)NewDriveMode.SelfTimerContinuous)
			{
				MessageTextBlock.Inlines.Clear();
				MessageTextBlock.Inlines.Add(Properties.Resources.TbxSelfTimerContinuous);
			}

			// Skew CorrectionがオンになっていたらOFFにする  Change Skew Correction Off
			if (_mtpDevice.ProgMode == (int)LSProgMode.SkewCorrection)
			{
				MessageTextBlock.Inlines.Clear();
				MessageTextBlock.Inlines.Add(Properties.Resources.TbxSkewCorrection);
			}
		}

		/// <summary>
		/// WndProc：ウインドウのメッセージ処理(編集禁止)
		/// </summary>
		/// <param name="hwnd"></param>
		/// <param name="msg"></param>
		/// <param name="wParam"></param>
		/// <param name="lParam"></param>
		/// <param name="handled"></param>
		/// <returns></returns>
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (msg == Defines.WM_DEVICECHANGE)
			{
				// handled stays false so the message also reaches normal window processing. The
				// method always returns zero.
				handled = false;
				switch (wParam.ToInt32())
				{
					case Defines.DBT_DEVICEARRIVAL: // = 0x8000
						// Arrival only marks a pending connect. The connection is attempted on the
						// following DBT_DEVNODES_CHANGED, and only while the flag is set.
						if (IsConnected == false)
						{
							_isConnectWaiting = true;
						}
						break;
					case Defines.DBT_DEVNODES_CHANGED: // = 0x0007
						if (_isConnectWaiting == true)
						{
							ConnectDevice(false);
							_isConnectWaiting = false;
						}
						break;
					case Defines.DBT_DEVICEREMOVECOMPLETE: // = 0x8004
						if (IsConnected == true)
						{
							// Any USB removal triggers this check. The camera is disconnected only
							// if it no longer answers MtpGetDeviceInfo, so removing another device
							// keeps the session.
							if (_mtpDevice.MtpGetDeviceInfo(out deviceInfo) != MtpResCode.Ok) // OK, else NG
							{
								DisconnectDevice();
								MessageTextBlock.Inlines.Clear();
								MessageTextBlock.Inlines.Add(Properties.Resources.TbxCamDisconnectedUnex);
							}
						}
						break;
					default:
						break;
				}
			}
			return IntPtr.Zero;
		}

		// ---- Win32 ----
		[StructLayout(LayoutKind.Sequential)]
		private struct DEV_BROADCAST_DEVICEINTERFACE
		{
			public int dbcc_size;
			public int dbcc_devicetype;
			public int dbcc_reserved;
			public Guid dbcc_classguid;
			public short dbcc_name;
		}

		private const int DBT_DEVTYP_DEVICEINTERFACE = 0x00000005;
		private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;
		// GUID_DEVINTERFACE_USB_DEVICE
		private static readonly Guid GuidDevInterfaceUsbDevice = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

		// RegisterDeviceNotification の戻り値（解除用）
		private IntPtr _usbDeviceNotificationHandle = IntPtr.Zero;

		[DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr NotificationFilter, int Flags);

		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool UnregisterDeviceNotification(IntPtr Handle);

		/// <summary>
		/// Win32 call filling the caller-available free bytes, total bytes and total free bytes of
		/// the volume holding the directory. The BOOL result is marshalled as a four-byte Bool.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable,
			out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes);

		/// <summary>
		/// USBデバイスの接続/切断(WM_DEVICECHANGE の DBT_DEVICEARRIVAL, DBT_DEVICEREMOVECOMPLETE)を
		/// このウインドウに通知させる
		/// </summary>
		/// <param name="hwnd"> ウインドウハンドル</param>
		private void RegisterUsbDeviceNotification(IntPtr hwnd)
		{
			DEV_BROADCAST_DEVICEINTERFACE dbi = new DEV_BROADCAST_DEVICEINTERFACE();
			// dbcc_size must hold the marshalled size for Windows to accept the filter.
			dbi.dbcc_size = Marshal.SizeOf(dbi);
			dbi.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
			dbi.dbcc_classguid = GuidDevInterfaceUsbDevice;
			// The filter is copied to unmanaged memory for the call and freed right after
			// registration. Only the returned handle is kept.
			IntPtr buffer = Marshal.AllocHGlobal(dbi.dbcc_size);
			Marshal.StructureToPtr(dbi, buffer, false);
			_usbDeviceNotificationHandle = RegisterDeviceNotification(hwnd, buffer, DEVICE_NOTIFY_WINDOW_HANDLE);
			Marshal.FreeHGlobal(buffer);
		}

		/// <summary>
		/// USBデバイスの通知を解除する
		/// </summary>
		private void UnregisterUsbDeviceNotification()
		{
			// The zero check and reset let this run more than once without releasing a handle
			// twice.
			if (_usbDeviceNotificationHandle != IntPtr.Zero)
			{
				UnregisterDeviceNotification(_usbDeviceNotificationHandle);
				_usbDeviceNotificationHandle = IntPtr.Zero;
			}
		}

		private void VersionBtn_Click(object sender, RoutedEventArgs e)
		{
			VersionInfoWindow win = new VersionInfoWindow();
			if (IsConnected == true)
			{
				// Without a connection the dialog gets an empty firmware string.
				win.FirmwareVersion = _mtpDevice.Model + " Ver." + _mtpDevice.FirmVersion;
			}
			else
			{
				win.FirmwareVersion = "";
			}
			win.Owner = GetWindow(this);
			win.ShowDialog();
		}

		private void OptionBtn_Click(object sender, RoutedEventArgs e)
		{
			bool? result;

			OptionWindow win = new OptionWindow();
			win.Owner = GetWindow(this);
			// These checks use _mtpDevice being non-null rather than IsConnected. For non-LS
			// models the camera's RawKind is copied into the settings before the dialog opens so
			// it shows the current value.
			if (_mtpDevice != null)
			{
				if (_mtpDevice.IsLS) win.OptionRawKindCbx.Visibility = Visibility.Hidden;
				else AppOptions.CurrentSetting.RawFileFormat = _mtpDevice.RawKind;
				win.DiaphragmCtrlFixSw.Visibility = _mtpDevice.IsApertureKeepSupported ? Visibility.Visible : Visibility.Hidden;
			}
			// While the LR plugin link is active, the DCU5 link is forced off and locked during
			// the dialog. Afterwards the saved value is restored, so any DCU5 link change made in
			// the dialog is discarded.
			if (_cmdopIsLinkLrPlugin)
			{
				// LR プラグインと DCU5 連動の兼ね合い
				_tempDcu5LinkSw = AppOptions.CurrentSetting.IsLinkDCU5;
				AppOptions.CurrentSetting.IsLinkDCU5 = false;
				win.DCU5LinkSw.IsEnabled = false;
				result = win.ShowDialog();
				win.DCU5LinkSw.IsEnabled = true;
				AppOptions.CurrentSetting.IsLinkDCU5 = _tempDcu5LinkSw;
			}
			else
			{
				result = win.ShowDialog();
			}
			ShutterBtn.Focus();

			if (_mtpDevice != null)
			{
				// Options are pushed to the device only when the dialog returns true. Cancelling
				// leaves the device untouched.
				if (result == true)
				{
					_mtpDevice.Dcu5LinkSw = AppOptions.CurrentSetting.IsLinkDCU5;
					_mtpDevice.IsShowLargePostView = AppOptions.CurrentSetting.IsShowPostViewWindow;
					_mtpDevice.IsReleaseWithAF = AppOptions.CurrentSetting.IsReleaseWithAf;
					_mtpDevice.RawKind = AppOptions.CurrentSetting.RawFileFormat;
					if (AppOptions.CurrentSetting.IsShowPostViewWindow == true)
					{
						// With an external viewer, it is told to show or hide via a command-line
						// argument, and only while connected. If the launch throws,
						// _existOuterViewer becomes false and later calls use the built-in
						// PVWindow.
						if (_existOuterViewer == true)
						{
							try
							{
								if (IsConnected == true)
								{
									System.Diagnostics.Process.Start(_outerViewerPath, "/show");
								}
							}
							catch
							{
								_existOuterViewer = false;
							}
						}
						else
						{
							// The old image is cleared before showing or hiding the window, so
							// stale content is not displayed.
							PVWindow.LargePostViewImage.Source = null;
							PVWindow.Show();
						}
					}
					else
					{
						if (_existOuterViewer == true)
						{
							try
							{
								if (IsConnected == true)
								{
									System.Diagnostics.Process.Start(_outerViewerPath, "/hide");

								}
							}
							catch
							{
								_existOuterViewer = false;
							}
						}
						else
						{
							PVWindow.LargePostViewImage.Source = null;
							PVWindow.Hide();
						}
					}
					// The grid is rebuilt before being shown, because the options may have changed
					// it. It stays hidden outside PC live view.
					if (_mtpDevice.PcLiveViewMode && AppOptions.CurrentSetting.IsDispLVGrid)
					{
						createLVGrid();
						LVGrid.Visibility = Visibility.Visible;
					}
					else
					{
						LVGrid.Visibility = Visibility.Hidden;
					}
					LastExposureMode = -1;
					// Both bools are combined with & before the conditional applies, so the button
					// shows only when enabled in options and supported by the camera. Otherwise it
					// is collapsed.
					ApertureKeepBtn.Visibility = AppOptions.CurrentSetting.ShowApertureFixBtn & _mtpDevice.IsApertureKeepSupported ?
						Visibility.Visible : Visibility.Collapsed;
				}
			}
		}

		/// <summary>
		/// フォーカスパネルのドライブ(+)ボタンのクリック時に動作する。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FocusDriveFarBtn_Click(object sender, RoutedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}
			// The near and far buttons move the focus by one step each way.
			_mtpDevice.FocusFineTune = +1;
		}

		/// <summary>
		/// フォーカスパネルのドライブ(-)ボタンのクリック時に動作する。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FocusDriveNearBtn_Click(object sender, RoutedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}
			_mtpDevice.FocusFineTune = -1;
		}

		/// <summary>
		/// フォーカスパネルのマウスホイール操作時に動作する。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FocusFineTunePanel_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}
			
			// A wheel notch moves the focus by two steps, twice a button press. A Delta of 0 falls
			// to the near side.
			if (e.Delta > 0)
			{
				_mtpDevice.FocusFineTune = +2;
			}
			else
			{
				_mtpDevice.FocusFineTune = -2;
			}
		}

		private void LvZoomMagnificationCbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (IsConnected == false)
			{
				return;
			}
			// The item text is parsed after dropping a trailing 'x'. Example: "4x" becomes "4",
			// then byte 4.
			_mtpDevice.LvZoomMag = byte.Parse(((ComboBoxItem)LvZoomMagnificationCbx.SelectedItem).Content.ToString().TrimEnd('x'));
		}

		private void WBModeCbx_DropDownOpened(object sender, EventArgs e)
		{
			this._IsWBModifing = true;
		}

		private void WBModeCbx_DropDownClosed(object sender, EventArgs e)
		{
			// The combo shows nominal order, so the index is mapped through WBModeLUT before
			// comparing with, and writing, the camera's internal value.
			if (this._mtpDevice.WBMode != WBModeLUT.NominalToInternal[WBModeCbx.SelectedIndex])
			{
				this._mtpDevice.WBMode = (int)WBModeLUT.NominalToInternal[WBModeCbx.SelectedIndex];
			}
			this._IsWBModifing = false;
			ShutterBtn.Focus();
		}

		/// <summary>
		/// ドライブモード コンボボックスがドロップダウンされた時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void DriveModeCbx_DropDownOpened(object sender, EventArgs e)
		{
			this._IsDriveModeModifing = true;
		}

		/// <summary>
		/// ドライブモード コンボボックスがドロップダウンで閉じた時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void DriveModeCbx_DropDownClosed(object sender, EventArgs e)
		{
			// Same nominal-to-internal mapping as white balance, via DriveModeLUT.
			if (this._mtpDevice.DriveModeNew != (int)DriveModeLUT.NominalToInternal[DriveModeCbx.SelectedIndex])
			{
				this._mtpDevice.DriveModeNew = (int)DriveModeLUT.NominalToInternal[DriveModeCbx.SelectedIndex];
			}
			this._IsDriveModeModifing = false;
			ShutterBtn.Focus();

		}

		private void CIModeCbx_DropDownOpened(object sender, EventArgs e)
		{
			this._IsCIModeModifing = true;
		}

		private void CIModeCbx_DropDownClosed(object sender, EventArgs e)
		{

			// Here the comparison runs the other way: the camera's internal mode is mapped to a
			// nominal index and compared with the selection, then the internal value is written.
			if (CIModeLUT.InternalToNominal[this._mtpDevice.CIMode] != CIModeCbx.SelectedIndex)
			{
				this._mtpDevice.CIMode = CIModeLUT.NominalToInternal[CIModeCbx.SelectedIndex];
			}

			this._IsCIModeModifing = false;
			ShutterBtn.Focus();
		}

		/// <summary>
		/// 記録画像ファイル形式 RAW / RAW+JPEG
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FileFormatCbx_DropDownOpened(object sender, EventArgs e)
		{
			this._IsFileFormatChanging = true;
		}

		/// <summary>
		/// 記録画像ファイル形式 RAW / RAW+JPEG
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FileFormatCbx_DropDownClosed(object sender, EventArgs e)
		{
			int fix = FileFormatCbx.SelectedIndex;
			// Combo index 3 is sent as format code 5. Every other index is sent unchanged, so
			// index 1 stays 1.
			if (fix == 3)
			{
				fix = 5;
			}
			if (fix != this._mtpDevice.CamWritingFileFormat)
			{
				this._mtpDevice.CamWritingFileFormat = fix;
			}
			this._IsFileFormatChanging = false;
			ShutterBtn.Focus();
		}

		/// <summary>
		/// 記録画像サイズ コンボボックスがドロップダウンされた時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void FileImageSizeCbx_DropDownOpened(object sender, EventArgs e)
		{
			this._IsFileImageSizeChanging = true;
		}

		/// <summary>
		/// 記録画像サイズ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FileImageSizeCbx_DropDownClosed(object sender, EventArgs e)
		{
			if (FileImageSizeCbx.SelectedIndex != this._mtpDevice.ImageSize)
			{
				this._mtpDevice.ImageSize = FileImageSizeCbx.SelectedIndex;
			}
			this._IsFileImageSizeChanging = false;
			ShutterBtn.Focus();
		}

		/// <summary>
		/// 記録画像サイズ コンボボックスに出す項目の設定
		/// </summary>
		/// <param name="mode"> ImgSizeCbxMode (SLR, LS_Norm, LS_Cals)</param>
		private void ImageSizeCbiSetting(int mode)
		{
			// SLR: L/M/S/XS, LS通常: 全サイズ, CALSモード: 小さいサイズ(2M/1M/VGA)のみ
			Visibility large = (mode == ImgSizeCbxMode.LS_Cals) ? Visibility.Collapsed : Visibility.Visible;
			// Collapsed items take no space in the drop-down list, so hidden sizes leave no gaps.
			Visibility small = (mode == ImgSizeCbxMode.SLR) ? Visibility.Collapsed : Visibility.Visible;
			CbiImageSizeL.Visibility = large;
			CbiImageSizeM.Visibility = large;
			CbiImageSizeS.Visibility = large;
			CbiImageSizeXS.Visibility = large;
			CbiImageSize2M.Visibility = small;
			CbiImageSize1M.Visibility = small;
			CbiImageSizeVGA.Visibility = small;
		}


		private void MoviePixSizeCbx_DropDownOpened(object sender, EventArgs e)
		{
			this._IsMoviePixSizeChanging = true;
		}

		private void MoviePixSizeCbx_DropDownClosed(object sender, EventArgs e)
		{
			// Combo index and camera value are used interchangeably, as they are for JPEG quality,
			// frame rate and both slot settings below.
			if (MoviePixSizeCbx.SelectedIndex != this._mtpDevice.MoviePixSize)
			{
				this._mtpDevice.MoviePixSize = MoviePixSizeCbx.SelectedIndex;
			}
			this._IsMoviePixSizeChanging = false;
			ShutterBtn.Focus();
		}

		/// <summary>
		/// JPEG画像圧縮率 コンボボックスがドロップダウンされた時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void FileJpgCmpCbx_DropDownOpened(object sender, EventArgs e)
		{
			this._IsJpegCmpChanging = true;
		}

		/// <summary>
		/// JPEG画像圧縮率
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FileJpgCmpCbx_DropDownClosed(object sender, EventArgs e)
		{
			if (FileJpgCmpCbx.SelectedIndex != this._mtpDevice.JpegQuality)
			{
				this._mtpDevice.JpegQuality = FileJpgCmpCbx.SelectedIndex;
			}
			this._IsJpegCmpChanging = false;
			ShutterBtn.Focus();
		}

		private void MovieFrameRateCbx_DropDownOpened(object sender, EventArgs e)
		{
			this._IsMovieFrameRateChanging = true;
		}

		private void MovieFrameRateCbx_DropDownClosed(object sender, EventArgs e)
		{
			if (MovieFrameRateCbx.SelectedIndex != this._mtpDevice.MovieFrameRate)
			{
				this._mtpDevice.MovieFrameRate = MovieFrameRateCbx.SelectedIndex;
			}
			this._IsMovieFrameRateChanging = false;
			ShutterBtn.Focus();
		}

		/// <summary>
		/// 記録画像書き込みスロット設定 コンボボックスがドロップダウンされた時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void SlotSettingCbx_DropDownOpened(object sender, EventArgs e)
		{
			this._IsSlotSettingChanging = true;
		}

		/// <summary>
		/// 記録画像書き込みスロット設定
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SlotSettingCbx_DropDownClosed(object sender, EventArgs e)
		{
			if (SlotSettingCbx.SelectedIndex != this._mtpDevice.CardSlotSetting)
			{
				this._mtpDevice.CardSlotSetting = SlotSettingCbx.SelectedIndex;
			}
			this._IsSlotSettingChanging = false;
			ShutterBtn.Focus();
		}

		/// <summary>
		/// 動画ファイル書込みスロット設定 コンボボックスがドロップダウンされた時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void MovieSlotSettingCbx_DropDownOpened(object sender, EventArgs e)
		{
			this._IsMovieSlotSettingChanging = true;
		}

		/// <summary>
		/// 動画ファイル書込みスロット設定 コンボボックスがドロップダウンで閉じた時の処理
		/// </summary>
		/// <param name="sender"> 送信元(sender)</param>
		/// <param name="e"> イベント(e)</param>
		private void MovieSlotSettingCbx_DropDownClosed(object sender, EventArgs e)
		{
			if (MovieSlotSettingCbx.SelectedIndex != this._mtpDevice.MovieCardSlotSetting)
			{
				this._mtpDevice.MovieCardSlotSetting = MovieSlotSettingCbx.SelectedIndex;
			}
			this._IsMovieSlotSettingChanging = false;
			ShutterBtn.Focus();
		}

		private void FocalLengthCbx_DropDownOpened(object sender, EventArgs e)
		{
			this._IsFocalLengthChanging = true;
		}

		private void FocalLengthCbx_DropDownClosed(object sender, EventArgs e)
		{
			// Unlike the other close handlers, this one returns while disconnected before the flag
			// reset. _IsFocalLengthChanging then stays true until a later close happens while
			// connected.
			if (IsConnected == false)
			{
				return;
			}

			if (FocalLengthCbx.SelectedIndex != this._mtpDevice.FLCurrentIdx)
			{
				this._mtpDevice.FLCurrentIdx = FocalLengthCbx.SelectedIndex;
			}
			this._IsFocalLengthChanging = false;
			ShutterBtn.Focus();
		}

	}
}
