/*
 * Routes the extractor's log calls through one shared gateway and collects selected messages for a
 * summary email. Every LogX helper funnels into Log(school, type, message, send_email), which
 * raises OnLogMessage for whatever subscribers are attached and, when asked, appends the text to
 * an in-memory list. That list persists across calls until ResetEmailNotifications replaces it,
 * and SendEmail turns its contents into one message sent with the school's SMTP settings. The
 * gateway writes no output itself; console, file and Frog output are reached through the
 * sub-gateway accessors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Settings;
using FrogExtractorLibrary.Diagnostics;
using FrogExtractorLibrary.Logs.Console;
using FrogExtractorLibrary.Logs.Frog;
using FrogExtractorLibrary.Logs.File;
using System.Net.Mail;

namespace FrogExtractorLibrary.Logs
{
    public class LogsGateway
    {

        private static LogsGateway instance;
        private Controller controller;
        /// <summary>
        /// Text of messages logged with send_email set, in logging order; only the text is kept,
        /// not the school or type, and it is shared by every school that logs through this
        /// instance.
        /// </summary>
        private List<string> email_messages = new List<string>();

        private LogsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Provides a single instance for this gateway.
        /// </summary>
        public static LogsGateway Instance(Controller controller)
        {
            // The first controller passed is kept; later calls return the existing gateway even
            // when they pass a different controller.
            if (LogsGateway.instance == null)
            {
                LogsGateway.instance = new LogsGateway(controller);
            }
            return LogsGateway.instance;
        }

        /// <summary>
        /// Gets the console gateway.
        /// </summary>
        public ConsoleGateway ConsoleGateway()
        {
            // Each accessor returns the sub-gateway's own shared instance, handing it this
            // gateway's controller.
            return Console.ConsoleGateway.Instance(this.controller);
        }

        /// <summary>
        /// Gets the file gateway.
        /// </summary>
        public FileGateway FileGateway()
        {
            return File.FileGateway.Instance(this.controller);
        }

        /// <summary>
        /// Gets the Frog gateway.
        /// </summary>
        public Frog.FrogGateway FrogGateway()
        {
            return Frog.FrogGateway.Instance(this.controller);
        }

        /// <summary>
        /// Logs a normal message.
        /// </summary>
        public void LogInfo(School school, string message)
        {
            this.Log(school, LogType.Info, message);
        }

        /// <summary>
        /// Logs a line made of the given string repeated.
        /// </summary>
        public void LogLine(School school, String str)
        {
            string message = string.Empty;
            // Repeats str 60 times, e.g. "-" gives 60 dashes and "ab" gives 120 characters; an
            // empty str gives an empty message, which is still logged at Info.
            for (int i = 0; i < 60; i++)
                message += str;
            this.Log(school, LogType.Info, message);
        }

        /// <summary>
        /// Logs a debugging message.
        /// </summary>
        public void LogDebug(School school, string message)
        {
            this.Log(school, LogType.Debug, message);
        }

        /// <summary>
        /// Logs a debugging message.
        /// </summary>
        public void LogDebug(School school, string message, bool send_email)
        {
            this.Log(school, LogType.Debug, message, send_email);
        }

        /// <summary>
        /// Logs a code message.
        /// </summary>
        public void LogCode(School school, string message)
        {
            this.Log(school, LogType.Code, message);
        }

        /// <summary>
        /// Logs a warning message.
        /// </summary>
        public void LogWarn(School school, string message)
        {
            this.Log(school, LogType.Warning, message);
        }

        /// <summary>
        /// Logs a user message.
        /// </summary>
        public void LogUsername(School school, string message)
        {
            this.Log(school, LogType.Username, message, false);
        }

        /// <summary>
        /// Logs a user message.
        /// </summary>
        public void LogUsername(School school, string message, bool send_email)
        {
            this.Log(school, LogType.Username, message, send_email);
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        public void LogError(School school, string message)
        {
            this.Log(school, LogType.Error, message);
        }

        /// <summary>
        /// Logs an error exception.
        /// </summary>
        public void Log(School school, Exception exception)
        {
            // Only the top-level message is logged, at Error; the stack trace and any inner
            // exception are dropped, and nothing is queued for email.
            this.Log(school, LogType.Error, exception.Message);
        }

        /// <summary>
        /// Logs a custom message.
        /// </summary>
        public void Log(School school, LogType type, string message)
        {
            this.Log(school, type, message, false);
        }

        /// <summary>
        /// Subscribers receive every message whatever its type; the school argument can be null, as
        /// the schools and settings gateways log with no school.
        /// </summary>
        public delegate void LogMessageEventHandler(School school, LogType type, string message);
        public event LogMessageEventHandler OnLogMessage;

        /// <summary>
        /// Logs a custom message.
        /// </summary>
        public void Log(School school, LogType type, string message, bool send_email)
        {
            // The event is raised before queuing, so subscribers see the message even when it is
            // also kept for email.
            NotifyLogMessageEvent(school, type, message);
            if (send_email)
            {
                email_messages.Add(message);
            }
        }

        public void ResetEmailNotifications()
        {
            // Replaces the list rather than clearing it; call this between runs, because SendEmail
            // leaves queued messages in place and a second call would send them again.
            email_messages = new List<string>();
        }

        /// <summary>
        /// Sends all emails that have been collected through out the extract to the schools email.
        /// </summary>
        public void SendEmail(School school)
        {
            try
            {
                // Each branch reports its outcome through LogInfo without queuing, so these status
                // lines never end up in the email body.
                if (school.Settings.Email.SendEmails)
                {
                    if (email_messages.Count > 0)
                    {
                        this.LogInfo(school, "Sending a new email to: " + school.Settings.Email.To);                        

                        // From and To come straight from the school's email settings; a malformed
                        // address makes the constructor throw, and the catch below turns that into
                        // an error log.
                        using (MailMessage message = new MailMessage(school.Settings.Email.From, school.Settings.Email.To))
                        {
                            message.Subject = "Updates From Frog Extractor";
                            message.Body = "These are the latest updates from the Frog Extractor for users that have not been extracted to Frog.";
                            message.Body += System.Environment.NewLine + System.Environment.NewLine;
                            foreach (String msg in email_messages)
                            {
                                // The body is a fixed header, a blank line, then one queued
                                // message per line; e.g. two messages give header, empty line,
                                // first message, second message.
                                message.Body += msg + System.Environment.NewLine;
                            }

                            using (SmtpClient client = new SmtpClient())
                            {
                                client.Port = school.Settings.Email.Port;
                                client.EnableSsl = school.Settings.Email.UseSSL;
                                client.DeliveryMethod = SmtpDeliveryMethod.Network;
                                client.UseDefaultCredentials = false;
                                client.Host = school.Settings.Email.Host;
                                // The stored password is decrypted just before use and passed only
                                // to the credential object; default credentials were switched off
                                // above so these are used.
                                string password = school.Settings.Email.Decrypt(school.Settings.Email.Password);
                                client.Credentials = new System.Net.NetworkCredential(school.Settings.Email.Username, password);
                                client.Send(message);
                            }
                        }

                        this.LogInfo(school, "Email sent.");
                    }
                    else
                    {
                        this.LogInfo(school, "No messages to email.");
                    }
                }
                else
                {
                    this.LogInfo(school, "Emails not configured.");
                }
                
            }
            catch (System.Exception exception)
            {
                // Any failure, from building the message to the SMTP send, is logged rather than
                // rethrown, so the caller carries on; only one level of inner exception is
                // reported.
                this.LogError(school, "Email error: " + exception.Message);
                if (exception.InnerException != null)
                    this.LogError(school, "Email inner exception: " + exception.InnerException.Message);
            }
        }

        private void NotifyLogMessageEvent(School school, LogType type, string message)
        {
            // With no subscribers the message goes nowhere; the null check avoids invoking an
            // empty delegate.
            if (OnLogMessage != null)
                OnLogMessage(school, type, message);
        }
    }
}
