using System.IO;

namespace com.selrilio.clos
{
	/// <summary>
	/// Reads a whole CLOS body (version byte, root id, fields) into a ClosRootElement.
	/// </summary>
	public static class ClosHelper
	{
		private static readonly CloDeserializer _deserializer = new ClosContext().getDeserializer();

		public static T deserialize<T>(this byte[] data)
		{
			return _deserializer.deserialize<T>(new BinaryReader(new MemoryStream(data, false)));
		}
	}
}
