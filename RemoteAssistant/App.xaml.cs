/*
 * Keeps one running copy of the program per machine through a named global mutex, and passes the
 * command-line arguments of any later start to that copy. The first copy builds the main window,
 * then publishes a Handler object on an IPC channel. A later copy with arguments connects to that
 * channel and calls Handler.Handle, which raises ArgsReceived on the first copy's UI thread. The
 * mutex field is shared with Application_Exit, which releases it only in the copy that owns it.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows;
using System.Windows.Resources;
using System.Windows.Interop;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;

using System.Runtime.InteropServices;
using RemoteAssistant.Properties;

namespace RemoteAssistant
{
	/// <summary>
	/// Логика взаимодействия для App.xaml
	/// </summary>
	public partial class App : Application
	{
		private static Mutex _mutex = null;
		public delegate void ArgsReceivedEventHandler(String[] args);
		public static event ArgsReceivedEventHandler ArgsReceived;
		public static String[] CmdLineArgs { get; private set; } = null;

		private void Application_Startup(object sender, StartupEventArgs e)
		{
			try
			{
				_mutex = new Mutex(false, "Global\\PENTAXCameraController");
			}
			catch (ApplicationException)
			{
				MessageBox.Show(RemoteAssistant.Properties.Resources.MbxAlreadyRunning,
					"IMAGE Transmitter 2", MessageBoxButton.OK, MessageBoxImage.Information);
				Shutdown();
				return;
			}

			// If app is already running, awakes only the first instance
			if (!_mutex.WaitOne(0, false))
			{
				if (e.Args.Length == 0)
				{
					// End application: another app already started
					MessageBox.Show(RemoteAssistant.Properties.Resources.MbxAlreadyRunning,
						"IMAGE Transmitter 2", MessageBoxButton.OK, MessageBoxImage.Information);
				}
				else
				{
					// Handle command line arguments
					CmdLineArgs = e.Args;
					IpcClientChannel channel = new IpcClientChannel();
					ChannelServices.RegisterChannel(channel, true);
					// GetObject only builds a proxy; a missing server shows up as a
					// RemotingException on the first Handle call.
					var handler = (Handler)Activator.GetObject(typeof(Handler),
						"ipc://IMAGE_Transmitter_2/ArgHandler");
					// The first instance registers its channel only after it has built its window,
					// so a start in between waits for it, for up to ten seconds.
					for (int retry = 0; ; retry++)
					{
						try
						{
							handler.Handle(e.Args);
							break;
						}
						catch (RemotingException) when (retry < 100)
						{
							Thread.Sleep(100);
						}
					}
				}
				// This copy never owned the mutex, so it is closed without ReleaseMutex and nulled
				// so Application_Exit skips the release.
				_mutex.Close();
				_mutex = null;
				Shutdown();   // End application
			}
			else
			{
				// Perform command line arguments
				CmdLineArgs = e.Args;
				var mw = new MainWindow();

				// Init IPC
				var channelProps = new Hashtable();
				channelProps["portName"] = "IMAGE_Transmitter_2";
				// The exclusive flag keeps another process from opening the same port name.
				channelProps["exclusiveAddressUse"] = true;
				using (var identity = WindowsIdentity.GetCurrent())
				{
					// Limits connections to the account running this copy.
					channelProps["authorizedGroup"] = identity.Name;
				}
				var serverProvider = new BinaryServerFormatterSinkProvider();
				// Low filtering still deserializes the plain string arrays that Handle takes.
				serverProvider.TypeFilterLevel = TypeFilterLevel.Low;
				IpcServerChannel channel = new IpcServerChannel(channelProps, serverProvider);
				ChannelServices.RegisterChannel(channel, true);
				// Publishes one shared instance at the URI the client side asks for.
				RemotingServices.Marshal(new Handler(),
						"ArgHandler", typeof(Handler));

				// Run application
				try
				{
					mw.Show();
				}
				catch (Exception ex)
				{
					System.Windows.MessageBox.Show(ex.ToString(),
						"IMAGE Transmitter 2", MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
		}

		private void Application_Exit(object sender, ExitEventArgs e)
		{
			if (_mutex == null) return;

			_mutex.ReleaseMutex();
			_mutex.Close();
			_mutex = null;
		}

		private class Handler : MarshalByRefObject
		{
			public void Handle(string[] args)
			{
				if (ArgsReceived != null)
					App.Current.Dispatcher.Invoke(ArgsReceived, new string[][] { args });
			}
			/// <summary>
			/// A null lease keeps the published object alive for the life of the process.
			/// </summary>
			public override object InitializeLifetimeService() { return null; }
		}
	}
}
