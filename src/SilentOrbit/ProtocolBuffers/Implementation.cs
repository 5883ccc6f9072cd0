using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Collections.Concurrent;

namespace SilentOrbit.ProtocolBuffers
{
	/// <summary>
	/// Old name kept as a subclass; it behaves exactly like PositionStream.
	/// </summary>
	[Obsolete("Renamed to PositionStream")]
	public class	StreamRead : PositionStream
	{
		public StreamRead(Stream baseStream) : base(baseStream)
		{
		}
	}

	/// <summary>
	/// A simple wrapper that allows to track how many bytes have been read from it.
	/// </summary>
	public class PositionStream : Stream
	{
		/// <summary>
		/// Read-only, forward-only wrapper. Position is the count of bytes read through this
		/// wrapper, not the base stream's position. Seek, Write, SetLength, Flush and setting
		/// Position all throw.
		/// </summary>
		Stream stream;

		public PositionStream(Stream baseStream)
		{
			this.stream = baseStream;
		}

		public int	BytesRead
		{
			get;
			private set;
		}

		public override void Flush()
		{
			throw new NotImplementedException ();
		}

		/// <summary>
		/// Adds the bytes actually returned, which can be fewer than count. A return of 0 adds
		/// nothing.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			var r = stream.Read(buffer, offset, count);
			BytesRead += r;
			return r;
		}

		public override int ReadByte()
		{
			var r = stream.ReadByte();
			BytesRead++;
			return r;
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotImplementedException ();
		}

		public override void SetLength(long value)
		{
			throw new NotImplementedException ();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotImplementedException ();
		}

		public override bool CanRead
		{
			get
			{
				return true;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return false;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}

		public override long Length
		{
			get
			{
				// Length comes from the base stream, while Position counts only from when the
				// wrapper was created.
				return stream.Length;
			}
		}

		public override long Position
		{
			get
			{
				return BytesRead;
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override void Close()
		{
			base.Close();
		}

		/// <summary>
		/// Disposing the wrapper also disposes the base stream.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			this.stream.Dispose();

			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Protocol buffer exception. Throw this inside get/set to cancel serialization.
	/// </summary>
	public class	ProtocolBufferException : Exception
	{
		public ProtocolBufferException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// <para>Size of array with wiretype and field number.</para>
	/// <para>Wiretype = the least 3 significant bits</para>
	/// <para>Field = the rest of the bits shifted 3 steps to the left</para>
	/// </summary>
	public class Key
	{
		/// <summary>
		/// For example, field 2 with wire type 0 encodes as (2 &lt;&lt; 3) | 0 = 16.
		/// </summary>
		public Key(uint field, Wire wireType)
		{
			this.Field = field;
			this.WireType = wireType;
		}

		/// <summary>
		/// Field number
		/// </summary>
		public uint Field { get; set; }
		/// <summary>
		/// Wiretype
		/// </summary>
		public Wire WireType { get; set; }

		public override string ToString()
		{
			return string.Format("[Key: {0}, {1}]", Field, WireType);
		}
	}

	/// <summary>
	/// Protobuff encoded value.
	/// </summary>
	public class KeyValue
	{
		public KeyValue (Key key, byte[] value)
		{
			this.Key = key;
			this.Value = value;
		}

		#region Properties
		/// <summary>
		/// Field number and wire type
		/// </summary>
		public Key Key { get; set; }

		/// <summary>
		/// Unparsed Value
		/// </summary>
		public byte[] Value { get; set; }
		#endregion

		public override string ToString()
		{
			return string.Format("[KeyValue: {0}, {1}, {2} bytes]", this.Key.Field, this.Key.WireType, this.Value.Length);
		}
	}

	/// <summary>
	/// MemoryStream stack.
	/// </summary>
	public class ThreadSafeStack : MemoryStreamStack, IDisposable
	{
		/// <summary>
		/// Every access locks the inner stack. Streams come back exactly as they were pushed, so
		/// callers must clear them before Push.
		/// </summary>
		Stack<MemoryStream> stack = new Stack<MemoryStream>();

		/// <summary>
		/// Pop a stream of the stack. If it's empty a new stream is fetched.
		/// </summary>
		/// <returns>A MemoryStream ready for use.</returns>
		public MemoryStream Pop()
		{
			lock (stack)
			{
				if (stack.Count == 0)
					return new MemoryStream();
				return stack.Pop();
			}
		}

		/// <summary>
		/// Push the specified stream to the stack for later reuse. Preferably call SetLength(0) first.
		/// </summary>
		/// <param name="stream">MemoryStream to push.</param>
		public void Push(MemoryStream stream)
		{
			lock(stack)
			{
				stack.Push(stream);
			}
		}

		public void Dispose()
		{
			lock(stack)
			{
				stack.Clear();
			}
		}
	}

	/// <summary>
	/// MemoryStream stack.
	/// </summary>
	public class ThreadUnsafeStack : MemoryStreamStack, IDisposable
	{
		Stack<MemoryStream> stack = new Stack<MemoryStream>();

		/// <summary>
		/// Pop a stream of the stack. If it's empty a new stream is fetched.
		/// </summary>
		/// <returns>A MemoryStream ready for use.</returns>
		public MemoryStream Pop()
		{
			// No locking, so only one thread may use an instance.
			if (stack.Count == 0)
				return new MemoryStream();
			return stack.Pop();
		}

		/// <summary>
		/// Push the specified stream to the stack for later reuse. Preferably call SetLength(0) first.
		/// </summary>
		/// <param name="stream">MemoryStream to push.</param>
		public void Push(MemoryStream stream)
		{
			stack.Push(stream);
		}

		public void Dispose()
		{
			stack.Clear();
		}
	}

	/// <summary>
	/// Avoids stack caching and always allocates a new stream on Pop() just like the old BuilderEventSerializer<>
	/// </summary>
	public class AllocationStack : MemoryStreamStack, IDisposable
	{
		public AllocationStack()
		{
		}

		/// <summary>
		/// Pop a stream of the stack. If it's empty a new stream is fetched.
		/// </summary>
		/// <returns>A MemoryStream ready for use.</returns>
		public MemoryStream Pop()
		{
			// Every Pop allocates and Push drops the stream, so nothing is ever reused.
			return new MemoryStream();
		}

		/// <summary>
		/// Push the specified stream to the stack for later reuse. Preferably call SetLength(0) first.
		/// </summary>
		/// <param name="stream">MemoryStream to push.</param>
		public void Push(MemoryStream stream)
		{
		}

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Based on ThreadSafeStack but uses concurrent bag stack. It should structurally perform better
	/// on different threads by avoiding lock statement on a shared queue/stack.
	/// </summary>
	public class ConcurrentBagStack : MemoryStreamStack, IDisposable
	{
		/// <summary>
		/// A ConcurrentQueue despite the name, so streams are reused in first-in, first-out order.
		/// </summary>
		ConcurrentQueue<MemoryStream> bag = new ConcurrentQueue<MemoryStream>();

		/// <summary>
		/// Pop a stream of the stack. If it's empty a new stream is fetched.
		/// </summary>
		/// <returns>A MemoryStream ready for use.</returns>
		public MemoryStream Pop()
		{
            MemoryStream o;
			if (bag.TryDequeue(out o))
				return o; // Was in cache
			return new MemoryStream();
		}

		/// <summary>
		/// Push the specified stream to the stack for later reuse. Preferably call SetLength(0) first.
		/// </summary>
		/// <param name="stream">MemoryStream to push.</param>
		public void Push(MemoryStream stream)
		{
			bag.Enqueue(stream);
		}

		public void Dispose()
		{
            // Dispose always throws, so an instance must never be disposed or placed in a using
            // block.
            throw new ApplicationException("ConcurrentBagStack.Dispose() should not be called.");
		}
	}
}
