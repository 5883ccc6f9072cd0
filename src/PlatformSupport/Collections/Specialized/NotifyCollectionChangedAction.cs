namespace PlatformSupport.Collections.Specialized {
	/// <summary>
	/// Describes the action that caused a CollectionChanged event.
	/// </summary>
	public enum NotifyCollectionChangedAction {
		/// <summary>
		/// Values are set explicitly from 0 to 4, so Add is the default. New actions go after
		/// Reset.
		/// </summary>
		Add = 0,
		Remove = 1,
		Replace = 2,
		Move = 3,
		Reset = 4,
	}
}
