using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.Remoting.Messaging;
using PortableDeviceLib;
using System.Windows.Forms;
using System.Collections.Concurrent;

namespace RemoteAssistant
{
    /// <summary>
    /// MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Private auto-property, so only MainWindow code sets it; it starts false until something
        /// assigns it.
        /// </summary>
        bool IsConnected { get; set; }
    }
}
