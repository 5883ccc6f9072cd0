namespace IxviLio
{
	/// <summary>
	/// 通信ハンドラ管理用タイプ定義
	/// 管理IDになるので入れ替え禁止。末尾に足すのはＯＫ
	/// </summary>
	public enum NetHandlerType
	{
		/// <summary>
		/// Zero is the default of any unassigned field of this type, so it reads as None.
		/// </summary>
		None = 0,
		Login = 1,
		Game = 2,
		Arena = 3,
	}
}
