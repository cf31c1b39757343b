using System;
using System.Reflection;
using System.Windows;


namespace RemoteAssistant
{
    /// <summary>
    /// Interaction logic for VersionInfoWindow.xaml
    /// </summary>
    public partial class VersionInfoWindow : Window
    {
        public VersionInfoWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The caller sets this before the window loads; Loaded copies it into the camera version
        /// label.
        /// </summary>
        public string FirmwareVersion;


        private void VersionDlg_Loaded(object sender, RoutedEventArgs e)
        {
            Version appVerInfo = Assembly.GetEntryAssembly().GetName().Version;
            VersionLbl.Content = "Version " + appVerInfo.ToString(3);

            AssemblyCopyrightAttribute copyrightAtt
                = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(
                                Assembly.GetExecutingAssembly(),
                                typeof(AssemblyCopyrightAttribute));
            CopyrightLbl.Content = copyrightAtt.Copyright;

            CameraVersionLbl.Content = FirmwareVersion;
        }


        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

    }
}
