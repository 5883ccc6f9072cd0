using SilentOrbit.ProtocolBuffers;
namespace MessageProtocol
{
}
