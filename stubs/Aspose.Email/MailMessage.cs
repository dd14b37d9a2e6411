/*
 * Stand-in for Aspose.Email's MIME message, licence and load options (namespace Aspose.Email), plus the
 * few other Aspose namespaces the project imports. MailMessage wraps a MimeKit MimeMessage; Save writes
 * its MIME. License does nothing: the stand-in has no evaluation mode.
 */
using System.IO;
using MimeKit;

namespace Aspose.Email
{
    public class MailMessage
    {
        internal readonly MimeMessage Mime;
        internal MailMessage(MimeMessage mime) { Mime = mime; }
        public static MailMessage Load(Stream stream) => new MailMessage(MimeMessage.Load(stream));
        /// <summary>True for an unsent message (header X-Unsent: 1).</summary>
        public bool IsDraft => Mime.Headers["X-Unsent"] == "1";
        public void Save(Stream stream) => Mime.WriteTo(stream);
    }

    public class License { public void SetLicense(Stream stream) { } }

    public class LoadOptions { }
    public class MsgLoadOptions : LoadOptions { }
    /// <summary>TNEF parts (winmail.dat) are never decoded, so they are always kept as attachments.</summary>
    public class EmlLoadOptions : LoadOptions { public bool PreserveTnefAttachments { get; set; } }
}

namespace Aspose.Email.Calendar { public enum AppointmentSaveFormat { Ics } }

namespace Aspose.Email.Clients.Imap
{
    /// <summary>Only held and handed out by the project (CImapToO365SourceConnection); nothing calls into it.</summary>
    public class ImapClient { }
}

// Imported by the project without any member used; each needs a type to exist in the assembly.
namespace Aspose.Email.Mime { internal static class NamespaceMarker { } }
namespace Aspose.Email.Outlook { internal static class NamespaceMarker { } }
namespace Aspose.Email.Exchange { internal static class NamespaceMarker { } }
