/*
 * Maps between combo-box positions and camera codes, and handles two Win32 tasks for the main
 * window. Each *ModeLUT class pairs a hand-ordered NominalToInternal table (combo index to camera
 * value) with an InternalToNominal table that LUT.Invert builds from it when the class is first
 * used. A polled camera value can then select a combo item, and a picked item can be sent back.
 * WindowWrapper lends a WPF window's handle to WinForms dialogs as their owner, and MessageBoxEx
 * closes an open dialog found by its caption.
 */
using System;
using System.Runtime.InteropServices;

namespace RemoteAssistant
{
    /// <summary>
    /// ライブビュー/ポストビューの回転状態。値はカメラが報告する回転番号
    /// (PostViewWindow, ITViewer と同じ)で、LvRotationSettingCbx の項目順もこれに従う。
    /// </summary>
    enum LvRotationKind
    {
        NONE = 0,
        LANDSCAPE = 1,
        LANDSCAPE_180 = 2,
        PORTRAIT = 3,
        PORTRAIT_180 = 4
    }

    /// <summary>
    /// メインウインドウのサイズ状態(Settings.MainWindowState に保存される値)。
    /// </summary>
    enum AppWindowSizeState
    {
        Normal = 0,
        Middle = 1,
        Maximized = 2
    }

    /// <summary>
    /// WB: コンボボックスの項目順(Nominal)とカメラの値(Internal, WhiteBalanceMode)の対応表。
    /// </summary>
    static class WBModeLUT
    {
        /// <summary>
        /// Position i is combo item i, and the value there is the code the camera reads and writes.
        /// Reordering or inserting entries changes which item every stored combo index selects, so
        /// the order has to match the combo box's items.
        /// </summary>
        public static readonly uint[] NominalToInternal =
        {
            WhiteBalanceMode.Auto,
            WhiteBalanceMode.MultiPattern,
            WhiteBalanceMode.Daylight,
            WhiteBalanceMode.Shady,
            WhiteBalanceMode.Cloudiness,
            WhiteBalanceMode.FL_D,
            WhiteBalanceMode.FL_N,
            WhiteBalanceMode.FL_W,
            WhiteBalanceMode.FL_L,
            WhiteBalanceMode.Tungsten,
            WhiteBalanceMode.Flash,
            WhiteBalanceMode.CTE,
            WhiteBalanceMode.Manual1,
            WhiteBalanceMode.Manual2,
            WhiteBalanceMode.Manual3,
            WhiteBalanceMode.ColorTemp1,
            WhiteBalanceMode.ColorTemp2,
            WhiteBalanceMode.ColorTemp3,
        };

        /// <summary>
        /// Static field initializers run in text order, so NominalToInternal is already built when
        /// Invert reads it; placing this line above it would pass null. A camera value with no
        /// combo item gives -1, and the array only reaches the largest listed value.
        /// </summary>
        public static readonly int[] InternalToNominal = LUT.Invert(NominalToInternal);
    }

    /// <summary>
    /// ドライブモード: コンボボックスの項目順(Nominal)とカメラの値(Internal, NewDriveMode)の対応表。
    /// </summary>
    static class DriveModeLUT
    {
        public static readonly uint[] NominalToInternal =
        {
            NewDriveMode.SingleShot,
            NewDriveMode.Continuous_High,
            NewDriveMode.Continuous_Middle,
            NewDriveMode.Continuous_Low,
            NewDriveMode.SelfTimer_12sec,
            NewDriveMode.SelfTimer_2sec,
            NewDriveMode.SelfTimerContinuous,
            NewDriveMode.SelfTimerContinuous_Hi,
            NewDriveMode.SelfTimerContinuous_Mi,
            NewDriveMode.SelfTimerContinuous_Lo,
            NewDriveMode.SelfTimer2sContinuous_Hi,
            NewDriveMode.SelfTimer2sContinuous_Mi,
            NewDriveMode.SelfTimer2sContinuous_Lo,
            NewDriveMode.RemoteControl,
            NewDriveMode.RemoteControl_3sec,
            NewDriveMode.RemoteControlContinuous,
            NewDriveMode.RemoteControlCont_Hi,
            NewDriveMode.RemoteControlCont_Mi,
            NewDriveMode.RemoteControlCont_Lo,
            NewDriveMode.RemoteControl3secCont_Hi,
            NewDriveMode.RemoteControl3secCont_Mi,
            NewDriveMode.RemoteControl3secCont_Lo,
            NewDriveMode.ExpBracket,
            NewDriveMode.SelfTimerExpBracket,
            NewDriveMode.SelfTimer2secBracket,
            NewDriveMode.RemoteControlBracket,
            NewDriveMode.RemoteControl3secBracket,
            NewDriveMode.MotionBracket,
            NewDriveMode.MotionBracket_Self,
            NewDriveMode.MotionBracket_Self2,
            NewDriveMode.MotionBracketRemote,
            NewDriveMode.MotionBracketRemote3sec,
            NewDriveMode.DepthOfFieldBracket,
            NewDriveMode.DepthOfFieldBracket_Self,
            NewDriveMode.DepthOfFieldBracket_Self2,
            NewDriveMode.DepthOfFieldBktRemote,
            NewDriveMode.DepthOfFieldBktRemote3sec,
            NewDriveMode.MirrorUp,
            NewDriveMode.MirrorUpSelfTimer,
            NewDriveMode.MirrorUpSelfTimer2sec,
            NewDriveMode.RemoteControlMirrorUp,
            NewDriveMode.MirrorUpRemoteControl3sec,
            NewDriveMode.MultiExposure,
            NewDriveMode.MultiExposureContinuous,
            NewDriveMode.SelfTimerMultiExposure,
            NewDriveMode.SelfTimer2secMultiExp,
            NewDriveMode.RemoteControlMultiExp,
            NewDriveMode.RemoteControl3secMultiExp,
            NewDriveMode.Interval,
            NewDriveMode.IntervalMultiExposure,
            NewDriveMode.IntervalMovie,
            NewDriveMode.StartStream,
        };

        public static readonly int[] InternalToNominal = LUT.Invert(NominalToInternal);
    }

    /// <summary>
    /// カスタムイメージ: コンボボックスの項目順(Nominal)とカメラの値(Internal, ImageToneMode の Get 値)の対応表。
    /// </summary>
    static class CIModeLUT
    {
        /// <summary>
        /// Holds the int codes the camera reads back (the Get values), so it uses the int[]
        /// overload of Invert directly. MtpDevice.CIMode converts some of these codes before
        /// writing them.
        /// </summary>
        public static readonly int[] NominalToInternal =
        {
            ImageToneMode.GetAutoSelect,
            ImageToneMode.Vivid,
            ImageToneMode.Natural,
            ImageToneMode.Portrait,
            ImageToneMode.Landscape,
            ImageToneMode.Miyabi,
            ImageToneMode.GetSatobi,
            ImageToneMode.GetGold,
            ImageToneMode.GetHarubeni,
            ImageToneMode.GetKaten,
            ImageToneMode.GetKyusyu,
            ImageToneMode.GetFuyuno,
            ImageToneMode.Poptune,
            ImageToneMode.Honoka,
            ImageToneMode.Flat,
            ImageToneMode.BleachBypass,
            ImageToneMode.Reversal,
            ImageToneMode.Monotone,
            ImageToneMode.CrossProcess,
            ImageToneMode.MonoStandard,
            ImageToneMode.MonoHard,
            ImageToneMode.MonoSoft,
        };

        public static readonly int[] InternalToNominal = LUT.Invert(NominalToInternal);
    }

    static class LUT
    {
        /// <summary>
        /// Nominal→Internal の表から逆引き表を作る。コンボボックスに無いカメラの値は -1 (選択無し)。
        /// </summary>
        public static int[] Invert(uint[] nominalToInternal)
        {
            // Casts each value to int and reuses the int[] version, so both overloads build the
            // same kind of table.
            return Invert(Array.ConvertAll(nominalToInternal, v => (int)v));
        }

        public static int[] Invert(int[] nominalToInternal)
        {
            // Sizes the result to the largest value plus one, so each camera value is a direct
            // index. Example: {0, 2, 5} gives [0, -1, 1, -1, -1, 2]. An empty table gives [-1],
            // and a negative value would make the indexing below throw.
            int max = 0;
            foreach (int v in nominalToInternal)
            {
                if (v > max) max = v;
            }
            int[] internalToNominal = new int[max + 1];
            for (int i = 0; i < internalToNominal.Length; i++)
            {
                // -1 marks camera values that have no combo item, so the combo box shows no
                // selection for them.
                internalToNominal[i] = -1;
            }
            for (int i = 0; i < nominalToInternal.Length; i++)
            {
                // If a value appears twice, the later position overwrites the earlier, so the
                // reverse lookup yields the last index.
                internalToNominal[nominalToInternal[i]] = i;
            }
            return internalToNominal;
        }
    }

    /// <summary>
    /// WPF ウインドウのハンドルを WinForms のダイアログのオーナー(IWin32Window)として渡すためのラッパー。
    /// ハンドルは使うときに読むので、ウインドウ表示前に作ってもよい。
    /// </summary>
    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        private System.Windows.Interop.WindowInteropHelper _helper;

        public WindowWrapper(System.Windows.Interop.WindowInteropHelper helper)
        {
            _helper = helper;
        }

        public IntPtr Handle
        {
            // WindowInteropHelper.Handle is IntPtr.Zero until the window's native window exists,
            // so the result depends on when the owner is asked for.
            get { return _helper.Handle; }
        }
    }

    /// <summary>
    /// 表示中のメッセージボックスをキャプションで探して閉じる。
    /// </summary>
    static class MessageBoxEx
    {
        /// <summary>
        /// The Win32 message that asks a window to close, as its close box would.
        /// </summary>
        private const int WM_CLOSE = 0x0010;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// FindWindow matches top-level windows by class and exact title and returns only the first
        /// match, so one call closes at most one dialog. Two boxes with the same caption need two
        /// calls.
        /// </summary>
        public static void Close(string caption)
        {
            // "#32770" はダイアログ(メッセージボックス)のウインドウクラス
            IntPtr hWnd = FindWindow("#32770", caption);
            if (hWnd != IntPtr.Zero)
            {
                // SendMessage waits until the dialog's thread has handled the message. Nothing is
                // sent when no box with that caption is open.
                SendMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
            }
        }
    }
}
