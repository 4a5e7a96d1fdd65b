using System;
using System.IO;
using System.Security.Cryptography;

namespace RallaVik.Common
{
   /// <summary>
   /// A wrapper over a stream that encrypts all written bytes, and
   /// decrypts all read bytes.
   /// </summary>
   public class ProtectedUserStream : Stream
   {  private Stream stream;
      /// <summary>
      /// The whole payload is one Data Protection API blob in CurrentUser scope, so only the same
      /// Windows user can decrypt it. An instance works in one direction at a time: a pending read
      /// buffer makes CanWrite false, and a pending write buffer makes CanRead false.
      /// </summary>
      private MemoryStream readBuffer;
      private MemoryStream writeBuffer;

      /// <summary>
      /// Initializes a new <see cref="ProtectedUserStream"/> instance.
      /// </summary>
      /// <param name="wrappedStream">The stream to wrap.</param>
      public ProtectedUserStream(Stream wrappedStream)
      {  stream = wrappedStream;
      }

      /// <summary>
      /// When overridden in a derived class, clears all buffers for this stream and causes any buffered data to be written to the underlying device.
      /// </summary>
      /// <exception cref="T:System.IO.IOException">
      /// An I/O error occurs.
      /// </exception>
      public override void Flush()
      {  if (writeBuffer != null)
         {  byte[] encBuffer = ProtectedData.Protect(writeBuffer.ToArray(),null,
               DataProtectionScope.CurrentUser);
            // Everything written since the last Flush is encrypted as a single blob. Read takes
            // the rest of the wrapped stream as one blob, so a file that is to be read back must
            // come from exactly one Flush.
            stream.Write(encBuffer,0,encBuffer.Length);
            stream.Flush();
            // Clearing the buffer makes a repeated Flush with no new writes do nothing.
            writeBuffer = null;
         }
      }

      /// <summary>
      /// When overridden in a derived class, sets the position within the current stream.
      /// </summary>
      /// <returns>
      /// The new position within the current stream.
      /// </returns>
      /// <param name="offset">A byte offset relative to the <paramref name="origin"/> parameter.</param>
      /// <param name="origin">A value of type <see cref="T:System.IO.SeekOrigin"/> indicating the reference point used to obtain the new position.</param>
      /// <exception cref="T:System.IO.IOException">
      /// An I/O error occurs.
      /// </exception>
      /// <exception cref="T:System.NotSupportedException">
      /// The stream does not support seeking, such as if the stream is constructed from a pipe or console output.
      /// </exception>
      /// <exception cref="T:System.ObjectDisposedException">
      /// Methods were called after the stream was closed.
      /// </exception>
      public override long Seek(long offset, SeekOrigin origin)
      {  throw new NotSupportedException();
      }

      /// <summary>
      /// When overridden in a derived class, sets the length of the current stream.
      /// </summary>
      /// <param name="value">The desired length of the current stream in bytes.</param>
      /// <exception cref="T:System.IO.IOException">
      /// An I/O error occurs.
      /// </exception>
      /// <exception cref="T:System.NotSupportedException">
      /// The stream does not support seeking, such as if the stream is constructed from a pipe or console output.
      /// </exception>
      /// <exception cref="T:System.ObjectDisposedException">
      /// Methods were called after the stream was closed.
      /// </exception>
      public override void SetLength(long value)
      {  throw new NotSupportedException();
      }

      /// <summary>
      /// When overridden in a derived class, reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
      /// </summary>
      /// <returns>
      /// The total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.
      /// </returns>
      /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
      /// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin storing the data read from the current stream.</param>
      /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between <paramref name="offset"/> and (<paramref name="offset"/> + <paramref name="count"/> - 1) replaced by the bytes read from the current source.</param>
      /// <exception cref="T:System.ArgumentException">
      /// The sum of <paramref name="offset"/> and <paramref name="count"/> is larger than the buffer length.
      /// </exception>
      /// <exception cref="T:System.ArgumentNullException">
      /// <paramref name="buffer"/> is null.
      /// </exception>
      /// <exception cref="T:System.ArgumentOutOfRangeException">
      /// <paramref name="offset"/> or <paramref name="count"/> is negative.
      /// </exception>
      /// <exception cref="T:System.IO.IOException">
      /// An I/O error occurs.
      /// </exception>
      /// <exception cref="T:System.NotSupportedException">
      /// The stream does not support reading.
      /// </exception>
      /// <exception cref="T:System.ObjectDisposedException">
      /// Methods were called after the stream was closed.
      /// </exception>
      public override int Read(byte[] buffer, int offset, int count)
      {  if (readBuffer == null)
         {  int size=(int)(stream.Length-stream.Position);
            // The wrapped stream must support Length and Position. Everything from the current
            // position to the end is taken as the ciphertext.
            byte[] encBuffer=new byte[size];
            stream.Read(encBuffer,0,size);
            // Unprotect throws CryptographicException when the data was protected by another user
            // or has been altered.
            byte[] decBuffer=ProtectedData.Unprotect(encBuffer,null,
               DataProtectionScope.CurrentUser);
            // Later calls are served from this decrypted copy and return 0 once it is used up.
            readBuffer=new MemoryStream(decBuffer);
         }
         // MemoryStream.Read checks offset and count and throws when they are out of range.
         return readBuffer.Read(buffer,offset,count);
      }

      /// <summary>
      /// When overridden in a derived class, writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
      /// </summary>
      /// <param name="count">The number of bytes to be written to the current stream.</param>
      /// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin copying bytes to the current stream.</param>
      /// <param name="buffer">An array of bytes. This method copies <paramref name="count"/> bytes from <paramref name="buffer"/> to the current stream.</param>
      /// <exception cref="T:System.ArgumentException">
      /// The sum of <paramref name="offset"/> and <paramref name="count"/> is greater than the buffer length.
      /// </exception>
      /// <exception cref="T:System.ArgumentNullException">
      /// <paramref name="buffer"/> is null.
      /// </exception>
      /// <exception cref="T:System.ArgumentOutOfRangeException">
      /// <paramref name="offset"/> or <paramref name="count"/> is negative.
      /// </exception>
      /// <exception cref="T:System.IO.IOException">
      /// An I/O error occurs.
      /// </exception>
      /// <exception cref="T:System.NotSupportedException">
      /// The stream does not support writing.
      /// </exception>
      /// <exception cref="T:System.ObjectDisposedException">
      /// <see cref="M:System.IO.Stream.Write(System.Byte[],System.Int32,System.Int32)"/> was called after the stream was closed.
      /// </exception>
      public override void Write(byte[] buffer, int offset, int count)
      {  if (writeBuffer == null)
            writeBuffer = new MemoryStream();
         // Nothing reaches the wrapped stream here. Bytes wait in memory until Flush, and Close
         // does not encrypt them, so callers must Flush before Close.
         writeBuffer.Write(buffer,offset,count);
      }

      /// <summary>
      /// When overridden in a derived class, gets a value indicating whether the current stream supports reading.
      /// </summary>
      /// <returns>
      /// true if the stream supports reading; otherwise, false.
      /// </returns>
      public override bool CanRead
      {
         get
         {
            // Readable only while no writes are pending, or once reading has started.
            return stream.CanRead && (readBuffer != null || writeBuffer == null);
         }
      }

      /// <summary>
      /// When overridden in a derived class, gets a value indicating whether the current stream supports seeking.
      /// </summary>
      /// <returns>
      /// true if the stream supports seeking; otherwise, false.
      /// </returns>
      public override bool CanSeek
      {
         get { return false; }
      }

      /// <summary>
      /// When overridden in a derived class, gets a value indicating whether the current stream supports writing.
      /// </summary>
      /// <returns>
      /// true if the stream supports writing; otherwise, false.
      /// </returns>
      public override bool CanWrite
      {
         get
         {
            // Writable only while nothing has been read, or once writing has started.
            return stream.CanWrite && (writeBuffer != null || readBuffer == null);
         }
      }

      /// <summary>
      /// When overridden in a derived class, gets the length in bytes of the stream.
      /// </summary>
      /// <returns>
      /// A long value representing the length of the stream in bytes.
      /// </returns>
      /// <exception cref="T:System.NotSupportedException">
      /// A class derived from Stream does not support seeking.
      /// </exception>
      /// <exception cref="T:System.ObjectDisposedException">
      /// Methods were called after the stream was closed.
      /// </exception>
      public override long Length
      {
         // Length, Position and Seek are unsupported because the plaintext size differs from the
         // ciphertext size and is unknown until the whole blob is decrypted.
         get { throw new NotSupportedException(); }
      }

      /// <summary>
      /// When overridden in a derived class, gets or sets the position within the current stream.
      /// </summary>
      /// <returns>
      /// The current position within the stream.
      /// </returns>
      /// <exception cref="T:System.IO.IOException">
      /// An I/O error occurs.
      /// </exception>
      /// <exception cref="T:System.NotSupportedException">
      /// The stream does not support seeking.
      /// </exception>
      /// <exception cref="T:System.ObjectDisposedException">
      /// Methods were called after the stream was closed.
      /// </exception>
      public override long Position
      {
         get
         {
            throw new NotSupportedException();
         }
         set
         {
            throw new NotSupportedException();
         }
      }

      /// <summary>
      /// Closes the current stream and releases any resources (such as sockets and file handles) associated with the current stream.
      /// </summary>
      /// <exception cref="T:System.IO.IOException">
      /// An I/O error occurs.
      /// </exception>
      public override void Close()
      {  base.Close();
         // This instance owns the wrapped stream and closes it along with itself.
         stream.Close();
      }

      /// <summary>
      /// Releases the unmanaged resources used by the <see cref="T:System.IO.Stream"/> and optionally releases the managed resources.
      /// </summary>
      /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
      protected override void Dispose(bool disposing)
      {  base.Dispose(disposing);
         // Disposing also disposes the wrapped stream, so it cannot be used afterwards.
         if (disposing) stream.Dispose();
      }

      /// <summary>
      /// Gets a value that determines whether the current stream can time out.
      /// </summary>
      /// <returns>
      /// A value that determines whether the current stream can time out.
      /// </returns>
      public override bool CanTimeout
      {
         get
         {
            // Timeouts are passed straight through to the wrapped stream.
            return stream.CanTimeout;
         }
      }

      /// <summary>
      /// Gets or sets the read timeout.
      /// </summary>
      /// <returns>
      /// A value that indicates when to time out the read timeout operation.
      /// </returns>
      public override int ReadTimeout
      {
         get
         {
            return stream.ReadTimeout;
         }
         set
         {
            stream.ReadTimeout = value;
         }
      }

      /// <summary>
      /// Gets or sets the write timeout.
      /// </summary>
      /// <returns>
      /// A value that determines when the write operation times out.
      /// </returns>
      public override int WriteTimeout
      {
         get
         {
            return stream.WriteTimeout;
         }
         set
         {
            stream.WriteTimeout = value;
         }
      }
   }
}
