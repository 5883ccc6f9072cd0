/*
 * Declares a disposable interface that hands out and takes back memory streams.
 */
using System;
using System.IO;

namespace SilentOrbit.ProtocolBuffers
{
	public interface MemoryStreamStack : IDisposable
	{
		MemoryStream Pop();
		void Push(MemoryStream stream);
	}
}
