/*
 * Declares one method, Generate, through which an implementer supplies a PemObject.
 */
namespace Org.BouncyCastle.Utilities.IO.Pem
{
	public interface PemObjectGenerator
	{
		PemObject Generate();
	}
}
