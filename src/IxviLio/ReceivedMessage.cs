/*
 * Holds one incoming packet's type and a body buffer sized up front, and counts bytes as they
 * arrive so a reader can tell when the body is complete. Outside code fills the buffer through the
 * buffer property and reports each chunk to UpdateByteSize.
 */
using System.Net.Sockets;

namespace IxviLio
{
	// Packet class.
	public class ReceivedMessage
	{
		private int sender_;
		private int receiver_;
		private byte[] buffer_;
		private int buffer_size_;
		private int received_size_;
		private Protocol.PacketType packet_type_;
		private int body_size_;
		private int received_buffer_size = 0;

		/// <summary>
		/// Allocates exactly size bytes for the body; a negative size throws.
		/// </summary>
		public ReceivedMessage(Protocol.PacketType typ, int size)
		{
			packet_type_ = typ;
			body_size_ = size;
			buffer_ = new byte[size];
			buffer_size_ = size;
		}

		/// <summary>
		/// Returns the running total; for example, with a body of 10 bytes, chunks of 4 and 6
		/// return 4 and then 10.
		/// </summary>
		public int UpdateByteSize(int receiveSize)
		{
			received_buffer_size += receiveSize;
			return received_buffer_size;
		}

		/// <summary>
		/// True only at an exact match, so a total that passes the body size reads as incomplete.
		/// </summary>
		public bool IsBody()
		{
			return (body_size_ == received_buffer_size);
		}

		/// <summary>
		/// Returns the array itself, so callers write received bytes straight into it.
		/// </summary>
		public byte[] buffer
		{
			get { return buffer_; }
		}

		public int buffer_size
		{
			get { return buffer_size_; }
		}

		public Protocol.PacketType packet_type
		{
			get { return packet_type_; }
			set
			{
				packet_type_ = value;
			}
		}

		public int body_size
		{
			get { return body_size_; }
		}
	}
}
