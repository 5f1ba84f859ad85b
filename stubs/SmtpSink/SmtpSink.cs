// Stand-in SMTP server for the notification mail of SyveTia.Automap (SmtpClient through
// SyveTia.Common's EmailNotify). It listens on 127.0.0.1, accepts every sender and recipient, and
// writes each message it receives, as sent, to <dir>/<n>.eml; a line "received <file> from <sender>
// to <recipients>" goes to standard output. Commands: EHLO, HELO, MAIL, RCPT, DATA, RSET, NOOP, QUIT.
//
// Usage: SmtpSink [--port 2525] [--dir smtp-mail]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SmtpSink
{
    static class Program
    {
        static readonly object sLock = new object();
        static int sCount;

        static int Main(string[] args)
        {
            int port = 2525;
            string dir = "smtp-mail";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                else if (args[i] == "--dir")
                    dir = args[i + 1];
                else
                {
                    Console.Error.WriteLine("usage: SmtpSink [--port 2525] [--dir smtp-mail]");
                    return 2;
                }
            }
            Directory.CreateDirectory(dir);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:{0}, mail in {1}", port, Path.GetFullPath(dir));
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(() => Serve(client, dir));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        static void Serve(TcpClient client, string dir)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
                StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));
                writer.NewLine = "\r\n";
                writer.AutoFlush = true;
                writer.WriteLine("220 127.0.0.1 SMTP sink ready");

                string sender = null;
                List<string> recipients = new List<string>();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    // Only 8BITMIME is offered, so commands such as STARTTLS or AUTH get the 502
                    // reply at the end of this chain; a full SMTP server may offer and accept
                    // them.
                    if (verb == "EHLO")
                    {
                        writer.WriteLine("250-127.0.0.1");
                        writer.WriteLine("250 8BITMIME");
                    }
                    else if (verb == "HELO" || verb == "NOOP")
                        writer.WriteLine("250 OK");
                    else if (verb == "MAIL")
                    {
                        // Any sender is taken without checks, even before HELO or EHLO, and later
                        // every recipient is accepted too; a real server may refuse such commands.
                        sender = Address(line);
                        recipients.Clear();
                        writer.WriteLine("250 OK");
                    }
                    else if (verb == "RCPT")
                    {
                        if (sender == null)
                        {
                            writer.WriteLine("503 MAIL first");
                            continue;
                        }
                        recipients.Add(Address(line));
                        writer.WriteLine("250 OK");
                    }
                    else if (verb == "DATA")
                    {
                        if (recipients.Count == 0)
                        {
                            writer.WriteLine("503 RCPT first");
                            continue;
                        }
                        writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                        StringBuilder message = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".")
                        {
                            // A leading dot added by the client for transparency is taken off.
                            message.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                        }
                        // The message is saved exactly as the client sent it; an SMTP server that
                        // accepts mail adds a Received trace header at the top, which this sink
                        // does not.
                        string file = Save(dir, message.ToString());
                        Console.WriteLine("received {0} from {1} to {2}", file, sender, string.Join(", ", recipients.ToArray()));
                        sender = null;
                        recipients.Clear();
                        writer.WriteLine("250 OK queued");
                    }
                    else if (verb == "RSET")
                    {
                        sender = null;
                        recipients.Clear();
                        writer.WriteLine("250 OK");
                    }
                    else if (verb == "QUIT")
                    {
                        writer.WriteLine("221 Bye");
                        break;
                    }
                    else
                        writer.WriteLine("502 Command not implemented");
                }
            }
        }

        static string Address(string line)
        {
            int open = line.IndexOf('<');
            int close = line.IndexOf('>', open + 1);
            return (open >= 0 && close > open) ? line.Substring(open + 1, close - open - 1) : line.Substring(line.IndexOf(':') + 1).Trim();
        }

        static string Save(string dir, string message)
        {
            lock (sLock)
            {
                string file;
                do
                {
                    sCount++;
                    file = Path.Combine(dir, sCount + ".eml");
                } while (File.Exists(file));
                File.WriteAllText(file, message, new UTF8Encoding(false));
                return file;
            }
        }
    }
}
