namespace PlatformSupport.Collections.Specialized {
	/// <summary>
	/// Handles the CollectionChanged event.
	/// </summary>
	public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
