/*
 * Keeps one running copy of the viewer on the machine by trying to take a named global mutex
 * without waiting. A later start with arguments forwards them over an IPC remoting channel and
 * exits. The first copy builds its window and registers the server channel and a marshaled
 * Handler. Handler raises ArgsReceived on the UI thread. Exit releases the mutex only if this
 * process still holds it.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using System.Threading;
using System.Windows;
namespace ITViewer
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        public delegate void ArgsReceivedEventHandler(string[] args);
        public static event ArgsReceivedEventHandler ArgsReceived;
        /// <summary>
        /// Mutex予め初期化
        /// </summary>
        private static Mutex _mutex;

        /// <summary>
        /// Startupイベントで起動時の処理を行う
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // If creating the named mutex throws ApplicationException, the start ends with the
            // same notice a second copy shows.
            try
            {
                // Mutex生成
                _mutex = new Mutex(false, "Global\\VELRAVO_ITViewer");
            }
            catch (ApplicationException)
            {
                MessageBox.Show(ITViewer.Properties.Resources.MbxAlreadyRunning, "IMAGE Transmitter Viewer", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Shutdown();
                return;
            }

            // 実行要求
            if (!_mutex.WaitOne(0, false))
            {
                // 起動している
                if (e.Args.Length == 0)
                {
                    // 起動済みの旨通知
                    MessageBox.Show(ITViewer.Properties.Resources.MbxAlreadyRunning, "IMAGE Transmitter Viewer", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    CmdLineArgs = e.Args;
                    ChannelServices.RegisterChannel(new IpcClientChannel(), true);
                    // The URL must match the "IT2_Viewer" port name and "ArgHandler" URI that the
                    // first copy registers.
                    Handler h = (Handler)Activator.GetObject(typeof(Handler), "ipc://IT2_Viewer/ArgHandler");
                    //起動済み側はウインドウ作成後にチャンネルを登録するので、それまで待つ
                    for (int retry = 0; ; retry++)
                    {
                        // A RemotingException on tries 0 to 99 sleeps 100 ms and retries, about
                        // ten seconds in all; the next failure is no longer caught.
                        try
                        {
                            h.Handle(e.Args);
                            break;
                        }
                        catch (RemotingException) when (retry < 100)
                        {
                            Thread.Sleep(100);
                        }
                    }
                }

                // 終了
                // Mutex解放
                _mutex.Close();
                // Clearing it makes Application_Exit skip ReleaseMutex, since this process never
                // acquired the mutex.
                _mutex = null;
                Shutdown();
                return;
            }

            // Set before the window is built, so the first copy can read its own start arguments.
            CmdLineArgs = e.Args;

            // 初起動
            ITVMainWindow MainWindow = new ITVMainWindow();

            //別プロセスから引数を受け取るための IPC チャンネルを登録
            // 接続は同じユーザーのプロセスのみに許可する
            IDictionary channelProps = new Hashtable();
            channelProps["portName"] = "IT2_Viewer";
            channelProps["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
            channelProps["exclusiveAddressUse"] = true;
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            // Low filtering limits what is deserialized, and a string array needs no more.
            serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
            ChannelServices.RegisterChannel(new IpcServerChannel(channelProps, serverProvider), true);
            //.NET remoting を用いて、インスタンスを公開する
            RemotingServices.Marshal(new Handler(), "ArgHandler", typeof(Handler));

            // windows表示
            MainWindow.Show();
        }

        public static string[] CmdLineArgs
        {
            get; private set;
        }

        private class Handler : MarshalByRefObject
        {
            public void Handle(string[] args)
            {
                if(null != ArgsReceived) {
                    // Remoting calls arrive off the UI thread, so Invoke runs subscribers on the
                    // dispatcher; the object array passes args as one argument.
                    Application.Current.Dispatcher.Invoke(ArgsReceived, new object[] { args });
                }
            }

            public override object InitializeLifetimeService()
            {
                //消滅しない
                return null;
            }
        }
        
        /// <summary>
        /// Exitイベントで終了時の処理を行う
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // Null means this process closed the mutex after forwarding arguments, or never
            // assigned it because creation threw.
            if (null == _mutex)
            {
                return;
            }

            // ReleaseMutex comes before Close, while the handle is still open on the thread that
            // acquired it.
            _mutex.ReleaseMutex();
            _mutex.Close();
            _mutex = null;
        }
    }
}
