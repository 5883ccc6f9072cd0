/*
 * Describes a finite extension field that also exposes its minimal polynomial as a read-only
 * property.
 */
using System;

using Org.BouncyCastle.Math.Raw;

namespace Org.BouncyCastle.Math.Field
{
	public interface IPolynomialExtensionField
		: IExtensionField, IFiniteField
	{
		IPolynomial MinimalPolynomial{ get; }
	}
}
