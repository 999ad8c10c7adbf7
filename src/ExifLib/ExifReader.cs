namespace ExifLib {
    /// <summary>
    /// Hemisphere of a GPS latitude.
    /// </summary>
    public enum ExifGpsLatitudeRef
    {
        /// <summary>
        /// Unknown is 0, so an unset reference reads as Unknown, not North.
        /// </summary>
        Unknown,
        North,
        South
    }

    /// <summary>
    /// Hemisphere of a GPS longitude.
    /// </summary>
    public enum ExifGpsLongitudeRef
    {
        Unknown,
        East,
        West
    }
}
