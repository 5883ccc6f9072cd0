/*
 * A deterministic generator over a 16-entry 64-bit state. Seeding fills the state, each draw mixes
 * three entries and steps a circular index backward, and sync_count_ counts the draws.
 */
using System;

namespace IxviLio
{
	public class Random
	{
		uint index_;
		ulong[] state_ = new ulong[16];
		ulong seed_;
		
		public int sync_count_;

		/// <summary>
		/// Produces the same state as SetSeed(0): entries 0 to 15, index 0 and zero draws.
		/// </summary>
		public Random()
		{
			index_ = 0;
			sync_count_ = 0;
			for (uint j = 0; j < 16; j++)
			{
				state_[j] = j;
			}
		}

		public void SetSeed(ulong seed)
		{
			seed_ = seed;
			index_ = 0;
			sync_count_ = 0;
			for (uint j = 0; j < 16; j++)
			{
				state_[j] = seed_ + j;
			}
		}

		public ulong NextRand(uint min, uint max)
		{
			++sync_count_;
			// Requires max > min, since equal values make the modulo divide by zero; the result
			// lies in [min, max).
			return WELLRNG512() % (max - min) + min;
		}

		public ulong NextRand(uint max)
		{
			++sync_count_;
			return WELLRNG512() % max;
		}
		
		ulong WELLRNG512()
		{
			ulong a, b, c, d;
			a = state_[index_];
			c = state_[(index_ + 13) & 15];
			b = a ^ c ^ (a << 16) ^ (c << 15);
			c = state_[(index_ + 9) & 15];
			c ^= (c >> 11);
			a = state_[index_] = b ^ c;
			d = a ^ ((a << 5) & 0xda442d20UL);
			index_ = (index_ + 15) & 15;
			a = state_[index_];
			state_[index_] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);
			return state_[index_];
		}
	}
}
