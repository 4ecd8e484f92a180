namespace LanroMex.OAuth
{
	/// <summary>
	/// One name/value pair of a request. A file parameter carries a file path and content type
	/// instead of a value and is sent as a multipart part.
	/// </summary>
	public class Parameter
	{
		#region Construction

		public Parameter(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public Parameter(string name, string filePath, string contentType)
		{
			Name = name;
			FilePath = filePath;
			ContentType = contentType;
		}

		#endregion

		#region Properties

		public string Name { get; private set; }
		public string Value { get; private set; }
		public string FilePath { get; private set; }
		public string ContentType { get; private set; }

		public bool IsFile { get { return FilePath != null; } }

		#endregion
	}
}
