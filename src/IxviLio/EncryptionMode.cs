namespace IxviLio
{
	/// <summary>
	/// How a packet's body is encrypted; packets follow Crypto.UsingAES128.
	/// </summary>
	public enum EncryptionMode
	{
		kNone,
	}
}
