// Stand-in for the names of the MIME library that TalraLio.cs and SaveostpstOptions.cs call
// (namespace MimeKitLite), which no package registry serves. It keeps only the members those
// callers use and hands the real parsing and writing of MIME to the NuGet package MimeKit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MK = MimeKit;

namespace MimeKitLite
{
    public enum MediaType_enum
    {
        Multipart_mixed, Application_octet_stream, Text_plain, Text_html
    }

    public enum ContentDisposition_enum
    {
        Attachment, Inline
    }

    public enum ContentTransferEncoding_enum
    {
        Base64, QuotedPrintable
    }

    /// <summary>A message: a tree of entities under MainEntity, read from or written to a file.</summary>
    public class Mime
    {
        public Mime()
        {
            MainEntity = new MimeEntity();
        }

        public MimeEntity MainEntity { get; private set; }

        /// <summary>
        /// Reads a message file. MimeKit skips a leading mbox "From " separator line. A file it
        /// cannot read as a message (empty, or text without headers) gives an empty main entity;
        /// a missing file still throws.
        /// </summary>
        public static Mime Parse(string path)
        {
            MK.MimeMessage message;
            try
            {
                message = MK.MimeMessage.Load(path);
            }
            catch (FormatException)
            {
                return new Mime();
            }
            return new Mime { MainEntity = new MimeEntity(message.Headers, message.Body) };
        }

        /// <summary>The main entity first, then every entity below it, depth-first.</summary>
        public MimeEntity[] MimeEntities
        {
            get
            {
                var list = new List<MimeEntity>();
                MainEntity.Collect(list);
                return list.ToArray();
            }
        }

        public MimeEntity[] Attachments => MimeEntities.Where(e => e.HasFileName).ToArray();

        public string BodyText => Body(MediaType_enum.Text_plain);

        public string BodyHtml => Body(MediaType_enum.Text_html);

        public void ToFile(string path)
        {
            var message = new MK.MimeMessage();
            var main = MainEntity;
            // MimeKit's new message carries an empty From and Subject and the current date;
            // only what the main entity sets is kept.
            message.Headers.Remove(MK.HeaderId.From);
            message.Headers.Remove(MK.HeaderId.Subject);
            message.Headers.Remove(MK.HeaderId.Date);
            Copy(main.From, message.From);
            Copy(main.To, message.To);
            Copy(main.Cc, message.Cc);
            Copy(main.Bcc, message.Bcc);
            if (main.Subject != null)
            {
                message.Subject = main.Subject;
            }
            if (main.Date != default(DateTime))
            {
                message.Date = new DateTimeOffset(main.Date);
            }
            message.Body = main.ToMimeKit();
            message.WriteTo(path);
        }

        private string Body(MediaType_enum type)
        {
            return MimeEntities
                .Where(e => e.ContentType == type && !e.HasFileName
                    && e.ContentDisposition != ContentDisposition_enum.Attachment)
                .Select(e => e.DataText)
                .FirstOrDefault();
        }

        private static void Copy(AddressList from, MK.InternetAddressList to)
        {
            if (from == null)
            {
                return;
            }
            foreach (var address in from)
            {
                // The address text may also be "Name <addr>"; text that is no address is left out.
                MK.MailboxAddress mailbox;
                if (MK.MailboxAddress.TryParse(address.EmailAddress, out mailbox))
                {
                    if (address.DisplayName != "")
                    {
                        mailbox.Name = address.DisplayName;
                    }
                    to.Add(mailbox);
                }
            }
        }
    }

    /// <summary>
    /// One MIME entity. A parsed one reads its own headers and content from MimeKit; a new one
    /// holds what is set on it until Mime.ToFile turns it into MimeKit objects.
    /// </summary>
    public class MimeEntity
    {
        private readonly MK.MimeEntity source;
        private byte[] data;
        private MediaType_enum? contentType;
        private ContentDisposition_enum? disposition;
        private ContentTransferEncoding_enum? encoding;

        internal MimeEntity()
        {
        }

        internal MimeEntity(MK.HeaderList headers, MK.MimeEntity entity)
        {
            source = entity;
            From = Addresses(headers, MK.HeaderId.From);
            To = Addresses(headers, MK.HeaderId.To);
            Cc = Addresses(headers, MK.HeaderId.Cc);
            Bcc = Addresses(headers, MK.HeaderId.Bcc);
            Subject = headers[MK.HeaderId.Subject];
            DateTimeOffset date;
            Date = headers.Contains(MK.HeaderId.Date)
                && MK.Utils.DateUtils.TryParse(headers[MK.HeaderId.Date], out date)
                ? date.LocalDateTime : default(DateTime);
            var type = entity.ContentType;
            contentType = entity is MK.Multipart ? MediaType_enum.Multipart_mixed
                : type.IsMimeType("text", "plain") ? MediaType_enum.Text_plain
                : type.IsMimeType("text", "html") ? MediaType_enum.Text_html
                : MediaType_enum.Application_octet_stream;
            ContentType_Name = type.Name;
            ContentDisposition_FileName = entity.ContentDisposition?.FileName;
            disposition = entity.ContentDisposition == null ? (ContentDisposition_enum?)null
                : entity.ContentDisposition.IsAttachment ? ContentDisposition_enum.Attachment
                : ContentDisposition_enum.Inline;
            var cte = (entity as MK.MimePart)?.ContentTransferEncoding;
            encoding = cte == MK.ContentEncoding.Base64 ? ContentTransferEncoding_enum.Base64
                : cte == MK.ContentEncoding.QuotedPrintable ? ContentTransferEncoding_enum.QuotedPrintable
                : (ContentTransferEncoding_enum?)null;
            foreach (var child in (entity as MK.Multipart) ?? Enumerable.Empty<MK.MimeEntity>())
            {
                ChildEntities.Append(new MimeEntity(child.Headers, child));
            }
        }

        /// <summary>Addresses of this entity's own headers; null where it has no such header.</summary>
        public AddressList From { get; set; }
        public AddressList To { get; set; }
        public AddressList Cc { get; set; }
        public AddressList Bcc { get; set; }
        public string Subject { get; set; }
        /// <summary>Local time of the Date header; default(DateTime) where there is no usable one.</summary>
        public DateTime Date { get; set; }
        public MimeEntityCollection ChildEntities { get; } = new MimeEntityCollection();
        public string ContentDisposition_FileName { get; set; }
        public string ContentType_Name { get; private set; }

        /// <summary>Unset, it is multipart/mixed for an entity with children, else text/plain.</summary>
        public MediaType_enum ContentType
        {
            get
            {
                return contentType
                    ?? (ChildEntities.Count > 0 ? MediaType_enum.Multipart_mixed : MediaType_enum.Text_plain);
            }
            set { contentType = value; }
        }

        /// <summary>Unset (no Content-Disposition header), it reads as Inline.</summary>
        public ContentDisposition_enum ContentDisposition
        {
            get { return disposition ?? ContentDisposition_enum.Inline; }
            set { disposition = value; }
        }

        /// <summary>Unset, or any encoding other than base64, it reads as QuotedPrintable.</summary>
        public ContentTransferEncoding_enum ContentTransferEncoding
        {
            get { return encoding ?? ContentTransferEncoding_enum.QuotedPrintable; }
            set { encoding = value; }
        }

        /// <summary>The decoded body; null for a multipart.</summary>
        public byte[] Data => source == null ? data : Content(true);

        /// <summary>The body in its Content-Transfer-Encoding.</summary>
        public byte[] DataEncoded => source == null ? Encode(data) : Content(false);

        public string DataText
        {
            get
            {
                var text = source as MK.TextPart;
                if (text != null)
                {
                    return text.Text;
                }
                var bytes = Data;
                return bytes == null ? null : Encoding.UTF8.GetString(bytes);
            }
            set { data = value == null ? null : Encoding.UTF8.GetBytes(value); }
        }

        public void DataFromFile(string path) => data = File.ReadAllBytes(path);

        internal bool HasFileName => ContentDisposition_FileName != null || ContentType_Name != null;

        internal void Collect(List<MimeEntity> list)
        {
            list.Add(this);
            foreach (var child in ChildEntities)
            {
                child.Collect(list);
            }
        }

        internal MK.MimeEntity ToMimeKit()
        {
            var type = ContentType;
            if (type == MediaType_enum.Multipart_mixed)
            {
                var multipart = new MK.Multipart("mixed");
                foreach (var child in ChildEntities)
                {
                    multipart.Add(child.ToMimeKit());
                }
                return multipart;
            }
            var part = type == MediaType_enum.Application_octet_stream
                ? new MK.MimePart("application", "octet-stream")
                : new MK.TextPart(type == MediaType_enum.Text_html ? "html" : "plain");
            if (part is MK.TextPart)
            {
                part.ContentType.Charset = "utf-8";
            }
            part.Content = new MK.MimeContent(new MemoryStream(data ?? new byte[0]));
            if (disposition != null || ContentDisposition_FileName != null)
            {
                part.ContentDisposition = new MK.ContentDisposition(disposition == ContentDisposition_enum.Inline
                    ? MK.ContentDisposition.Inline : MK.ContentDisposition.Attachment);
                part.ContentDisposition.FileName = ContentDisposition_FileName;
            }
            part.ContentTransferEncoding = encoding == null ? part.GetBestEncoding(MK.EncodingConstraint.SevenBit)
                : ContentTransferEncoding == ContentTransferEncoding_enum.Base64 ? MK.ContentEncoding.Base64
                : MK.ContentEncoding.QuotedPrintable;
            return part;
        }

        private byte[] Content(bool decode)
        {
            using (var stream = new MemoryStream())
            {
                // An attached message (message/rfc822) is a leaf here: its data is the message.
                var message = (source as MK.MessagePart)?.Message;
                var content = (source as MK.MimePart)?.Content;
                if (message != null)
                {
                    message.WriteTo(stream);
                }
                else if (content != null && decode)
                {
                    content.DecodeTo(stream);
                }
                else if (content != null)
                {
                    content.WriteTo(stream);
                }
                return message == null && content == null ? null : stream.ToArray();
            }
        }

        private byte[] Encode(byte[] bytes)
        {
            if (bytes == null || encoding == null)
            {
                return bytes;
            }
            var filter = MK.IO.Filters.EncoderFilter.Create(encoding == ContentTransferEncoding_enum.Base64
                ? MK.ContentEncoding.Base64 : MK.ContentEncoding.QuotedPrintable);
            int start, length;
            var output = filter.Flush(bytes, 0, bytes.Length, out start, out length);
            var result = new byte[length];
            Array.Copy(output, start, result, 0, length);
            return result;
        }

        private static AddressList Addresses(MK.HeaderList headers, MK.HeaderId id)
        {
            // Group addresses are flattened to their mailboxes; encoded words are decoded.
            if (!headers.Contains(id))
            {
                return null;
            }
            var list = new AddressList();
            foreach (var header in headers.Where(h => h.Id == id))
            {
                MK.InternetAddressList parsed;
                if (MK.InternetAddressList.TryParse(MK.ParserOptions.Default, header.RawValue, out parsed))
                {
                    foreach (var mailbox in parsed.Mailboxes)
                    {
                        list.Add(new MailboxAddress(mailbox.Address, mailbox.Name));
                    }
                }
            }
            return list;
        }
    }

    /// <summary>The children of an entity; Add() appends a new empty child and returns it.</summary>
    public class MimeEntityCollection : IEnumerable<MimeEntity>
    {
        private readonly List<MimeEntity> items = new List<MimeEntity>();

        public int Count => items.Count;

        public MimeEntity Add() => Append(new MimeEntity());

        internal MimeEntity Append(MimeEntity entity)
        {
            items.Add(entity);
            return entity;
        }

        public IEnumerator<MimeEntity> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class AddressList : IEnumerable<MailboxAddress>
    {
        private readonly List<MailboxAddress> items = new List<MailboxAddress>();

        public int Count => items.Count;

        public MailboxAddress this[int index] => items[index];

        public void Add(MailboxAddress address) => items.Add(address);

        public IEnumerator<MailboxAddress> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class MailboxAddress
    {
        public MailboxAddress(string address)
            : this(address, null)
        {
        }

        public MailboxAddress(string address, string displayName)
        {
            EmailAddress = address ?? "";
            DisplayName = displayName ?? "";
        }

        /// <summary>The display name, or "" where there is none.</summary>
        public string DisplayName { get; private set; }

        public string EmailAddress { get; private set; }

        /// <summary>The display name, if any, then the address in angle brackets.</summary>
        public string MailboxString => (DisplayName.Length > 0 ? DisplayName + " " : "") + "<" + EmailAddress + ">";
    }
}
