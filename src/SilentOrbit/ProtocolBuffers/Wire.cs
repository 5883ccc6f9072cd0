/*
 * Protocol Buffers wire types, with 0, 1, 2 and 5 matching the format's wire type codes.
 */
namespace SilentOrbit.ProtocolBuffers
{
	public enum Wire
	{
		Varint = 0,
		Fixed64 = 1,
		LengthDelimited = 2,
		Fixed32 = 5,
	}
}
