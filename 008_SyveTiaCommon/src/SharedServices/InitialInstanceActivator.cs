using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SyveTia.Common.Windows;

namespace SyveTia.Common.SharedServices
{
	/// <summary>
	/// Called in the first instance, on its UI thread, with the arguments another instance was
	/// started with.
	/// </summary>
	public delegate object OtherInstanceCallback(string[] args);

	/// <summary>
	/// Keeps one instance of a program per user. The first instance holds a lock file and listens
	/// on a loopback port that it writes beside the lock; a later instance hands its arguments to
	/// that port and is told to exit.
	/// </summary>
	public static class InitialInstanceActivator
	{
		private static FileLockClass smInstanceLock;
		private static TcpListener smListener;

		/// <summary>
		/// Returns true when another instance is running and has been given args; false when this
		/// is the first instance, which from now on receives the arguments of later ones.
		/// </summary>
		public static bool Activate(ApplicationContext context, OtherInstanceCallback callback, string[] args)
		{
			object response;
			return Activate(context, callback, args, out response);
		}

		/// <summary>
		/// As Activate, and when another instance took args, response is what its callback returned
		/// (as text), or null.
		/// </summary>
		public static bool Activate(ApplicationContext context, OtherInstanceCallback callback, string[] args, out object response)
		{
			response = null;
			string name = string.Format("{0}-{1}", System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath), Environment.UserName);
			string directory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "SyveTia.locks");
			string lockPath = System.IO.Path.Combine(directory, name + ".instance.lock");
			string portPath = System.IO.Path.Combine(directory, name + ".instance.port");

			try
			{
				smInstanceLock = new FileLockClass(lockPath, TimeSpan.Zero);
			}
			catch (TimeoutException)
			{
				return SendToFirstInstance(portPath, args, out response);
			}

			smListener = new TcpListener(IPAddress.Loopback, 0);
			smListener.Start();
			System.IO.File.WriteAllText(portPath, ((IPEndPoint)smListener.LocalEndpoint).Port.ToString());

			Thread listenThread = new Thread(delegate() { Listen(context, callback); });
			listenThread.IsBackground = true;
			listenThread.Start();
			return false;
		}

		private static bool SendToFirstInstance(string portPath, string[] args, out object response)
		{
			response = null;
			try
			{
				int port = int.Parse(System.IO.File.ReadAllText(portPath).Trim());
				using (TcpClient client = new TcpClient())
				{
					client.Connect(IPAddress.Loopback, port);
					NetworkStream stream = client.GetStream();
					StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));
					foreach (string arg in args ?? new string[0])
					{
						// A file goes by its full path, since the first instance may run in another folder.
						string value = System.IO.File.Exists(arg) ? System.IO.Path.GetFullPath(arg) : arg;
						writer.WriteLine(Convert.ToBase64String(Encoding.UTF8.GetBytes(value)));
					}
					// A "." line (no Base64 text) ends the arguments; the answer is one line, empty for none.
					writer.WriteLine(".");
					writer.Flush();
					string answer = new StreamReader(stream, Encoding.UTF8).ReadLine();
					if (!string.IsNullOrEmpty(answer))
					{
						response = Encoding.UTF8.GetString(Convert.FromBase64String(answer));
					}
				}
				return true;
			}
			catch (Exception)
			{
				// The first instance cannot be reached; this one starts on its own.
				return false;
			}
		}

		private static void Listen(ApplicationContext context, OtherInstanceCallback callback)
		{
			while (true)
			{
				try
				{
					using (TcpClient client = smListener.AcceptTcpClient())
					{
						NetworkStream stream = client.GetStream();
						StreamReader reader = new StreamReader(stream, Encoding.UTF8);
						System.Collections.Generic.List<string> received = new System.Collections.Generic.List<string>();
						string line;
						while ((line = reader.ReadLine()) != null && line != ".")
						{
							received.Add(Encoding.UTF8.GetString(Convert.FromBase64String(line)));
						}
						string[] args = received.ToArray();

						// The callback runs on the UI thread; its answer goes back to the caller.
						object response = null;
						Form mainForm = context.MainForm;
						if (mainForm != null && mainForm.IsHandleCreated)
						{
							// Without a callback the first instance's window is brought forward.
							response = callback == null ? mainForm.Invoke(new MethodInvoker(mainForm.Activate)) : mainForm.Invoke(callback, new object[] { args });
						}
						StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));
						writer.WriteLine(response == null ? string.Empty : Convert.ToBase64String(Encoding.UTF8.GetBytes(response.ToString())));
						writer.Flush();
					}
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
