/*
 * Sends mail over SMTP. SendErrorInfo mails a report to a fixed recipient using built-in server
 * settings, logs any failure and never throws. SendEmailWithFile reads sender, host, port, SSL
 * flag and login from the EmailConfiguration section of Configuration.Root, decrypts the stored
 * password with FileStreamEncryption.Decrypt, optionally attaches a file, and returns whether the
 * send completed. It shows an error dialog on failure.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using log4net;
using CalteNix.Addax.Additional;
using CalteNix.Addax.Config;
using CalteNix.Addax.Helpers;

namespace CalteNix.Addax.InterfaceTools
{
    public class SendEmail
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SendEmail));

        /// <summary>
        /// The caller gets no signal of failure; problems appear only in the log.
        /// </summary>
        public static void SendErrorInfo(string emailText, string subject)
        {
            try
            {

                MailAddress from = new MailAddress("service@vendor.example", "Addax");
                MailAddress to = new MailAddress("office@vendor.example", "Addax");

                // Port 587 with EnableSsl makes SmtpClient upgrade the connection with STARTTLS.
                SmtpClient client = new SmtpClient()
                {
                    Host = "mail.vendor.example",
                    Port = 587,
                    EnableSsl = true,
                    DeliveryMethod = SmtpDeliveryMethod.Network,
                    UseDefaultCredentials = false,
                    Credentials = new NetworkCredential(@from.Address, "<SMTP_PASSWORD>")
                };

                using (MailMessage message = new MailMessage(@from, to)
                {
                    Subject = subject,
                    Body = emailText

                })
                {
                    client.Send(message);
                }
            }
            catch (Exception e)
            {
                Log.Error("Podczas próby raportowania błędu.", e);
            }
        }

        /// <summary>
        /// Returns true only after client.Send returns. Returns false when the attachment is
        /// missing or anything throws, and shows the user a message in both cases. A null filePath
        /// sends the mail without an attachment.
        /// </summary>
        public static bool SendEmailWithFile(string receiverAddress, string emailText, string subject, string filePath)
        {
            try
            {

                // The configuration values are cast to string, int and bool. A value of another
                // type makes the cast throw, and the catch below turns that into an error dialog
                // and false.
                MailAddress from =
                    new MailAddress(
                        Configuration.Root["EmailConfiguration"]["EmailAddress"].GetValue().ToString(),
                        "Addax mail");
                MailAddress to = new MailAddress(receiverAddress, "Kontrahent");

                SmtpClient client = new SmtpClient()
                {
                    Host = (string)Configuration.Root["EmailConfiguration"]["EmailServerHostAddress"].GetValue(),
                    Port = (int)Configuration.Root["EmailConfiguration"]["EmailPort"].GetValue(),
                    EnableSsl = (bool)Configuration.Root["EmailConfiguration"]["EnableSsl"].GetValue(),
                    DeliveryMethod = SmtpDeliveryMethod.Network,
                    UseDefaultCredentials = false,
                    Credentials = new NetworkCredential((string)Configuration.Root["EmailConfiguration"]["EmailLogin"].GetValue(), FileStreamEncryption.Decrypt((string)Configuration.Root["EmailConfiguration"]["EmailPassword"].GetValue()))
                };

                using (MailMessage message = new MailMessage(@from, to)
                {
                    Subject = subject,
                    Body = emailText

                })
                {
                    // Asks the server for a delivery status notice on success, which only takes
                    // effect if the server supports DSN.
                    message.DeliveryNotificationOptions = DeliveryNotificationOptions.OnSuccess;

                    if (filePath != null)
                    {
                        // Checked before anything is sent, so a vanished file aborts the whole
                        // mail rather than sending it without the attachment.
                        if (!File.Exists(filePath))
                        {
                            InteractionHelper.ShowErrorMessage(
                                "Nie odnaleziono pliku: " + filePath +
                                " Wiadomość e-mail nie została wysłana");
                            return false;
                        }

                        // The file is attached as generic binary whatever its extension. Its name
                        // comes from the path.
                        Attachment data = new Attachment(filePath, MediaTypeNames.Application.Octet);

                        // Copies the file's creation, write and access times into the
                        // Content-Disposition header of the attachment.
                        ContentDisposition disposition = data.ContentDisposition;
                        disposition.CreationDate = File.GetCreationTime(filePath);
                        disposition.ModificationDate = File.GetLastWriteTime(filePath);
                        disposition.ReadDate = File.GetLastAccessTime(filePath);

                        message.Attachments.Add(data);
                    }

                    client.Send(message);
                }
                return true;
            }
            catch (Exception e)
            {
                Log.Error("Podczas próby raportowania błędu.", e);
                // e.Message is shown to the user, while the full exception goes to the log.
                InteractionHelper.ShowErrorMessage("Błąd podczas wysyłania wiadomości e-mail: " + e.Message + " \n" +
                                                   "Wiadomość e-mail nie została wysłana");
                return false;
            }
        }
    }
}
