/*
 * Holds one object's metadata and, optionally, its contents as an in-memory stream, identified by
 * the numeric handle given at construction. The properties are publicly readable, but only code in
 * this assembly or in subclasses can set them, so outside callers only read what that code fills
 * in. Disposing releases only the stream.
 */
using System;
using System.IO;

namespace RemoteAssistant
{
    public class MtpObject : IDisposable
    {
        public MtpObject(uint objectHandle)
        {
            ObjectHandle = objectHandle;
        }

        public void Dispose()
        {
            // With no stream attached there is nothing to release, so a metadata-only object can
            // be disposed without error.
            if (Stream == null)
            {
                return;
            }
            Stream.Dispose();
        }

        /// <summary>
        /// The handle is visible only inside this assembly or to subclasses, unlike the public
        /// metadata below.
        /// </summary>
        protected internal uint ObjectHandle { get; protected set; }

        /// <summary>
        /// Stays null until assembly or subclass code assigns it, which is why Dispose checks for
        /// null.
        /// </summary>
        public MemoryStream Stream { get; protected internal set; }
        public uint StorageId { get; protected internal set; }
        public ushort ObjectFormat { get; protected internal set; }
        public ushort ProtectionStatus { get; protected internal set; }
        public uint ObjectCompressedSize { get; protected internal set; }
        public ushort ThumbFormat { get; protected internal set; }
        public uint ThumbCompressedSize { get; protected internal set; }
        public uint ThumbPixWidth { get; protected internal set; }
        public uint ThumbPixHeight { get; protected internal set; }
        public uint ImagePixWidth { get; protected internal set; }
        public uint ImagePixHeight { get; protected internal set; }
        public uint ImageBitDepth { get; protected internal set; }
        public uint ParentObject { get; protected internal set; }
        public ushort AssociationType { get; protected internal set; }
        public uint AssociationDescription { get; protected internal set; }
        public uint SequenceNumber { get; protected internal set; }
        public string Filename { get; protected internal set; }
        public DateTime DateCreated { get; protected internal set; }
        public DateTime DateModified { get; protected internal set; }
        public string Keywords { get; protected internal set; }
    }
}
