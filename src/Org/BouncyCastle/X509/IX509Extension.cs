/*
 * Reads X.509 extensions: the sets of critical and non-critical extension OIDs, and one
 * extension's value as an Asn1OctetString, looked up by a string or a DerObjectIdentifier.
 */
using System;

using Org.BouncyCastle.Utilities.Collections;

namespace Org.BouncyCastle.X509
{
	public interface IX509Extension
	{
		ISet GetCriticalExtensionOids();
		ISet GetNonCriticalExtensionOids();

		[Obsolete("Use version taking a DerObjectIdentifier instead")]
		Asn1.Asn1OctetString GetExtensionValue(string oid);
		Asn1.Asn1OctetString GetExtensionValue(Asn1.DerObjectIdentifier oid);
	}
}
