/*
 * Tests the actions an NG report triggers and the dialog that configures them. Each test builds a
 * Window whose settings lambda enables one action, then drives it in one of two ways: feeding
 * failures straight into Logic.PingResult through ReportFailure, or clicking through the alert
 * dialog. It then checks the outcome in open forms, stored settings, the log file, a mail caught
 * by a local SMTP listener, or a file written by a script.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace SentinelGuard.Tests
{
    public class AlertTests
    {
        /// <summary>
        /// Reports a failed ping of 127.0.0.1 as the pinging thread does.
        /// </summary>
        private static void ReportFailure(Window window)
        {
            // Window.Logic is passed as the sender, as the pinging thread would pass it, and
            // "TimedOut" is the message the popup and mail tests later expect to see.
            window.Logic.PingResult(window.Logic, new PingResultEventArg(EPingResult.Failure, "TimedOut", window.Target()));
        }

        [Fact]
        public void NGReportsShowReadablePopupsThatCloseThemselves()
        {
            // NoRepeat is turned off so each of the three failures makes its own popup; with
            // NoRepeat only the first failure of a run would be reported.
            using var window = new Window(data =>
            {
                data.NGAlert.Popup = true;
                data.NGAlert.PopupTime = 1000;
                data.NGAlert.NoRepeat = false;
            });
            ReportFailure(window);
            ReportFailure(window);
            ReportFailure(window);

            var popups = window.OpenForms().Where(f => f.Name == "FormPopup").ToArray();
            Assert.Equal(3, popups.Length);
            Assert.True(window.Do(() => popups[0].TopMost));
            // The first line of the popup's label is skipped; the other four, trimmed, must be
            // domain, IP, result and message in that order.
            Assert.Equal(new[] { "localhost", "127.0.0.1", "Failure", "TimedOut" }, window.Do(() => popups[0].Controls[0].Text).Split('\n').Skip(1).Select(s => s.Trim()));
            var bounds = window.Do(() => popups.Select(p => p.Bounds).ToArray());
            // Each newer popup must sit wholly above the one before it: the third's bottom is at
            // or above the second's top, and the second's bottom at or above the first's top. The
            // bounds are printed if this fails.
            Assert.True(bounds[2].Bottom <= bounds[1].Top && bounds[1].Bottom <= bounds[0].Top, string.Join(" ", bounds));
            // With PopupTime at 1000 ms, all three popups should close on their own well within
            // the 10000 ms wait.
            Window.Until(() => !window.OpenForms().Intersect(popups).Any(), 10000);
        }

        [Fact]
        public void TheAlertDialogRefusesAShortPopupTimeAndStoresItsFields()
        {
            using var window = new Window();
            window.ClickLater("buttonNGAlert");
            var dialog = window.Dialog("FormAlert");
            Assert.False(window.Do(() => window.Find<CheckBox>("cbSendMail", dialog).Enabled), "mail stays locked without a licence");
            window.Do(() =>
            {
                // 999 must be refused, while 2000 is accepted further down.
                window.Find<TextBox>("editPopupTime", dialog).Text = "999";
                window.Find<TextBox>("editUntilCounter", dialog).Text = "3";
                window.Find<CheckBox>("cbNoRepeat", dialog).Checked = false;
            });
            window.ClickLater("buttonOk", dialog);
            // The refusal shows a message box and leaves FormAlert open; the stored PopupTime
            // keeps its earlier 3000.
            var message = window.Dialog("MessageBoxForm");
            window.Do(() => message.Close());
            Assert.Contains(dialog, window.OpenForms());
            Assert.Equal(3000, window.Settings().Data.NGAlert.PopupTime);

            window.Do(() => window.Find<TextBox>("editPopupTime", dialog).Text = "2000");
            window.Click("buttonOk", dialog);
            Window.Until(() => !window.OpenForms().Contains(dialog));
            var alert = window.Settings().Data.NGAlert;
            // All three edited fields are saved together only once OK succeeds.
            Assert.Equal((2000, 3, false), (alert.PopupTime, alert.UntilCounter, alert.NoRepeat));
        }

        [Fact]
        public void PlayingAMissingSoundFileIsLoggedAndKeepsTheDialogOpen()
        {
            // The sound file is never created, so playing it has to fail.
            var missing = Path.Combine(Window.Root, "missing.wav");
            using var window = new Window(data => data.NGAlert.SoundFile = missing);
            window.ClickLater("buttonNGAlert");
            var dialog = window.Dialog("FormAlert");
            window.Click("buttonSoundPlay", dialog);

            // The failure is expected in the application log under
            // config/<Company>/SentinelGuard/logs, naming the missing file.
            var log = Path.Combine(Window.Root, "config", window.Company, "SentinelGuard", "logs", "SentinelGuard.log");
            Assert.Contains("missing.wav", File.ReadAllText(log));
            Assert.Contains(dialog, window.OpenForms());
            window.Click("buttonCancel", dialog);
            Window.Until(() => !window.OpenForms().Contains(dialog));
        }

        /// <summary>
        /// A one-message SMTP server on 127.0.0.1 that hands back what DATA carried.
        /// </summary>
        private static async Task<string> ReceiveMail(TcpListener listener)
        {
            // Greets with 220 and answers 250 to every command except two: DATA gets 354, and QUIT
            // gets 221 and ends the session. The lines between DATA and a lone "." are collected
            // as the result.
            using var client = await listener.AcceptTcpClientAsync();
            using var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            // SMTP needs CRLF line ends. AutoFlush sends each reply at once, because the client
            // waits for it before it goes on.
            var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
            var data = new StringBuilder();
            var inData = false;
            await writer.WriteLineAsync("220 localhost");
            // The loop ends on QUIT, or when the client closes the connection and ReadLineAsync
            // gives null.
            for (var line = await reader.ReadLineAsync(); line != null; line = await reader.ReadLineAsync())
            {
                if (inData)
                {
                    if (line == ".")
                    {
                        inData = false;
                        await writer.WriteLineAsync("250 queued");
                    }
                    else data.AppendLine(line);
                }
                else if (line.StartsWith("DATA"))
                {
                    inData = true;
                    await writer.WriteLineAsync("354 go ahead");
                }
                else if (line.StartsWith("QUIT"))
                {
                    await writer.WriteLineAsync("221 bye");
                    break;
                }
                else await writer.WriteLineAsync("250 OK");
            }
            return data.ToString();
        }

        [Fact]
        public void AnNGReportMailsTheFilledTemplate()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for
            // Smtp.Port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Accepting starts before the failure is reported, so the listener is already waiting
            // when the mail is sent.
            var mail = ReceiveMail(listener);
            using var window = new Window(data =>
            {
                data.NGAlert.SendMail = true;
                data.NGAlert.MailAddress = "ops@example.com";
                data.Smtp.SmtpServer = "127.0.0.1";
                data.Smtp.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                data.Smtp.EnableSsl = false;
                data.Smtp.FromAddress = "guard@example.com";
                // The expected "Field   : value" lines come from this template, filled in with the
                // target node's domain, IP and note and the report's result and message.
                data.Smtp.NgTemplate = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Files", "mail_template.txt");
            });
            ReportFailure(window);

            // The listener is stopped only after the mail has arrived or 30 s have passed.
            Assert.True(mail.Wait(30000));
            listener.Stop();
            Assert.Contains("To: ops@example.com", mail.Result);
            foreach (var line in new[] { "Domain  : localhost", "IP      : 127.0.0.1", "Status  : Failure", "Note    : first", "Message : TimedOut" })
            {
                Assert.Contains(line, mail.Result);
            }
        }

        [Fact]
        public void AnNGReportRunsTheProgram()
        {
            var script = Path.Combine(Window.Root, "alert.sh");
            var marker = Path.Combine(Window.Root, "alert.txt");
            // The script writes its first argument to the file named by its second. Because echo
            // adds a newline, the marker reads "NG\n".
            File.WriteAllText(script, "#!/bin/sh\necho \"$1\" > \"$2\"\n");
            // Needs a Unix-like system with sh and chmod so the script can be run directly.
            Process.Start("chmod", $"+x \"{script}\"").WaitForExit();
            using var window = new Window(data =>
            {
                data.NGAlert.ExecuteProgram = true;
                data.NGAlert.ExecuteFile = script;
                // ExecuteOption supplies $1 = NG and $2 = the quoted marker path.
                data.NGAlert.ExecuteOption = $"NG \"{marker}\"";
                data.NGAlert.ExecuteDirectory = Window.Root;
            });
            ReportFailure(window);

            // Polls because the program runs apart from the test and finishes later.
            Window.Until(() => File.Exists(marker) && File.ReadAllText(marker) == "NG\n");
        }
    }
}
