namespace RemoteAssistant
{
    /// <summary>
    /// Grid drawn over live view. The values are the ones stored in TypeOfLVGrid.
    /// </summary>
    public enum LVGridType
    {
        Normal = Defines.GridTypeNormal,
        GoldenSection = Defines.GridTypeGoldenSection,
        Scale = Defines.GridTypeScale
    }

    /// <summary>
    /// The options the Options dialog edits. MainWindow fills CurrentSetting from the saved
    /// settings at start and saves it back on close; the dialog edits a Copy() and only OK makes
    /// that copy current. No change notification: the dialog re-reads its bindings itself.
    /// </summary>
    public class AppOptions
    {
        public static AppOptions CurrentSetting { get; set; } = new AppOptions();

        public bool IsLinkDCU5 { get; set; }
        public bool IsDispLVGrid { get; set; }
        public int SpaceOfLVGrid { get; set; }
        public int TypeOfLVGrid { get; set; }
        public int ScaleIntervalOfLVGrid { get; set; }
        public bool IsShowPostViewWindow { get; set; }

        /// <summary>
        /// Index 0-10 into the grid colours: grey, silver, light grey, white, black, red, lime,
        /// blue, cyan, magenta, yellow.
        /// </summary>
        public int LVGridColorIndex { get; set; }
        public bool IsReleaseWithAf { get; set; }
        public bool IsUseBulbTimer { get; set; }
        public bool IsAutoCreateSubFolder { get; set; }

        /// <summary>
        /// Defines.EachSession or Defines.EachDate.
        /// </summary>
        public byte RuleOfCreateSubFolder { get; set; }
        public string SubFolderBaseName { get; set; }
        public byte NumberOfDigitsOfSubFolderNumber { get; set; }
        public bool ShowApertureFixBtn { get; set; }

        /// <summary>
        /// The camera's RAW kind: 0 PEF, 1 DNG.
        /// </summary>
        public int RawFileFormat { get; set; }

        /// <summary>
        /// Every member is a value or an immutable string, so the shallow copy shares nothing
        /// that an edit could change.
        /// </summary>
        public AppOptions Copy()
        {
            return (AppOptions)MemberwiseClone();
        }
    }
}
