namespace AutomaticPartsID 
{
	/// <summary>
	/// Summary description for ListImagesId.
	/// </summary>
	public enum ListImagesId
	{
		/// <summary>
		/// Each value is an image index into the list, so order must match the images.
		/// </summary>
		sfAssembly = 0,
		sfPartinstace = 1,
		sfSurface = 2,
		sfError = 3
	}
}
