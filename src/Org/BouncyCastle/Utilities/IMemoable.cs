using System;

namespace Org.BouncyCastle.Utilities
{
	/// <summary>
	/// Lets an object snapshot its state with Copy and later roll back to it with Reset.
	/// </summary>
	public interface IMemoable
	{
		/// <summary>
		/// Produce a copy of this object with its configuration and in its current state.
		/// 
		/// The returned object may be used simply to store the state, or may be used as a similar object
		/// starting from the copied state.
		/// </summary>
		IMemoable Copy();

		/// <summary>
		/// Restore a copied object state into this object.
		/// 
		/// Implementations of this method <b>should</b> try to avoid or minimise memory allocation to perform the reset.
		/// </summary>
		/// <param name="other">an object originally copied from an object of the same type as this instance.</param>
		/// <exception cref="InvalidOperationException">if the <b>other</b> parameter is in some other way invalid.</exception>
		void Reset(IMemoable other);
	}
}
