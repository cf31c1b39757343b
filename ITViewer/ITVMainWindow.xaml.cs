/*
 * Shows one image file, named by command-line arguments, in a WPF window with fit-to-window,
 * actual-size and typed zoom, 90-degree rotation steps and drag scrolling. Arguments come from the
 * constructor at first launch or from App.ArgsReceived later. DecodeCommandLineOption either
 * applies a show/hide/exit option or stores the path, title name and rotation code and calls
 * ImageFileDisp. ImageFileDisp loads the image and applies the rotation, which recalculates zoom
 * for the current mode. Zoom state is shared through portraitDir, mag and the Fit/Actual check
 * states, each mode clearing the other. isCbxTextReplacing stops code-written combo box text from
 * re-running the free zoom.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ITViewer
{
    /// <summary>
    /// ITVMainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ITVMainWindow : Window
    {
        /// <summary>
        /// Set only at the end of ITVMainWin_Loaded; until then show/hide options set Visibility
        /// directly and exit defers Close to the Loaded event.
        /// </summary>
        private bool windowLoaded = false;     // MainWindow Loaded済みフラグ
        public double ZoomMagnification = 0.0; // 表示倍率(%)
        private string                  strImagePath = "";
        private string                  imgFileName = "";
        /// <summary>
        /// Rotation code used by RotateLargePostView: 1 is 0°, 2 is 180°, 3 is 90°, 4 is 270°. Only
        /// DecodeCommandLineOption assigns it.
        /// </summary>
        private byte rotateParam = 1;
        /// <summary>
        /// True for 90° and 270°, where the laid-out image is Source.Height wide and Source.Width
        /// tall, so the fit and centering math swap the two sizes.
        /// </summary>
        private bool portraitDir = false;
        /// <summary>
        /// Click state: set on left button down and cleared by the first move (which starts a drag)
        /// or by the release.
        /// </summary>
        private bool isFirstPressed = false;
        /// <summary>
        /// Armed by a press and release with no move between; a second such click while armed
        /// toggles Fit and Actual. Any mouse move disarms it.
        /// </summary>
        private bool isFirstClicked = false;
        private bool isDragging = false;
        /// <summary>
        /// Last pointer position relative to LPVScrollViewer, updated on each move so scrolling
        /// follows only the latest delta.
        /// </summary>
        private double dragStartX = 0.0;
        private double dragStartY = 0.0;
        /// <summary>
        /// Set by a double click in fit mode together with newOffsetX/newOffsetY, and consumed once
        /// by ActualButton_Checked.
        /// </summary>
        private bool centeringOnClickPoint = false;
        private double newOffsetX = 0.0;
        private double newOffsetY = 0.0;
        
        /// <summary>
        /// Current zoom as a factor (1.0 is 100%); 0.0 means no zoom has been computed yet, and
        /// RecalcFreeMagnification then shows "Fit".
        /// </summary>
        private double mag = 0.0;
        /// <summary>
        /// While true, ImageMagnificationCbx_TextChanged ignores text changes, so code can write
        /// the combo box text without triggering a free-zoom recalculation.
        /// </summary>
        private bool isCbxTextReplacing = false;

        /// <summary>
        /// Used as the image's LayoutTransform in ITVMainWin_Loaded, so the rotation also changes
        /// the laid-out size and the scroll extent.
        /// </summary>
        private RotateTransform LargePostViewImageRotation = new RotateTransform(0, 0.5, 0.5);

        /// <summary>
        /// True by default, but any non-empty argument list clears it and only the exit option sets
        /// it again; while false, closing the window only hides it.
        /// </summary>
        public bool isShutdownRequest = true;

        public ITVMainWindow()
        {
            InitializeComponent();

            //2重起動したとき
            App.ArgsReceived += delegate(string[] args)
            {
                // Arguments from a later launch bring this window forward and are handled the same
                // way as the startup arguments.
                Activate();
                DecodeCommandLineOption(args);
            };
            // Startup arguments are handled in the constructor, before Loaded, which is why the
            // option handling checks windowLoaded.
            if (0 < App.CmdLineArgs.Length)
            {
                DecodeCommandLineOption(App.CmdLineArgs);
            }
        }

        /// <summary>
        /// args[0] is either an option starting with "/" or "-", or an image path; args[1]
        /// optionally replaces the title name and args[2] the rotation code. For example,
        /// {"C:\a.png"} shows "a.png - IMAGE Transmitter Viewer" with no rotation.
        /// </summary>
        private void DecodeCommandLineOption(string[] args)
        {
            if (args.Length == 0)
                return;
            isShutdownRequest = false;
            if (1 <= args.Length)
            {
                //オプション指定
                if (args[0].StartsWith("/") || args[0].StartsWith("-"))
                {
                    // Uses the four characters after the prefix, lowercased, so "/SHOWALL" also
                    // counts as "show"; an argument shorter than five characters gives "", which
                    // matches nothing.
                    string option = (5 <= args[0].Length) ? args[0].Substring(1, 4).ToLower() : "";
                    if (option == "show")
                    {//強制表示
                        if (true == windowLoaded)
                        {
                            Show();
                        }
                        else
                        {
                            Visibility = Visibility.Visible;
                        }
                    }
                    if (option == "hide")
                    {//強制非表示
                        if (true == windowLoaded)
                        {
                            Hide();
                        }
                        else
                        {
                            Visibility = Visibility.Hidden;
                        }
                    }
                    if (option == "exit")
                    {//プロセス終了
                        isShutdownRequest = true;
                        if (true == windowLoaded)
                        {
                            Close();
                        }
                        else
                        {
                            //コンストラクタからはLoaded後に閉じる
                            Loaded += delegate { Close(); };
                        }
                    }
                    // Any option argument returns here, so an option never loads an image, even
                    // when more arguments follow.
                    return;
                }
                else
                {
                    strImagePath = args[0];
                }
            }
            if (2 <= args.Length)
            {
                imgFileName = args[1];
            }
            else
            {
                // With no display name given, the title uses the file-name part of the path.
                imgFileName = Path.GetFileName(strImagePath);
            }
            if (args.Length >=3)
            {
                // byte.Parse throws on text that is not numeric or is above 255, and this method
                // does not catch it. A parsed value outside 1 to 4 leaves the rotation angle
                // unchanged.
                rotateParam = byte.Parse(args[2]);
            }
            else
            {
                // Reset so that a rotation from an earlier call does not carry over to a new
                // image.
                rotateParam = 1;
            }
            ImageFileDisp();
            return;
        }
        
        /// <summary>
        /// OC_Transmitterから受けた画像ファイル名をウインドウのタイトルバーに表示する
        /// 画像ファイルをロードしてLargeサムネイル部に表示する
        /// </summary>
        private void ImageFileDisp()
        {
            try
            {
                // The window is shown and the old image is cleared before loading, so on failure
                // the window stays up with an empty image and the new title.
                Show();
                LargePostViewImage.Source = null;
                Title = imgFileName + " - IMAGE Transmitter Viewer";
                //ロック解除まで待つ
                GC.Collect(2, GCCollectionMode.Forced);
                // The second collection reclaims objects that became unreachable only after their
                // finalizers ran in between.
                GC.WaitForPendingFinalizers();
                GC.Collect(2, GCCollectionMode.Forced);
                //馬上锁上　所以让他等下。
                Thread.Sleep(5);

                BitmapDecoder bmpDecoder;
                // OnLoad decodes all pixels while the stream is open, so the frames stay usable
                // after the using block closes the file. IgnoreImageCache makes a reload of the
                // same path read the file again.
                using (FileStream stream = File.OpenRead(strImagePath))
                {
                    bmpDecoder = BitmapDecoder.Create(stream, BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.OnLoad);
                }
                // Freezing makes the frame unmodifiable. Only the first frame is displayed; a
                // second frame is frozen but not shown.
                bmpDecoder.Frames[0].Freeze();

                if (1 < bmpDecoder.Frames.Count)
                {
                    bmpDecoder.Frames[1].Freeze();
                }
                LargePostViewImage.Source = bmpDecoder.Frames[0];

                // The Rotation setter applies the rotation and recalculates the zoom for whichever
                // mode is active.
                Rotation = rotateParam;

                return;
            }
            catch (Exception)
            {
                // Any load failure is swallowed: Source stays null and no message is shown.
                return;
            }
            finally
            {
                // Runs on both the success and failure paths.
                GC.Collect(2, GCCollectionMode.Forced);
                GC.WaitForPendingFinalizers();
                GC.Collect(2, GCCollectionMode.Forced);
            }
        }

        /// <summary>
        /// Rotationを取得&設定
        /// </summary>
        public byte Rotation
        {
            get
            {
                return rotateParam;
            }
            set
            {
                // The setter rotates and re-zooms but does not assign rotateParam, so the getter
                // keeps returning the code last set by DecodeCommandLineOption.
                RotateLargePostView(value);
            }
        }

        /// <summary>
        /// LargePostViewを回転する
        /// </summary>
        private void RotateLargePostView(byte rotate)
        {
            // A code other than 1 to 4 changes neither the angle nor portraitDir, but the zoom
            // below is still recalculated.
            switch (rotate)
            {
                case 1://default
                    LargePostViewImageRotation.Angle = 0.0;
                    portraitDir = false;
                    break;
                case 3://right
                    LargePostViewImageRotation.Angle = 90.0;
                    portraitDir = true;
                    break;
                case 2://inverted
                    LargePostViewImageRotation.Angle = 180.0;
                    portraitDir = false;
                    break;
                case 4://left
                    LargePostViewImageRotation.Angle = 270.0;
                    portraitDir = true;
                    break;
            }
            // IsChecked is a nullable bool, so an unset state falls to the free-zoom branch.
            if (true == FitButton.IsChecked)
            {
                RecalcFittingMagnification();
            }
            else
            {
                RecalcFreeMagnification();
            }
        }

        private void ITVMainWin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unless shutdown was requested, closing is cancelled and the window is hidden so that
            // later launches can reuse it.
            if(true != isShutdownRequest) {
                Hide();
                e.Cancel = true;
            }
        }

        private void ITVMainWin_Loaded(object sender, RoutedEventArgs e)
        {
            //回転軸位置変更
            LargePostViewImage.LayoutTransform = LargePostViewImageRotation;

            //初期状態はサムネイルを画面枠にAutoFitする
            FitButton.IsChecked = true;

            //Windowメッセージ
            //WindowInteropHelperはhwnd取得用
            HwndSourceHook LargePostHook = new HwndSourceHook(WndProc);
            // The window handle exists only once the window has been created, so the message hook
            // is attached here rather than in the constructor.
            HwndSource LargePostHwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            LargePostHwndSource.AddHook(LargePostHook);

            // ComboBox has no TextChanged event of its own, so this listens for the routed
            // TextChanged event bubbling up from its editable text box.
            ImageMagnificationCbx.AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler(this.ImageMagnificationCbx_TextChanged));

            // From here on, show/hide/exit options act on the window directly instead of through
            // Visibility or a deferred Close.
            windowLoaded = true;

            return;
        }


        /// <summary>
        /// Fitにチェックが入ったら、ScrollViewer、Image、ボタンの設定を変更する
        /// </summary>
        private void FitButton_Checked(object sender, RoutedEventArgs e)
        {
            // With no image, nothing changes, including the button states. This is the usual case
            // when ITVMainWin_Loaded checks Fit before any image is loaded.
            if (null == LargePostViewImage.Source)
            {
                return;
            }

            LPVScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            LPVScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            LargePostViewImage.Width = LPVScrollViewer.Width;
            LargePostViewImage.Height = LPVScrollViewer.Height;
            ActualButton.IsChecked = false;
            ActualButton.IsEnabled = true;
            FitButton.IsEnabled = false;
            // A null cursor falls back to the inherited cursor, since fit mode has no dragging.
            LargePostViewImage.Cursor = null;

            //textboxを-1にして、空欄にする
            ImageMagnificationCbx.SelectedIndex = -1;

            // Runs after the combo box selection is cleared, so the computed percentage is the
            // text left showing.
            RecalcFittingMagnification();

            return;
        }

        /// <summary>
        /// Actualにチェックが入ったら、ScrollViewer、Image、ボタンの設定を変更する
        /// </summary>
        private void ActualButton_Checked(object sender, RoutedEventArgs e)
        {
            if (null == LargePostViewImage.Source)
            {
                // With no image, Actual mode cannot be entered, so the button unchecks itself.
                ActualButton.IsChecked = false;
                return;
            }

            LPVScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            LPVScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            LargePostViewImage.Width = LargePostViewImage.Source.Width;
            LargePostViewImage.Height = LargePostViewImage.Source.Height;
            if (true == centeringOnClickPoint)
            {
                // Centres on the point chosen by the double click, then drops the request so later
                // Actual checks centre the image normally.
                LPVScrollViewer.ScrollToHorizontalOffset(newOffsetX);
                LPVScrollViewer.ScrollToVerticalOffset(newOffsetY);
                centeringOnClickPoint = false;
            }
            else if (portraitDir == true)
            {
                // Rotated sizes are swapped. For example, a 4000x3000 source at 90° in an 800x600
                // viewport gets horizontal offset (3000-800)/2=1100 and vertical offset
                // (4000-600)/2=1700.
                LPVScrollViewer.ScrollToHorizontalOffset(((LargePostViewImage.Source.Height - LPVScrollViewer.ViewportWidth) / 2));
                LPVScrollViewer.ScrollToVerticalOffset(((LargePostViewImage.Source.Width - LPVScrollViewer.ViewportHeight) / 2));
            }
            else
            {
                LPVScrollViewer.ScrollToHorizontalOffset(((LargePostViewImage.Source.Width - LPVScrollViewer.ViewportWidth) / 2));
                LPVScrollViewer.ScrollToVerticalOffset(((LargePostViewImage.Source.Height - LPVScrollViewer.ViewportHeight) / 2));
            }
            FitButton.IsChecked = false;
            FitButton.IsEnabled = true;
            ActualButton.IsEnabled = false;
            LargePostViewImage.Cursor = Cursors.Hand;

            // Selecting the 100% item changes the combo box text. The flag stops that change from
            // re-running the free zoom.
            isCbxTextReplacing = true;
            ImageMagnificationCbx.SelectedItem = ActualSizeCbi;
            isCbxTextReplacing = false;
            mag = 1.0;
            return;
        }


        //マウスダウン
        private void LargePostViewImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (false == isFirstPressed)
            {
                isFirstPressed = true;
            }

            //Fitの場合はドラッグ不要
            if (true == FitButton.IsChecked)
            {
                // In fit mode no drag start is recorded, but isFirstPressed is still set, so
                // double clicks still work.
                return;
            }

            Point mousePosition = e.GetPosition(LPVScrollViewer);
            dragStartX = mousePosition.X;
            dragStartY = mousePosition.Y;
            return;
        }

        //マウスドラッグ
        private void LargePostViewImage_MouseMove(object sender, MouseEventArgs e)
        {
            // Any movement, pressed or not, disarms the pending first click, so a double click
            // must not move between its two clicks.
            if (true == isFirstClicked)
            {
                isFirstClicked = false;
            }

            // The first move after a press turns the press into a drag.
            if (true == isFirstPressed)
            {
                isFirstPressed = false;
                isDragging = true;
            }

            if (true == isDragging)
            {
                //マウスの位置が変わった分ScrollViewerをスクロールする
                Point mousePosition = e.GetPosition(LPVScrollViewer);
                // Subtracting the pointer delta makes the image follow the pointer: moving right
                // by 10 units scrolls left by 10.
                LPVScrollViewer.ScrollToHorizontalOffset(LPVScrollViewer.HorizontalOffset - mousePosition.X + dragStartX);
                LPVScrollViewer.ScrollToVerticalOffset(LPVScrollViewer.VerticalOffset - mousePosition.Y + dragStartY);
                dragStartX = mousePosition.X;
                dragStartY = mousePosition.Y;
            }

            return;
        }

        //マウスアップ
        private void LargePostViewImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // True only if the button was pressed and released without any move in between.
            if (true == isFirstPressed)
            {
                //クリック中にマウスが動いていなければフィットした画像をクリックした場所を中央に等倍表示する
                if (true == isFirstClicked)
                {
                    // A double click in Actual mode returns to fit mode.
                    if (true == ActualButton.IsChecked)
                    {
                        FitButton.IsChecked = true;
                    }
                    else
                    {
                        //クリックした場所を中央に表示する
                        Point mousePosition = e.GetPosition(LargePostViewImage);
                        // The click point in fit-mode image coordinates is scaled to source
                        // pixels, then half the viewport is subtracted so the point lands in the
                        // centre.
                        centeringOnClickPoint = true;
                        switch (rotateParam)
                        {
                            case 1://default
                                // For example, with a 4000-wide source, an extent of 800 and a
                                // viewport 800 wide, a click at x=200 gives 200*4000/800-400=600.
                                newOffsetX = mousePosition.X * LargePostViewImage.Source.Width / LPVScrollViewer.ExtentWidth - (LPVScrollViewer.ViewportWidth / 2);
                                newOffsetY = mousePosition.Y * LargePostViewImage.Source.Height / LPVScrollViewer.ExtentHeight - (LPVScrollViewer.ViewportHeight / 2);
                                break;
                            case 3://right
                                // At 90° the vertical click position counted from the far edge
                                // maps to the horizontal offset, and the source height sets the
                                // horizontal scale.
                                newOffsetX = (LPVScrollViewer.ExtentWidth - mousePosition.Y) * LargePostViewImage.Source.Height / LPVScrollViewer.ExtentWidth - (LPVScrollViewer.ViewportWidth / 2);
                                newOffsetY = mousePosition.X * LargePostViewImage.Source.Width / LPVScrollViewer.ExtentHeight - (LPVScrollViewer.ViewportHeight / 2);
                                break;
                            case 2://inverted
                                newOffsetX = (LPVScrollViewer.ExtentWidth - mousePosition.X) * LargePostViewImage.Source.Width / LPVScrollViewer.ExtentWidth - (LPVScrollViewer.ViewportWidth / 2);
                                newOffsetY = (LPVScrollViewer.ExtentHeight - mousePosition.Y) * LargePostViewImage.Source.Height / LPVScrollViewer.ExtentHeight - (LPVScrollViewer.ViewportHeight / 2);
                                break;
                            case 4://left
                                newOffsetX = mousePosition.Y * LargePostViewImage.Source.Height / LPVScrollViewer.ExtentWidth - (LPVScrollViewer.ViewportWidth / 2);
                                newOffsetY = (LPVScrollViewer.ExtentHeight - mousePosition.X) * LargePostViewImage.Source.Width / LPVScrollViewer.ExtentHeight - (LPVScrollViewer.ViewportHeight / 2);
                                break;
                        }
                        // Entering Actual mode consumes the offsets just computed.
                        ActualButton.IsChecked = true;
                    }
                    isFirstClicked = false;
                }
                else
                {
                    // The first clean click only arms the double click.
                    isFirstClicked = true;
                }
                isFirstPressed = false;
                return;
            }

            if (true == isDragging)
            {
                // Releasing after a drag ends it without a mode change.
                isDragging = false;
                return;
            }
        }

        //フィット画像上でクリックしている時にLPVから出ても倍率を維持する
        private void LargePostViewImage_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the image drops any drag or pending click, so the zoom mode does not change
            // when the button is released outside.
            isDragging = false;   //ドラッグ解除
            isFirstClicked = false;
            isFirstPressed = false;
        }

        /// <summary>
        /// Fit状態での倍率を計算する
        /// </summary>
        private void RecalcFittingMagnification()
        {
            double magWidth;
            double magHeight;

            if (null == LargePostViewImage.Source)
            {
                return;
            }
            // Only fit mode recalculates here, because window restores and rotation in free mode
            // also call this method.
            if (false == FitButton.IsChecked)
            {
                return;
            }

            if (true == portraitDir)
            {
                // At 90° or 270° the viewport width is compared with the source height, and the
                // viewport height with the source width.
                magWidth = LPVScrollViewer.ViewportWidth / LargePostViewImage.Source.Height;
                magHeight = LPVScrollViewer.ViewportHeight / LargePostViewImage.Source.Width;
            }
            else
            {
                magWidth = LPVScrollViewer.ViewportWidth / LargePostViewImage.Source.Width;
                magHeight = LPVScrollViewer.ViewportHeight / LargePostViewImage.Source.Height;
            }
            // The smaller ratio makes the whole image fit. For example, a viewport of 800x600 with
            // a 1000x2000 source gives min(0.8, 0.3)=0.3, shown as "30%".
            double wantedMag = (magWidth<magHeight) ? magWidth : magHeight;

            isCbxTextReplacing = true;
            // The "%" format multiplies by 100 and keeps at most two decimals, so 0.12345 shows as
            // "12.35%".
            ImageMagnificationCbx.Text = wantedMag.ToString("#.##%");
            isCbxTextReplacing = false;
            mag = wantedMag;

            return;
        }

        /// <summary>
        /// メインウィンドウにAutoFitを実行することを通知する
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            // Only a restore re-fits; a maximize or minimize gives a non-zero wParam and is
            // ignored. Returning zero with handled left false lets normal message processing
            // continue.
            if (5 == msg)   //mSizeメッセージ
            {
                int wSizeSpec = wParam.ToInt32();
                if (0 == wSizeSpec)  //SIZE_RESTOREDメッセージ
                {
                    RecalcFittingMagnification();
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// ドロップメニュで倍率を変更したら自動的に再計算する
        /// </summary>
        private void ImageMagnificationCbx_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Ignores text written by code and text the user is still typing, which
            // ImageMagnificationCbx_KeyDown marks with the same flag.
            if (isCbxTextReplacing)
            {
                return;
            }

            RecalcFreeMagnification();
            return;
        }

        /// <summary>
        /// Enterが押されるまではimageMagnificationCbxの自動変更を停止する
        /// </summary>
        private void ImageMagnificationCbx_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key except Enter holds back recalculation, so partial entries such as "1" on
            // the way to "150" are not applied; Enter applies the text and clears the flag.
            if (Key.Return == e.Key)
            {
                RecalcFreeMagnification();
                isCbxTextReplacing = false;
            }
            else
            {
                isCbxTextReplacing = true;
            }
        }

        /// <summary>
        /// フリー状態での倍率を計算する
        /// </summary>
        private void RecalcFreeMagnification()
        {
            if (null == LargePostViewImage.Source)
            {
                // With no image, only the text is restored: "Fit" if no zoom was ever computed,
                // otherwise the last percentage.
                if (0.0 == mag)
                {
                    ImageMagnificationCbx.Text = "Fit";
                }
                else
                {
                    ImageMagnificationCbx.Text = mag.ToString("#.##%");
                }
                return;
            }

            double wantedMag;
            // Strips trailing '%' and parses with an en-US decimal point only, so "150%" gives 150
            // and mag 1.5, while signs, thousands separators, spaces or "Fit" fail.
            if( double.TryParse(ImageMagnificationCbx.Text.TrimEnd(new char[]{'%'}), NumberStyles.AllowDecimalPoint, CultureInfo.CreateSpecificCulture("en-US"), out wantedMag)) {
                mag = wantedMag / 100;
                ImageMagnificationCbx.Text = mag.ToString("#.##%");
            }
            else
            {
                // Input that does not parse reverts the text to the last valid zoom, and the
                // layout is left unchanged.
                ImageMagnificationCbx.Text = mag.ToString("#.##%");
                return;
            }

            LPVScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            LPVScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            // The size is set in unrotated terms; the LayoutTransform rotates it, which is why the
            // centering below swaps the sizes in portrait.
            LargePostViewImage.Width = LargePostViewImage.Source.Width * mag;
            LargePostViewImage.Height = LargePostViewImage.Source.Height * mag;
            if (true == portraitDir)
            {
                LPVScrollViewer.ScrollToHorizontalOffset(((LargePostViewImage.Height - LPVScrollViewer.ViewportWidth) / 2));
                LPVScrollViewer.ScrollToVerticalOffset(((LargePostViewImage.Width - LPVScrollViewer.ViewportHeight) / 2));
            }
            else
            {
                LPVScrollViewer.ScrollToHorizontalOffset(((LargePostViewImage.Width - LPVScrollViewer.ViewportWidth) / 2));
                LPVScrollViewer.ScrollToVerticalOffset(((LargePostViewImage.Height - LPVScrollViewer.ViewportHeight) / 2));
            }
            // Picking the 100% item shows Actual as the current mode; any other zoom leaves Actual
            // available.
            if (ImageMagnificationCbx.SelectedItem == ActualSizeCbi)
            {
                ActualButton.IsEnabled = false;
                ActualButton.IsChecked = true;
            }
            else
            {
                ActualButton.IsChecked = false;
                ActualButton.IsEnabled = true;
            }
            // Any typed or chosen zoom leaves fit mode and enables drag scrolling through the hand
            // cursor.
            FitButton.IsChecked = false;
            FitButton.IsEnabled = true;
            LargePostViewImage.Cursor = Cursors.Hand;
        }
    }
}
