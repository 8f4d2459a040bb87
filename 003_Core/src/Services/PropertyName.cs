namespace Core.Services
{
    /// <summary>
    /// Property names of SlnService, passed to OnPropertyChanged.
    /// </summary>
    public static class PropertyName
    {
        public const string CurrentSln = "CurrentSln";
        public const string FixAirspace = "FixAirspace";
        public const string BigContentFixAirspace = "BigContentFixAirspace";
        public const string FullContent = "FullContent";
        public const string ShowLoading = "ShowLoading";
    }
}
