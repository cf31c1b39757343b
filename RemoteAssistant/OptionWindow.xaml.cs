/*
 * Options dialog that edits a copy of the application settings and publishes it only when OK is
 * pressed. Loaded sets the copy as DataContext, checks the grid-type and subfolder-rule radio
 * buttons from the current settings, and caches binding expressions for three numeric text boxes.
 * The step buttons and digit-count handlers change the copy, then refresh the matching text box
 * through those expressions. OK makes the copy the current settings and writes the radio choices
 * into it, while Cancel only closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;

namespace RemoteAssistant
{
    /// <summary>
    /// Interaction logic for OptionWindow.xaml
    /// </summary>
    public partial class OptionWindow : Window
    {
        
        public OptionWindow()
        {
            InitializeComponent();
        }

        // OKボタンがクリックされた時
        void OptionOkBtn_Click(object sender, RoutedEventArgs e)
        {

            // Applying the option setting
            AppOptions.CurrentSetting = (AppOptions)this.DataContext;


            // The radio choices are written after CurrentSetting is replaced, so they land on the
            // copy that is now current.
            if (LVGridNormalRbn.IsChecked == true)
            {
                AppOptions.CurrentSetting.TypeOfLVGrid = (int)LVGridType.Normal;
            }
            else
            {
                if (LVGridGoldenSectionRbn.IsChecked == true)
                {
                    AppOptions.CurrentSetting.TypeOfLVGrid = (int)LVGridType.GoldenSection;
                }
                else
                {
                    // Reached when neither Normal nor GoldenSection is checked, so Scale is the
                    // fallback.
                    AppOptions.CurrentSetting.TypeOfLVGrid = (int)LVGridType.Scale;
                }
            }

            if (rbtSession.IsChecked == true)
            {
                AppOptions.CurrentSetting.RuleOfCreateSubFolder = Defines.EachSession;
            }
            else
            {
                // Any state other than the session button being checked stores EachDate.
                AppOptions.CurrentSetting.RuleOfCreateSubFolder = Defines.EachDate;
            }

            DialogResult = true;
        }


        // Optionウィンドウがロードされた時
        private void OptionWindow1_Loaded(object sender, RoutedEventArgs e)
        {

            // Connecting the copied option setting to the interface 
            this.DataContext = AppOptions.CurrentSetting.Copy();

            // Binding expressions for the LV grid values
            textGridSpaceBe = TbxLVGridSpace.GetBindingExpression(TextBox.TextProperty);
            textScaleIntBe = TbxLVScaleInterval.GetBindingExpression(TextBox.TextProperty);

            // This reads CurrentSetting, not the copy in DataContext. A TypeOfLVGrid value
            // matching none of the three types leaves every grid button unchecked, and OK would
            // then save it as Scale.
            if (AppOptions.CurrentSetting.TypeOfLVGrid == (int)LVGridType.Normal)
            {
                LVGridNormalRbn.IsChecked = true;
            }
            else
            {
                if (AppOptions.CurrentSetting.TypeOfLVGrid == (int)LVGridType.GoldenSection)
                {
                    LVGridGoldenSectionRbn.IsChecked = true;
                }
                else if (AppOptions.CurrentSetting.TypeOfLVGrid == (int)LVGridType.Scale)
                {
                    LVGridScaleRbn.IsChecked = true;
                }
            }


            // Any rule other than EachSession is shown as the per-date option.
            if (AppOptions.CurrentSetting.RuleOfCreateSubFolder == Defines.EachSession)
            {
                rbtSession.IsChecked = true;
            }
            else
            {
                rbtDate.IsChecked = true;
            }


            // Setting for number of digits
            textNumOfDigitsBe = TbxNumOfDigits.GetBindingExpression(TextBox.TextProperty);

        }

        /// <summary>
        /// Cached in Loaded and null until then. The step handlers call UpdateTarget on them so the
        /// text boxes re-read the copy's values after code changes those values.
        /// </summary>
        private BindingExpression textGridSpaceBe;
        private BindingExpression textScaleIntBe;

        // Close the option window 
        void OptionCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is written back, so the edited copy in DataContext is simply dropped.
            DialogResult = false;
        }

        // LVグリッド間隔値を加減するためのボタン
        private void GridSpaceUpBtn_Click(object sender, RoutedEventArgs e)
        {
            ((AppOptions)this.DataContext).SpaceOfLVGrid++;
            textGridSpaceBe.UpdateTarget();
        }
        private void GridSpaceDnBtn_Click(object sender, RoutedEventArgs e)
        {
            ((AppOptions)this.DataContext).SpaceOfLVGrid--;
            textGridSpaceBe.UpdateTarget();
        }

        // LVスケール間隔値を加減するためのボタン
        private void ScaleIntervalUpBtn_Click(object sender, RoutedEventArgs e)
        {
            ((AppOptions)this.DataContext).ScaleIntervalOfLVGrid++;
            textScaleIntBe.UpdateTarget();
        }

        private void ScaleIntervalDnBtn_Click(object sender, RoutedEventArgs e)
        {
            ((AppOptions)this.DataContext).ScaleIntervalOfLVGrid--;
            textScaleIntBe.UpdateTarget();
        }


        #region -- Enter a number of digits of subfolder number

        /// <summary>
        /// Every handler below keeps the subfolder digit count within 1 to 5. Typed values are
        /// clamped on Return or on focus loss, and the buttons stop at the bounds.
        /// </summary>
        private BindingExpression textNumOfDigitsBe;

        private void TbxNumOfDigits_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // For example, a typed 8 becomes 5 and a 0 becomes 1; UpdateTarget then shows the
                // clamped value in the box.
                if (((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber > 5)
                {
                    ((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber = 5;
                }

                if (((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber < 1)
                {
                    ((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber = 1;
                }

                textNumOfDigitsBe.UpdateTarget();
            }
        }

        /// <summary>
        /// Same clamp as the Return path, applied when the box loses focus.
        /// </summary>
        private void TbxNumOfDigits_LostFocus(object sender, RoutedEventArgs e)
        {
            if (((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber > 5)
            {
                ((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber = 5;
            }

            if (((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber < 1)
            {
                ((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber = 1;
            }

            textNumOfDigitsBe.UpdateTarget();
        }


        private void NumOfDigitsUpBtn_Click(object sender, RoutedEventArgs e)
        {
            ((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber++;
            // At 5, Up increments to 6 and is pulled back, leaving 5.
            if (((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber > 5)
            {
                ((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber = 5;
            }

            textNumOfDigitsBe.UpdateTarget();
        }

        private void NumOfDigitsDnBtn_Click(object sender, RoutedEventArgs e)
        {
            ((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber--;
            // At 1, Down goes to 0 and is raised back to 1.
            if (((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber < 1) 
            {
                ((AppOptions)this.DataContext).NumberOfDigitsOfSubFolderNumber = 1;
            }

            textNumOfDigitsBe.UpdateTarget();
        }
    
        #endregion

    }
}
