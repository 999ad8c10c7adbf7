namespace BestHTTP.Forms
{
	/// <summary>
	/// Automatic is 0, so an unset field picks the form type automatically.
	/// </summary>
	public enum HTTPFormUsage
	{
		/// <summary>
		/// Form type is chosen automatically according when there's at least one field with binary data.
		/// </summary>
		Automatic,

        /// <summary>
        /// Url encoded form will be sent.
        /// </summary>
        UrlEncoded,

		/// <summary>
		/// Encode as a Multipart Form.
		/// </summary>
		Multipart,

        /// <summary>
        /// Emulate the Unity WWWForm's serialization format.
        /// </summary>
        Unity
	}
}
