/*
 * A dialog that shows and edits a camera's custom-image parameters through the MtpDevice given in
 * CamObject. On load it reads the device's CI mode, enables or greys out each control group for
 * that mode, and then fills only the enabled controls from the device. OK writes back only the
 * enabled controls and closes with true; Cancel closes with false and writes nothing. The user
 * filter R/G/B gains are mirrored between text boxes and sliders, clamped to ±200 by the text
 * handlers and snapped to multiples of 10.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

// MtpCam操作メソッド用
using RemoteAssistant.MtpDeviceUtility;



namespace RemoteAssistant
{
    /// <summary>
    /// CIDetailParamDlgWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class CIDetailParamDlgWindow : Window
    {
        // プロパティ値
        private MtpDevice _camObject;       // MtpCamera
        /// <summary>
        /// Mode read from the device at load time; it is used only to choose which controls are
        /// enabled.
        /// </summary>
        private int _customImageMode;       // CustomImageMode

        //-------------------------------------
        // プロパティ
        public MtpDevice CamObject { set { _camObject = value; } }

        //-------------------------------------
        // コンストラクタ
        public CIDetailParamDlgWindow()
        {
            InitializeComponent();
        }

        //-------------------------------------
        // カスタムイメージ詳細設定ダイアログ処理
        //-------------------------------------
        // ロード時処理
        private void CIDetailParamDlgWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // CamObject must be assigned before the window loads, because _camObject is
            // dereferenced here.
            _customImageMode = _camObject.CIMode;   // CustomImageMode読込み
            CIParameterEnabler(_customImageMode);   // 指定CIモードでの入力可不可
            // Must run after CIParameterEnabler, because the read loads values only into controls
            // whose IsEnabled that call has just set.
            CIParameterReadFromCamera();            // カスタムイメージパラメータ値読込み
        }

        // 入力可不可
        private void CIParameterEnabler(int ciMode)
        {
            // Every flag starts false, so each case below only lists what it turns on.
            bool enbSaturation = false;
            bool enbHue = false;
            bool enbKey = false;
            bool enbContrast = false;
            bool enbSharpness = false;
            bool enbFilterEffect = false;
            bool enbToningMono = false;
            bool enbToning = false;
            bool enbCrossProcess = false;

            // モードで場合分け
            switch (ciMode)
            {
                // Mode 10 enables the cross-process box alone; all sliders, including saturation
                // and sharpness, stay disabled.
                case 10:
                    enbCrossProcess = true;
                    break;

                // Mode 7 enables sharpness alone.
                case 7:
                    enbSharpness = true;
                    break;

                // Mode 5 enables filter effect, monotone toning, key, contrast and sharpness, but
                // not saturation, hue or toning.
                case 5:
                    enbFilterEffect = true;
                    enbToningMono = true;
                    enbKey        = true;
                    enbContrast   = true;
                    enbSharpness  = true;
                    break;

                // Modes 128 to 130 enable the same set as mode 5 except the filter effect box,
                // which stays off.
                case 128:
                case 129:
                case 130:
                    enbFilterEffect = false;
                    enbToningMono = true;
                    enbKey = true;
                    enbContrast = true;
                    enbSharpness = true;
                    break;

                // Modes 6, 8 and 14 enable the toning box and saturation but not hue.
                case 6:
                case 8:
                case 14:
                    enbToning = true;
                    enbSaturation = true;
                    enbKey = true;
                    enbContrast = true;
                    enbSharpness = true;
                    break;

                // Every other value, including an unknown mode, gets the five basic sliders.
                default: // 彩度・色相・明暗・コントラスト・シャープネスをtrue
                    enbSaturation = true;
                    enbHue = true;
                    enbKey = true;
                    enbContrast = true;
                    enbSharpness = true;
                    break;
            }

            // 入力可不可
            SaturationSlider.IsEnabled = enbSaturation;
            // Enabled gives 1.0 × 0.7 + 0.3 = 1.0 and disabled gives 0 × 0.7 + 0.3 = 0.3, the same
            // dim level used for the R/G/B labels.
            ImgSaturation.Opacity = ((enbSaturation)? 1.0 : 0) * 0.7 + 0.3; // 不透明度調整

            HueSlider.IsEnabled = enbHue;
            ImgHue.Opacity = ((enbHue) ? 1.0 : 0) * 0.7 + 0.3;	// 不透明度調整

            KeySlider.IsEnabled = enbKey;
            ImgKey.Opacity = ((enbKey) ? 1.0 : 0) * 0.7 + 0.3;	// 不透明度調整

            // One flag drives all three contrast sliders. The read and write methods test only
            // ContrastSlider and rely on this.
            ContrastSlider.IsEnabled          = enbContrast;
            ContrastHighlightSlider.IsEnabled = enbContrast;
            ContrastShadowSlider.IsEnabled    = enbContrast;
            ImgContrast.Opacity     = ((enbContrast) ? 1.0 : 0) * 0.7 + 0.3;	// 不透明度調整
            ImgContHighLight.Opacity= ((enbContrast) ? 1.0 : 0) * 0.7 + 0.3;	// 不透明度調整
            ImgContShadow.Opacity   = ((enbContrast) ? 1.0 : 0) * 0.7 + 0.3;	// 不透明度調整
            
            // SharpnessKindCbx has no flag of its own; the read and write methods handle it
            // whenever SharpnessSlider is enabled.
            SharpnessSlider.IsEnabled = enbSharpness;
            ImgSharpness.Opacity = ((enbSharpness) ? 1.0 : 0) * 0.7 + 0.3;	// 不透明度調整
            
            // The user R/G/B gain sliders are not touched here. They are enabled from the read
            // method or the filter drop-down.
            FilterEffectCbx.IsEnabled = enbFilterEffect;
            ImgFilterEffect.Opacity = ((enbFilterEffect) ? 1.0 : 0) * 0.7 + 0.3;	// 不透明度調整
                           
            ToningMonoSlider.IsEnabled = enbToningMono;
            ImgToningMono.Opacity = ((enbToningMono) ? 1.0 : 0) * 0.7 + 0.3;	// 不透明度調整

            ToningCbx.IsEnabled = enbToning;
            ImgToning.Opacity = ((enbToning) ? 1.0 : 0) * 0.7 + 0.3;	// 不透明度調整


            CrossProcessCbx.IsEnabled = enbCrossProcess;
            ImgCrossProcess.Opacity = ((enbCrossProcess) ? 1.0 : 0) * 0.7 + 0.3;	// 不透明度調整
        }

        // カメラからカスタムイメージパラメータ値読込み
        private void CIParameterReadFromCamera()
        {
            // Saturation
            if (SaturationSlider.IsEnabled) SaturationSlider.Value = _camObject.CISaturation;

            // Hue
            if (HueSlider.IsEnabled) HueSlider.Value = _camObject.CIHue;

            // Key
            if (KeySlider.IsEnabled) KeySlider.Value = _camObject.CIKey;
            
            // Contrast, Contrast Highlight, Contrast Shadow
            if (ContrastSlider.IsEnabled)
            {
                // Highlight and shadow are loaded under the ContrastSlider check alone, which
                // holds because the enabler sets all three together.
                ContrastSlider.Value          = _camObject.CIContrast;
                ContrastHighlightSlider.Value = _camObject.CIContrastHighlight;
                ContrastShadowSlider.Value    = _camObject.CIContrastShadow;
            }

            // Sharpness, Sharpneess kind
            if (SharpnessSlider.IsEnabled)
            {
                SharpnessSlider.Value       = _camObject.CISharpness;
                // The device value is used directly as a list index, so the combo items must be in
                // the device's order.
                SharpnessKindCbx.SelectedIndex = _camObject.CIFineSharpness;
            }

            // Filter effect
            if (FilterEffectCbx.IsEnabled)
            {
                // The device value picks the item by index. Whether user gains load then depends
                // on that index landing on CbiFilterEffectUser.
                FilterEffectCbx.SelectedIndex = _camObject.CIFilterEffect;
                
                // ユーザー設定ならばユーザー色も読込む
                if (FilterEffectCbx.SelectedItem == CbiFilterEffectUser)
                {
                    // Indexes 0, 1 and 2 are read as R, G and B, so at least three elements are
                    // expected.
                    short[] filterColor = _camObject.CIUserFilterEffect;
                    UserFilterRGainSlider.Value = filterColor[0];
                    UserFilterGGainSlider.Value = filterColor[1];
                    UserFilterBGainSlider.Value = filterColor[2];

                    // Sliders are only enabled here. If the filter is not the user item, they keep
                    // whatever state they already had.
                    UserFilterRGainSlider.IsEnabled = true;
                    UserFilterGGainSlider.IsEnabled = true;
                    UserFilterBGainSlider.IsEnabled = true;

                    Rlabel.Opacity = 1.0;
                    Glabel.Opacity = 1.0;
                    Blabel.Opacity = 1.0;
                }

            }

            // Monotonetoning
            if (ToningMonoSlider.IsEnabled) ToningMonoSlider.Value = _camObject.CIMonotoneToning;

            // Toning
            if (ToningCbx.IsEnabled) ToningCbx.SelectedIndex = _camObject.CIToning;

            // Cross Process
            if (CrossProcessCbx.IsEnabled) CrossProcessCbx.SelectedIndex = _camObject.CICrossProcessType;
            else                           CrossProcessCbx.SelectedIndex = -1;
        }

        // カメラにカスタムイメージパラメータ値書込み
        private void CIParameterWriteToCamera()
        {
            // Saturation
            if (SaturationSlider.IsEnabled) _camObject.CISaturation = ((sbyte)SaturationSlider.Value);

            // Hue
            if (HueSlider.IsEnabled) _camObject.CIHue = ((sbyte)HueSlider.Value);

            // Key
            if (KeySlider.IsEnabled) _camObject.CIKey = ((sbyte)KeySlider.Value);

            // Contrast, Contrast Highlight, Contrast Shadow
            if (ContrastSlider.IsEnabled)
            {
                // Casting a slider's double to sbyte drops any fraction (2.7 becomes 2), so the
                // device receives whole steps.
                _camObject.CIContrast           = ((sbyte)ContrastSlider.Value);
                _camObject.CIContrastHighlight  = ((sbyte)ContrastHighlightSlider.Value);
                _camObject.CIContrastShadow     = ((sbyte)ContrastShadowSlider.Value);
            }

            // Sharpness
            if (SharpnessSlider.IsEnabled) 
            {
                _camObject.CISharpness     = ((sbyte)SharpnessSlider.Value);
                // The selected index is sent as a byte, matching how it was read back as an index.
                _camObject.CIFineSharpness = ((byte)SharpnessKindCbx.SelectedIndex);
            }

            // Filter
            if (FilterEffectCbx.IsEnabled)
            {
                // The list index is sent as the filter code, the reverse of the read.
                _camObject.CIFilterEffect = ((byte)FilterEffectCbx.SelectedIndex);

                // ユーザー設定ならばユーザー色も書込む
                if (FilterEffectCbx.SelectedItem == CbiFilterEffectUser)
                {
                    // A new array in R, G, B order, the same layout the read expects.
                    short[] filterColor = new short[3];
                    filterColor[0] = ((short)UserFilterRGainSlider.Value);
                    filterColor[1] = ((short)UserFilterGGainSlider.Value);
                    filterColor[2] = ((short)UserFilterBGainSlider.Value);

                    // Gains are sent only while the user item is selected. Other filter choices
                    // leave the device's stored user colour as it is.
                    _camObject.CIUserFilterEffect = filterColor;
                }
            }

            // Monotone toning
            if (ToningMonoSlider.IsEnabled) _camObject.CIMonotoneToning = ((sbyte)ToningMonoSlider.Value);

            // Toning
            if (ToningCbx.IsEnabled) _camObject.CIToning = ((byte)ToningCbx.SelectedIndex);

            // CrossProcess
            if (CrossProcessCbx.IsEnabled) _camObject.CICrossProcessType = ((byte)CrossProcessCbx.SelectedIndex);
        }

        // OKボタンクリック時
        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            // The write comes first because setting DialogResult closes the window and ends
            // ShowDialog with true.
            CIParameterWriteToCamera(); // カスタムイメージパラメータ値書込み
            DialogResult = true ;       // ダイアログ閉じる（return true.）
        }
        

        // Cancelボタンクリック時
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is written, so the device keeps its values apart from reads done by the
            // drop-down.
            DialogResult = false ;      // ダイアログ閉じる（return false.） 
        }

        // FilterUserRGainUpボタンクリック時
        private void UserFilterRGainUpBtn_Click(object sender, RoutedEventArgs e)
        {
            // A step of 10 matches the rounding grid. ValueChanged then re-snaps the value and
            // updates the text box.
            UserFilterRGainSlider.Value += 10; // 10Step刻みで増加
        }

        // FilterUserRGainDnボタンクリック時
        private void UserFilterRGainDnBtn_Click(object sender, RoutedEventArgs e)
        {
            UserFilterRGainSlider.Value -= 10; // 10Step刻みで減少
        }

        // UserFilterRGainTextBoxのフォーカスが外れた時
        private void TbxUserFilterRGain_LostFocus(object sender, RoutedEventArgs e)
        {
            // Parsed text is clamped to ±200 and unparseable text becomes 0. The value is then
            // snapped by adding 5 in its own sign and truncating with the short cast. For example,
            // "47" → 52/10 = 5.2 → 5 → 50, "-44" → -49/10 = -4.9 → -4 → -40, and "abc" → 0 → 0.
            double userRGain = 0;

            // stringからdoubleに変更出来たならば
            if (double.TryParse(TbxUserFilterRGain.Text, out userRGain))
            {
                // 最大最小制限
                if (userRGain > 200)  userRGain =  200;
                if (userRGain <  -200) userRGain = -200;
            }
            else
            {
               // 変更できなかったならば0に
               userRGain = 0;
            }

            // スライダーを10の倍数の値に近づける
            UserFilterRGainSlider.Value = ((short)((userRGain + 5*Math.Sign(userRGain)) / 10.0)) * 10; // Math.Signは符号判定

        }

        // UserFilterRGainTextBoxでエンターキーが押された時
        private void TbxUserFilterRGain_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Return triggers the update; other keys are ignored here.
            if (e.Key == Key.Return)
            {
                // The same parse, clamp and snap as the R text box's LostFocus handler.
                double userRGain = 0;

                // stringからdoubleに変更出来たならば
                if (double.TryParse(TbxUserFilterRGain.Text, out userRGain))
                {
                    // 最大最小制限
                    if (userRGain > 200) userRGain = 200;
                    if (userRGain < -200) userRGain = -200;
                }
                else
                {
                    // 変更できなかったならば0に
                    userRGain = 0;
                }

                // スライダーを10の倍数の値に近づける
                UserFilterRGainSlider.Value = ((short)((userRGain + 5*Math.Sign(userRGain)) / 10.0)) * 10;

            }

        }

        // UserFilterRGainSliderの値が変更された時
        private void UserFilterRGainSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // スライダーを10の倍数の値に近づける
            TbxUserFilterRGain.Text = ((short)((UserFilterRGainSlider.Value + 5*Math.Sign(UserFilterRGainSlider.Value)) / 10.0) * 10).ToString();
            // Setting the slider from the rounded text raises ValueChanged once more. On that pass
            // the value is already a multiple of 10 (23 → "20" → 20 → "20"), so it does not change
            // and no further event follows.
            UserFilterRGainSlider.Value = System.Convert.ToDouble(TbxUserFilterRGain.Text);
        }

        // UserFilterGGainTextBoxのフォーカスが外れた時
        private void TbxUserFilterGGain_LostFocus(object sender, RoutedEventArgs e)
        {
            // G gain: the same parse, clamp to ±200, fallback to 0 and snapping as the R text box.
            double userGGain = 0;

            // stringからdoubleに変更出来たならば
            if (double.TryParse(TbxUserFilterGGain.Text, out userGGain))
            {
                // 最大最小制限
                if (userGGain > 200) userGGain = 200;
                if (userGGain < -200) userGGain = -200;
            }
            else
            {
                // 変更できなかったならば0に
                userGGain = 0;
            }

            // For example, 155 → 160/10 = 16.0 → 160, and -155 → -160 → -160.
            UserFilterGGainSlider.Value = ((short)((userGGain + 5*Math.Sign(userGGain)) / 10.0) * 10);
        }

        // UserFilterGGainTextBoxでエンターキーが押された時
        private void TbxUserFilterGGain_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter does the same work as leaving the G text box.
            if (e.Key == Key.Return)
            {
                double userGGain = 0;

                // stringからdoubleに変更出来たならば
                if (double.TryParse(TbxUserFilterGGain.Text, out userGGain))
                {
                    // 最大最小制限
                    if (userGGain > 200) userGGain = 200;
                    if (userGGain < -200) userGGain = -200;
                }
                else
                {
                    // 変更できなかったならば0に
                    userGGain = 0;
                }

                UserFilterGGainSlider.Value = ((short)((userGGain + 5*Math.Sign(userGGain)) / 10.0) * 10);
            }
        }

        // UserFilterGGainUpボタンクリック時
        private void UserFilterGGainUpBtn_Click(object sender, RoutedEventArgs e)
        {
            UserFilterGGainSlider.Value += 10; // 10Step刻みで増加
        }

        // UserFilterGGainDnボタンクリック時
        private void UserFilterGGainDnBtn_Click(object sender, RoutedEventArgs e)
        {
            UserFilterGGainSlider.Value -= 10; // 10Step刻みで減少
        }

        // UserFilterGGainSliderの値が変更された時
        private void UserFilterGGainSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // スライダーを10の倍数の値に近づける
            if (UserFilterGGainSlider.Value > 0)
            {
                // Positive values round half up, for example 37 → 42/10 = 4.2 → 4 → 40.
                TbxUserFilterGGain.Text = ((short)((UserFilterGGainSlider.Value + 5) / 10.0)* 10).ToString();
            }
            else
            {
                // Zero also falls into this branch: 0 - 5 = -5 → -0.5 → 0, giving "0". A negative
                // example is -37 → -42/10 = -4.2 → -4 → -40.
                TbxUserFilterGGain.Text = ((short)((UserFilterGGainSlider.Value - 5) / 10.0)* 10).ToString(); // 負の値は-5して丸める
            }

            // Reassigning from the text ends after at most one more ValueChanged, because the
            // snapped value does not change again.
            UserFilterGGainSlider.Value = System.Convert.ToDouble(TbxUserFilterGGain.Text);
        }

        // UserFilterBGainTextBoxでエンターキーが押された時
        private void TbxUserFilterBGain_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter on the B text box does the same parse, clamp and snap as the other channels.
            if (e.Key == Key.Return)
            {
                double userBGain = 0;

                // stringからdoubleに変更出来たならば
                if (double.TryParse(TbxUserFilterBGain.Text, out userBGain))
                {
                    // 最大最小制限
                    if (userBGain > 200) userBGain = 200;
                    if (userBGain < -200) userBGain = -200;

                    
                }
                else
                {
                    // 変更できなかったならば0に
                    userBGain = 0;
                }

                // For example, 199 → 204/10 = 20.4 → 20 → 200.
                UserFilterBGainSlider.Value = ((short)((userBGain + 5*Math.Sign(userBGain)) / 10.0)* 10);
            }
        }

        // UserFilterBGainTextBoxのフォーカスが外れた時
        private void TbxUserFilterBGain_LostFocus(object sender, RoutedEventArgs e)
        {
            // On focus loss the B text box runs the same logic as its Enter handler.
            double userBGain = 0;

            // stringからdoubleに変更出来たならば
            if (double.TryParse(TbxUserFilterBGain.Text, out userBGain))
            {
                // 最大最小制限
                if (userBGain > 200)  userBGain = 200;
                if (userBGain < -200) userBGain = -200;
            }
            else
            {
                // 変更できなかったならば0に
                userBGain = 0;
            }

            // For example, text "-3" → -8/10 = -0.8 → 0 → slider 0.
            UserFilterBGainSlider.Value = ((short)((userBGain + 5*Math.Sign(userBGain)) / 10.0) * 10);
        }

        // UserFilterBGainUpボタンクリック時
        private void UserFilterBGainUpBtn_Click(object sender, RoutedEventArgs e)
        {
            // A step of 10 keeps the value on the grid. The slider's own range limits how far it
            // can move.
            UserFilterBGainSlider.Value += 10; // 10Step刻みで増加
            
        }

        // UserFilterBGainDnボタンクリック時
        private void UserFilterBGainDnBtn_Click(object sender, RoutedEventArgs e)
        {
            // Step down by 10, mirroring the Up button.
            UserFilterBGainSlider.Value -= 10; // 10Step刻みで減少
        }

        // UserFilterBGainSliderの値が変更された時
        private void UserFilterBGainSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Same split-branch snapping as the G slider, so a value of 0 goes through the else
            // branch and still yields "0".
            if (UserFilterBGainSlider.Value > 0)
            {
                // For example, 65 → 70/10 = 7.0 → 70.
                TbxUserFilterBGain.Text = ((short)((UserFilterBGainSlider.Value + 5) / 10.0) * 10).ToString();
            }
            else
            {
                // For example, -65 → -70/10 = -7.0 → -70.
                TbxUserFilterBGain.Text = ((short)((UserFilterBGainSlider.Value - 5) / 10.0) * 10).ToString(); // 負の値は-5して丸める
            }

            // Stops after one more pass once the value is a multiple of 10.
            UserFilterBGainSlider.Value = System.Convert.ToDouble(TbxUserFilterBGain.Text);
        }

        // フィルタ効果コンボボックスが閉じられた時
        private void FilterEffectCbx_DropDownClosed(object sender, EventArgs e)
        {
            // 「ユーザー色エフェクト」が選ばれた場合
            if (FilterEffectCbx.SelectedItem == CbiFilterEffectUser)
            {
                // 調整可能とする
                UserFilterRGainSlider.IsEnabled = true;
                // This runs when the drop-down closes, not when code sets SelectedIndex, so the
                // read method has to enable the gain sliders itself.
                UserFilterGGainSlider.IsEnabled = true;
                UserFilterBGainSlider.IsEnabled = true;

                // 不透明度を変える
                Rlabel.Opacity = 1.0;
                Glabel.Opacity = 1.0;
                Blabel.Opacity = 1.0;

                // ユーザー設定ならばユーザー色も読込む
                short[] filterColor = _camObject.CIUserFilterEffect;
                // Gains are fetched from the device each time the drop-down closes on the user
                // item, replacing any gains edited since. Each assignment runs that slider's
                // ValueChanged handler, which snaps the value and refreshes its text box.
                UserFilterRGainSlider.Value = filterColor[0];
                UserFilterGGainSlider.Value = filterColor[1];
                UserFilterBGainSlider.Value = filterColor[2];
            }
            else
            {
                // 調整不可とする
                UserFilterRGainSlider.IsEnabled = false;
                // The disabled sliders keep their values. They are not sent because the write
                // method sends gains only for the user item.
                UserFilterGGainSlider.IsEnabled = false;
                UserFilterBGainSlider.IsEnabled = false;

                // 不透明度を変える
                Rlabel.Opacity = 0.3;
                // 0.3 matches the dimmed opacity the enabler gives to disabled controls.
                Glabel.Opacity = 0.3;
                Blabel.Opacity = 0.3;
            }
        }


    }
}
