/*
 * Dialog for choosing a camera's white-balance color temperature. The slider starts at the
 * device's current temperature, and the step buttons and the text box move it. Every change is
 * snapped to a multiple of 10. OK writes the slider value to the device's WBColorTemp, while
 * Cancel leaves the device untouched.
 */
using System;
using System.Windows;
using System.Windows.Input;
using RemoteAssistant.MtpDeviceUtility;


namespace RemoteAssistant
{
    /// <summary>
    /// Interaction logic for ColorTempDlgWindow.xaml
    /// </summary>
    public partial class ColorTempDlgWindow : Window
    {
        public ColorTempDlgWindow()
        {
            InitializeComponent();
        }


        // カメラデバイスプロパティ
        private MtpDevice _camObject;
        /// <summary>
        /// Write-only; it must be set before the window loads, because the Loaded and OK handlers
        /// dereference it.
        /// </summary>
        public MtpDevice CamObject
        {
            set { _camObject = value; }
        }


        // Load window event
        private void ColorTempDlg_Loaded(object sender, RoutedEventArgs e)
        {
            ColorTempSlider.Value = _camObject.CurrentColorTemperature;
        }

        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            // The rounding in ColorTempSlider_ValueChanged has already made the value a whole
            // multiple of 10, so this cast drops no fraction.
            _camObject.WBColorTemp = (UInt16)ColorTempSlider.Value;
            DialogResult = true;
        }

        private void ColorTempUpBtn_Click(object sender, RoutedEventArgs e)
        {
            ColorTempSlider.Value += 10;
        }

        private void ColorTempDnBtn_Click(object sender, RoutedEventArgs e)
        {
            ColorTempSlider.Value -= 10;
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void TbxColorTempValue_LostFocus(object sender, RoutedEventArgs e)
        {
            double colorTemp;

            // Text that does not parse keeps the slider's value; a parsed value is kept within the
            // slider's 2500-10000, and the slider rounds it to 10 K.
            if (double.TryParse(TbxColorTempValue.Text, out colorTemp))
            {
                if (colorTemp > 10000) colorTemp = 10000;
                if (colorTemp < 2500) colorTemp = 2500;
            }
            else
            {
                colorTemp = ColorTempSlider.Value;
            }

            ColorTempSlider.Value = colorTemp;
        }

        private void TbxColorTempValue_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key commits the text.
            if (e.Key == Key.Return)
            {
                // Return reuses the focus-loss logic, so a typed value is applied without leaving
                // the box.
                TbxColorTempValue_LostFocus(sender, e);
            }
        }

        private void ColorTempSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Rounds to the nearest 10, with halves going up: 5434 gives floor(543.9)*10 = 5430,
            // and 5435 gives 5440. Assigning the rounded value raises this event again, but that
            // pass leaves a multiple of 10 unchanged.
            ColorTempSlider.Value = Math.Floor((ColorTempSlider.Value + 5) / 10.0) * 10;
        }
    }
}
