/*
 * Holds, read-only, one status effect's type and data number together with the number of the user
 * who applied it and an X position, all fixed in the constructor.
 */
using QUADABEX;

namespace FENNODEX
{
	public class StatusEffectPack
	{
		private ulong _useUserNo;
		private UnitStatusEffectType _statusEffectType;
		private int _statusEffectDataNo;
		private float _posX;
		
		public StatusEffectPack(ulong useUserNo_, UnitStatusEffectType statusEffectType_, int statusEffectDataNo_, float posX_)
		{
			_useUserNo = useUserNo_;
			_statusEffectType = statusEffectType_;
			_statusEffectDataNo = statusEffectDataNo_;
			_posX = posX_;
		}

		public ulong useUserNo
		{
			get { return _useUserNo; }
		}

		public UnitStatusEffectType statusEffectType
		{
			get { return _statusEffectType; }
		}

		public int statusEffectDataNo
		{
			get { return _statusEffectDataNo; }
		}

		public float posX
		{
			get { return _posX; }
		}

	}
}
