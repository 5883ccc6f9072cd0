/*
 * Declares encoding of a byte range and decoding of a byte range or a string, each writing into a
 * Stream and returning an int.
 */
using System.IO;

namespace Org.BouncyCastle.Utilities.Encoders
{
	public interface IEncoder
	{
		int Encode(byte[] data, int off, int length, Stream outStream);
		int Decode(byte[] data, int off, int length, Stream outStream);
		int DecodeString(string data, Stream outStream);
	}
}
