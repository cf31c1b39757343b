/*
 * Shows a rotatable, zoomable view of one image inside a scroll viewer, with three sizing modes:
 * fit to the viewport, actual size, or a typed percentage. The Rotation property sets the angle of
 * a layout transform and a portrait flag, and the fitting, centering and click-mapping code read
 * that flag or the rotation code to swap width and height. The Fit and Actual toggle buttons, the
 * magnification combo box, a window-message hook for resizes and a mouse click/drag state machine
 * all change the same image size, scroll offsets and _mag. Mode changes are made by setting the
 * other button's IsChecked, so FitButton_Checked and ActualButton_Checked do the resizing. Closing
 * only hides the window unless isShutdownRequest is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Globalization;

namespace RemoteAssistant
{
    /// <summary>
    /// Interaction logic for PostViewWindow.xaml
    /// </summary>
    public partial class PostViewWindow : Window
    {
        public double ZoomMagnification;
        /// <summary>
        /// Also read by the click-centering and typed-zoom code; codes 1 and 2 keep the source
        /// orientation, while 3 and 4 swap its width and height.
        /// </summary>
        private byte _rotateParam = 1;     // 回転要求パラメータ（n倍回転に該当）
        private bool _portraitDir;         // true:画面縦向き　false:画面横向き
        /// <summary>
        /// Attached as the image's LayoutTransform in Loaded, so a rotation changes the laid-out
        /// size and with it the scroll viewer's extent, not just how the image is drawn.
        /// </summary>
        private RotateTransform LargePostViewImageRotation = new RotateTransform(0.0, 0.5, 0.5);

        public bool isShutdownRequest;     // シャットダウン要求フラグ
        /// <summary>
        /// _isFirstPressed, _isFirstClicked and _isDragging form the mouse state: a press followed
        /// by a move becomes a drag, and two press/release pairs with no move between them count as
        /// a double click.
        /// </summary>
        private bool _isFirstPressed;      // 押下操作の一方通行カウンタ
        private bool _isFirstClicked;      // 押放操作の一方通行カウンタ
        private bool _isDragging;          // ドラッグ操作フラグ
        private double _dragStartX;        // ドラッグ操作開始X座標
        private double _dragStartY;        // ドラッグ操作開始Y座標
        private bool _centeringOnClickPoint;  // 拡大クリック点を中央へもっていく要求フラグ
        private double _newOffsetX;        // 操作クリック点を中央へもってくるための水平スクロールオフセット
        private double _newOffsetY;        // …同上…垂直…
        /// <summary>
        /// Starts at 0, which RecalcFreeMagnification shows as "Fit" when there is no image; later
        /// it holds the last fit ratio, 1.0 for Actual, or a typed value as a fraction (1.5 for
        /// 150%).
        /// </summary>
        private double _mag;               // FitかActualの現在なっている倍率
        private bool _isCbxTextReplacing;  // ComboBoxのTextBoxに値を入れ直しているときは動作させないフラグ

        public PostViewWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only; the code is stored and applied at once. Codes other than 1 to 4 are still
        /// stored but leave the angle and the portrait flag unchanged.
        /// </summary>
        public byte Rotation
        {
            set
            {
                this._rotateParam = value;
                this.RotateLargePostView(value);
            }
        }

        //-----------------------------------------------------------------
        // 画像回転振り分け
        //  引数  rotate        回転操作数
        //-----------------------------------------------------------------
        private void RotateLargePostView(byte rotate)
        {
            // The codes are not in angle order: 3 is 90 degrees and 2 is 180. Quarter turns set
            // _portraitDir, so fitting and centering use the source height as the shown width.
            switch (rotate)
            {
                case 1:
                    this.LargePostViewImageRotation.Angle = 0;
                    this._portraitDir = false;
                    break;
                case 3:
                    this.LargePostViewImageRotation.Angle = 90;
                    this._portraitDir = true;
                    break;
                case 2:
                    this.LargePostViewImageRotation.Angle = 180;
                    this._portraitDir = false;
                    break;
                case 4:
                    this.LargePostViewImageRotation.Angle = 270;
                    this._portraitDir = true;
                    break;
            }
            // 倍率変更方法がFitなら、update
            if (this.FitButton.IsChecked == true)
            {
                // A quarter turn changes which source side has to fit the viewport width, so the
                // fit ratio is computed again.
                RecalcFittingMagnification();
            }            
        }

        //-----------------------------------------------------------------
        // ウインドウを閉じる操作時の処理を行う（シャットダウン要求時以外は非表示にする）
        //  引数　　sender      ｵﾌﾞｼﾞｪｸﾄ情報
        //         e           ｲﾍﾞﾝﾄ情報
        //-----------------------------------------------------------------
        private void PostViewWindow1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Hiding keeps the window and its state for reuse, and the owner is activated so focus
            // goes back to it; Owner must be set for this path.
            if (!this.isShutdownRequest)
            {
                this.Hide();
                this.Owner.Activate();
                e.Cancel = true;
            }
        }


        //-----------------------------------------------------------------
        // ウインドウロード直後の処理を行う
        //  引数　　sender      ｵﾌﾞｼﾞｪｸﾄ情報
        //         e           ｲﾍﾞﾝﾄ情報
        //-----------------------------------------------------------------
        private void PostViewWindow1_Loaded(object sender, RoutedEventArgs e)
        {
            this.LargePostViewImage.LayoutTransform = this.LargePostViewImageRotation;
            // Sets the starting mode; with no image yet, FitButton_Checked returns early and
            // leaves the button checked.
            this.FitButton.IsChecked = true;
            // ウィンドウの位置に関する変化（最小化・最大化・リサイズ・移動）でフィットモードなら再フィットするメソッドを登録
            // HwndSourceを生成し、そこにそういったWindowsメッセージに反応し実行してくれるメソッドをフックさせる
            HwndSource hwndSource = HwndSource.FromHwnd((new WindowInteropHelper(this)).Handle);
            // The window handle exists by Loaded; from here WndProc sees every WM_SIZE message for
            // this window.
            hwndSource.AddHook(WndProc);
            // 倍率コンボボックスのTextBoxに文字列が入った時に、ビューワに反映するようにする（ドロップダウン選択で反映される場合は、すでに反映されているので不要）
            this.ImageMagnificationCbx.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(ImageMagnificationCbx_TextChanged));
        }

        //-----------------------------------------------------------------
        // Fitボタンがチェックされたときの処理を行う
        //  引数　　sender      ｵﾌﾞｼﾞｪｸﾄ情報
        //         e           ｲﾍﾞﾝﾄ情報
        //-----------------------------------------------------------------
        private void FitButton_Checked(object sender, RoutedEventArgs e)
        {
            // With no image the button stays checked, but nothing is resized or re-enabled.
            if (this.LargePostViewImage.Source == null) return;  // 画像がない場合は、操作無効
            // スクロールバーを消す
            this.LPVScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            this.LPVScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            // 画像を、スクロールビューワのサイズにぴったり合わせる
            this.LargePostViewImage.Width = this.LPVScrollViewer.Width;
            this.LargePostViewImage.Height = this.LPVScrollViewer.Height;
            // ボタンや倍率テキストボックスの状態を変更
            this.ActualButton.IsChecked = false;
            this.ActualButton.IsEnabled = true;
            // Fit is disabled while it is active, so a click cannot uncheck it; Fit is left only
            // by checking Actual or by applying a typed zoom, and both of these re-enable it.
            this.FitButton.IsEnabled = false;
            this.LargePostViewImage.Cursor = null;
            // Clearing the selection removes any stale list entry, and RecalcFittingMagnification
            // then writes the percentage text.
            this.ImageMagnificationCbx.SelectedIndex = -1;
            // フィット比率に変更
            this.RecalcFittingMagnification();
        }
        //-----------------------------------------------------------------
        // Actualボタンがチェックされたときの処理を行う
        //  引数　　sender      ｵﾌﾞｼﾞｪｸﾄ情報
        //         e           ｲﾍﾞﾝﾄ情報
        //-----------------------------------------------------------------
        private void ActualButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.LargePostViewImage.Source == null)
            {
                // Unchecking undoes the toggle, so the button state matches the view, which has
                // not changed.
                this.ActualButton.IsChecked = false;
                return;  // 画像がない場合は、操作無効
            }
            // スクロールバーを出す
            this.LPVScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            this.LPVScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            //　等倍に
            this.LargePostViewImage.Width = this.LargePostViewImage.Source.Width;
            this.LargePostViewImage.Height = this.LargePostViewImage.Source.Height;
            // スクロールビューワを画面中央に移動
            if (this._centeringOnClickPoint)
            {
                // クリックした場所を中央に配置する（クリック切り替えの場合はこっち）
                this.LPVScrollViewer.ScrollToHorizontalOffset(_newOffsetX);
                this.LPVScrollViewer.ScrollToVerticalOffset(_newOffsetY);
                // MouseLeftButtonUp computed these offsets before it checked this button. Clearing
                // the flag makes later switches to Actual center the image instead.
                this._centeringOnClickPoint = false;
            }
            else
            {
                // 画像中央位置を合わせる（90°270°なら縦横が逆）
                double shownWidth  = this._portraitDir ? this.LargePostViewImage.Source.Height : this.LargePostViewImage.Source.Width;
                double shownHeight = this._portraitDir ? this.LargePostViewImage.Source.Width  : this.LargePostViewImage.Source.Height;
                // Example: a 2000x1000 source at 90 degrees is shown 1000 wide and 2000 tall; with
                // an 800x600 viewport this scrolls to 100 and 700.
                this.LPVScrollViewer.ScrollToHorizontalOffset((shownWidth  - this.LPVScrollViewer.ViewportWidth)  / 2.0);
                this.LPVScrollViewer.ScrollToVerticalOffset(  (shownHeight - this.LPVScrollViewer.ViewportHeight) / 2.0);
            }
            // ボタンや倍率テキストボックスの状態を変更
            this.FitButton.IsChecked = false;
            this.FitButton.IsEnabled = true;
            this.ActualButton.IsEnabled = false;
            this.LargePostViewImage.Cursor = Cursors.Hand;
            // 倍率リストの選択を"Actual Size"に変更
            this._isCbxTextReplacing = true;
            // The guard keeps the text change caused by selecting the Actual Size item from
            // reaching RecalcFreeMagnification, which would resize the image again.
            this.ImageMagnificationCbx.SelectedItem = ActualSizeCbi;
            this._isCbxTextReplacing = false;
            this._mag = 1.0;
        }

        //-----------------------------------------------------------------
        // プレビュー画面内左ボタン押し始めの処理を行う
        //  引数　　sender      ｵﾌﾞｼﾞｪｸﾄ情報
        //         e           ｲﾍﾞﾝﾄ情報
        //-----------------------------------------------------------------
        private void LargePostViewImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each press is recorded, even in Fit mode, so that the release can count as a click
            // for the double-click toggle.
            if (!this._isFirstPressed)
            {
                this._isFirstPressed = true;
            }
            // Only the drag start point is skipped in Fit, because the disabled scroll bars leave
            // nothing to scroll.
            if (this.FitButton.IsChecked == true)  return;  // フィットなら処理不要
            // ドラッグ操作の準備
            Point position = e.GetPosition(LPVScrollViewer);
            this._dragStartX = position.X;
            this._dragStartY = position.Y;
        }

        //-----------------------------------------------------------------
        // プレビュー画面内マウスオーバー時の処理を行う
        //  引数　　sender      ｵﾌﾞｼﾞｪｸﾄ情報
        //         e           ｲﾍﾞﾝﾄ情報
        //-----------------------------------------------------------------
        private void LargePostViewImage_MouseMove(object sender, MouseEventArgs e)
        {
            // Any movement cancels a pending first click, so both clicks of a double click must
            // happen without moving.
            if (this._isFirstClicked)
            {
                this._isFirstClicked = false;
            }
            // ドラッグ通常操作されているか判定
            if (this._isFirstPressed)
            {
                // A move after a press that has not been released turns the gesture into a drag;
                // clearing the press flag means the release will not count as a click.
                this._isFirstPressed = false;
                this._isDragging = true;
            }
            // ドラッグ操作開始以降
            if (this._isDragging)
            {
                // The viewer scrolls against the pointer's motion, so the image follows the
                // pointer: if the pointer moves 30 to the right, the horizontal offset drops by
                // 30. The start point is reset after each move, so each event applies only its own
                // change.
                Point position = e.GetPosition(LPVScrollViewer);
                // オフセットをドラッグ分だけ変化させる（ドラッグ画像を動かすためには、画像を見せるスクロールビューワをこの動きの逆方向にスクロールさせる）
                LPVScrollViewer.ScrollToHorizontalOffset(LPVScrollViewer.HorizontalOffset - position.X + this._dragStartX);
                LPVScrollViewer.ScrollToVerticalOffset(LPVScrollViewer.VerticalOffset - position.Y + this._dragStartY);
                // 次のドラッグ開始座標をセット
                this._dragStartX = position.X;
                this._dragStartY = position.Y;
            }                
        }

        //-----------------------------------------------------------------
        // プレビュー画面内左ボタン離し操作時の処理を行う
        //  引数　　sender      ｵﾌﾞｼﾞｪｸﾄ情報
        //         e           ｲﾍﾞﾝﾄ情報
        //-----------------------------------------------------------------
        private void LargePostViewImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The press flag is still set only if there was no move since the press, so this
            // release is a click.
            if (this._isFirstPressed)
            {
                // A second click while the first one is still pending is the double click that
                // toggles the mode.
                if (this._isFirstClicked)
                {
                    // From Actual, checking Fit lets FitButton_Checked fit the image; from Fit or
                    // a typed zoom, the clicked point is centered at actual size.
                    if (this.ActualButton.IsChecked == true)
                    {
                        // Actualでのクリック操作なら、Fit操作へ
                        this.FitButton.IsChecked = true;
                    }
                    else
                    {
                        // Fitでのクリック操作なら、Actual（等倍）＋クリック点中央寄せ動作
                        Point position = e.GetPosition(this.LargePostViewImage);  // 左上が原点で右下が最大の画像上のクリック座標
                        this._centeringOnClickPoint = true;
                        // The click is relative to the image. Each case maps it to its on-screen
                        // position for the rotation (at 90 degrees clockwise, extent width minus Y
                        // becomes the horizontal position and X the vertical one). It then scales
                        // that by source size over the current extent and subtracts half the
                        // viewport. Example at 0 degrees: extent width 800, source width 1600,
                        // click X 200 and viewport width 600 give 200*1600/800-300 = 100.
                        switch (this._rotateParam)
                        {
                            case 1 :  // 通常方向（下方） [クリック横座標] [スクロールビューワ領域横幅] [原画像横幅] [クリック的中央寄せ無理やり動作後Actualビューワ内のX座標]
                                this._newOffsetX = position.X * this.LargePostViewImage.Source.Width / this.LPVScrollViewer.ExtentWidth - LPVScrollViewer.ViewportWidth / 2.0;
                                this._newOffsetY = position.Y * this.LargePostViewImage.Source.Height / this.LPVScrollViewer.ExtentHeight - LPVScrollViewer.ViewportHeight / 2.0;
                                break;
                            case 3 :  // 時計回り90°（右方） [ビューワ右端－クリック縦座標] [スクロールビューワ領域横幅] [原画像縦幅] [クリック的中央寄せ無理やり動作後Actualビューワ内のX座標]
                                this._newOffsetX = (this.LPVScrollViewer.ExtentWidth - position.Y) * this.LargePostViewImage.Source.Height / this.LPVScrollViewer.ExtentWidth - LPVScrollViewer.ViewportWidth / 2.0;
                                this._newOffsetY = position.X * this.LargePostViewImage.Source.Width / this.LPVScrollViewer.ExtentHeight  - LPVScrollViewer.ViewportHeight / 2.0;
                                break;
                            case 2 :  // 180°回転（上方） [ビューワ右端－クリック横座標] [スクロールビューワ領域横幅] [原画像横幅] [クリック的中央寄せ無理やり動作後Actualビューワ内のX座標]
                                this._newOffsetX = (this.LPVScrollViewer.ExtentWidth - position.X) * this.LargePostViewImage.Source.Width / this.LPVScrollViewer.ExtentWidth - LPVScrollViewer.ViewportWidth / 2.0;
                                this._newOffsetY = (this.LPVScrollViewer.ExtentHeight - position.Y) * this.LargePostViewImage.Source.Height  / this.LPVScrollViewer.ExtentHeight - LPVScrollViewer.ViewportHeight / 2.0;
                                break;
                            case 4 :  // 反時計90°（左方） [クリック縦座標] [スクロールビューワ領域横幅] [原画像縦幅] [クリック的中央寄せ無理やり動作後Actualビューワ内のX座標]
                                this._newOffsetX = position.Y * this.LargePostViewImage.Source.Height / this.LPVScrollViewer.ExtentWidth - LPVScrollViewer.ViewportWidth / 2.0;
                                this._newOffsetY = (this.LPVScrollViewer.ExtentHeight - position.X) * this.LargePostViewImage.Source.Width / this.LPVScrollViewer.ExtentHeight - LPVScrollViewer.ViewportHeight / 2.0;
                                break;
                        }
                        // This must come after the flag and the offsets are set, because
                        // ActualButton_Checked reads and clears them.
                        this.ActualButton.IsChecked = true;
                    }
                    this._isFirstClicked = false;
                }
                else
                {
                    // First click: wait for a second click with no movement in between.
                    this._isFirstClicked = true;
                }                
                this._isFirstPressed = false;

                return;
            }
            else if (this._isDragging)
            {
                // A release that ends a drag is not counted as a click.
                this._isDragging = false;
                return;
            }
        }

        //-----------------------------------------------------------------
        // プレビュー画面内マウスポインタ離脱時の処理を行う
        //  引数　　sender      ｵﾌﾞｼﾞｪｸﾄ情報
        //         e           ｲﾍﾞﾝﾄ情報
        //-----------------------------------------------------------------
        private void LargePostViewImage_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the image drops any drag and any pending click, so a release outside the
            // image can finish neither.
            this._isDragging = false;
            this._isFirstClicked = false;
            this._isFirstPressed = false;
       }

        //-----------------------------------------------------------------
        // Fit設定の場合の画像の大きさ調整
        //-----------------------------------------------------------------
        private void RecalcFittingMagnification()
        {
            if (this.LargePostViewImage.Source == null) return;  // 画像がない場合は処理不要
            if (this.FitButton.IsChecked == false) return;       // Fitモードでない場合も処理不要
            double widthFittingRatio;
            double heightFittingRatio;
            double minMagnification;
            // A quarter turn swaps which source side lies along the viewport width.
            if (this._portraitDir)
            {
                widthFittingRatio = this.LPVScrollViewer.ViewportWidth / this.LargePostViewImage.Source.Height;
                heightFittingRatio = this.LPVScrollViewer.ViewportHeight / this.LargePostViewImage.Source.Width;
            }
            else
            {
                widthFittingRatio = this.LPVScrollViewer.ViewportWidth / this.LargePostViewImage.Source.Width;
                heightFittingRatio = this.LPVScrollViewer.ViewportHeight / this.LargePostViewImage.Source.Height;
            }
            // The smaller ratio makes the whole image fit. Example: an 800x600 viewport and a
            // 1600x900 source give 0.5 and 0.667 at 0 degrees, so 0.5, shown as "50%"; at 90
            // degrees they give 800/900 and 600/1600, so 0.375, shown as "37.5%".
            minMagnification = (widthFittingRatio < heightFittingRatio) ? widthFittingRatio : heightFittingRatio;
            // 数値表示
            this._isCbxTextReplacing = true;
            // Guarded so that writing the percentage does not reach RecalcFreeMagnification and
            // take the view out of Fit.
            this.ImageMagnificationCbx.Text = minMagnification.ToString("#.##%");
            this._isCbxTextReplacing = false;
            this._mag = minMagnification;
        }

        //-----------------------------------------------------------------
        //  Window関連のメッセージに反応し実行してくれるメソッド
        //  引数
        //      hwnd      ウィンドウのハンドル
        //      msg       Windowsメッセージの識別子
        //      wParam    メッセージの情報（サイズ変更の種類）
        //      lParam    メッセージの情報（クライアント領域の縦・横のサイズ）
        //      handled   メッセージが処理されて復帰したか
        //  戻り値    (現状は0固定）
        //------------------------------------------------------------------
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_SIZE = 5;  // 最大化・最小化・サイズ変更時のメッセージID
            if (msg == WM_SIZE)
            {
                int sizeType = wParam.ToInt32();
                // Only the size type equal to Defines.SIZE_RESTORED causes a refit; other size
                // types pass through. RecalcFittingMagnification also returns early unless Fit is
                // checked.
                if (sizeType == Defines.SIZE_RESTORED)  // 最大化・最小化でなければ
                {
                    RecalcFittingMagnification();
                }
            }
            // handled is left unchanged and zero is returned, so WPF still processes the message
            // as usual.
            return IntPtr.Zero;
        }

        //-----------------------------------------------------------------
        //  倍率が入力された時の処理
        //  引数
        //      sender
        //      e
        //------------------------------------------------------------------
        private void ImageMagnificationCbx_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Reached through the handler that Loaded adds for the text box inside the combo box.
            // The flag is set while code writes the text and after any key other than Enter.
            if (_isCbxTextReplacing)
            {
                return;
            }
            RecalcFreeMagnification();
        }

        //-----------------------------------------------------------------
        //  Enterキーが押された時に倍率を反映するようにする
        //  引数
        //      sender
        //      e
        //------------------------------------------------------------------
        private void ImageMagnificationCbx_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter applies the typed text and then clears the guard.
                RecalcFreeMagnification();
                _isCbxTextReplacing = false;
                return;
            }
            // The guard is set before the keystroke changes the text, so typing does not resize
            // the image on every character. It stays set until Enter or a code path that writes
            // the text clears it, so other text changes are ignored in the meantime.
            _isCbxTextReplacing = true;
        }

        //-----------------------------------------------------------------
        // 入力値による画像の大きさ調整
        //-----------------------------------------------------------------
        private void RecalcFreeMagnification()
        {
            // With no image, the typed text is replaced by the kept value, or by "Fit" while _mag
            // is still 0.
            if (this.LargePostViewImage.Source == null)
            {
                if (_mag == 0)
                {
                    ImageMagnificationCbx.Text = "Fit";
                }
                else
                {
                    ImageMagnificationCbx.Text = _mag.ToString("#.##%");
                }
                return;
            }  // 画像がない場合は、保持値により動作
            double dMag;
            // Trailing percent signs are removed, and only digits with a decimal point are
            // accepted, parsed with en-US so "." is the separator; a sign, spaces or thousands
            // separators make the parse fail.
            if (double.TryParse(ImageMagnificationCbx.Text.TrimEnd('%').ToString(), NumberStyles.AllowDecimalPoint, CultureInfo.CreateSpecificCulture("en-US"), out dMag))
            {
                // Example: "33.333" becomes 0.33333 and is written back as "33.33%".
                this._mag = dMag/ 100.0;
                // ラウンドする場合がある（2.05%など）ので表示も変える
                ImageMagnificationCbx.Text = this._mag.ToString("#.##%");
            }
            else
            {
                // 数値以外に無理やり変えられてたら、保持値に戻す
                ImageMagnificationCbx.Text = _mag.ToString("#.##%");
                return;
            }
            // スクロールバーを出す
            this.LPVScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            this.LPVScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            //　指定された倍率に
            this.LargePostViewImage.Width = LargePostViewImage.Source.Width * _mag;
            // The centering below uses these sizes. Codes 1 and 2 use them as they are; any higher
            // code swaps them. Example: a 1000x500 source at 200% is 2000x1000, and with an
            // 800x600 viewport this scrolls to 600 and 200 at 0 degrees, or to 100 and 700 at 90
            // degrees.
            this.LargePostViewImage.Height = LargePostViewImage.Source.Height * _mag;
            // スクロールビューワを画面中央に移動
            if (_rotateParam < 3)
            {
                // 画像中央位置を合わせる
                this.LPVScrollViewer.ScrollToHorizontalOffset((this.LargePostViewImage.Width - LPVScrollViewer.ViewportWidth) / 2.0);
                this.LPVScrollViewer.ScrollToVerticalOffset((this.LargePostViewImage.Height - LPVScrollViewer.ViewportHeight) / 2.0);
            }
            else
            {
                // 画像縦横が逆の状態（90°270°）なら横位置と縦位置を逆に指定する
                this.LPVScrollViewer.ScrollToHorizontalOffset((this.LargePostViewImage.Height - LPVScrollViewer.ViewportWidth) / 2.0);
                this.LPVScrollViewer.ScrollToVerticalOffset((this.LargePostViewImage.Width - LPVScrollViewer.ViewportHeight) / 2.0);
            }            
            // ボタンや倍率コンボボックスの状態を変更
            if (ImageMagnificationCbx.SelectedItem == ActualSizeCbi)
            {
                // list確定だけではドロップダウンの見た目が切り替わらないので以下により反映
                ActualButton.IsEnabled = false;
                // Picking the Actual Size entry checks the Actual button; if it was not already
                // checked, ActualButton_Checked then resets the size to 1.0 and centers the view.
                ActualButton.IsChecked = true;
            }
            else
            {
                // リストのActual以外の値なら、普通の操作と同じ（ボタン変化させず、Fitボタンがクリック時にactualボタンを操作・プレビュー解除はActual時に実行する。）
                ActualButton.IsChecked = false;
                ActualButton.IsEnabled = true;
            }
            // Fit is left unchecked and enabled in both cases, so a later Fit click or double
            // click can fit the image again.
            this.FitButton.IsChecked = false;
            this.FitButton.IsEnabled = true;
            this.LargePostViewImage.Cursor = Cursors.Hand;
        }

    }

}
