/*
 * Checks through reflection that a copy of the current AppOptions is independent of it: every
 * public instance property of the copy can be changed while AppOptions.CurrentSetting keeps its
 * old values, and the edited values show only after the copy is assigned as the current setting.
 */
using System;
using System.Reflection;
using Xunit;

namespace RemoteAssistant.Tests
{
    public class AppOptionsTests
    {
        private static readonly PropertyInfo[] Options =
            typeof(AppOptions).GetProperties(BindingFlags.Public | BindingFlags.Instance);

        // A value other than the one a property holds: the Options dialog edits every one of them.
        private static object Other(object value)
        {
            // Any other property type throws, so an option of a new type fails this test until a
            // case is added here.
            switch (value)
            {
                case bool b: return !b;
                case int i: return i + 1;
                case byte b: return (byte)(b + 1);
                case string s: return s + "x";
                default: throw new NotSupportedException(value?.GetType().Name ?? "null");
            }
        }

        [Fact]
        public void EditedCopyLeavesCurrentSettingAsItWasUntilItIsMadeCurrent()
        {
            var current = new AppOptions { SubFolderBaseName = "Folder", NumberOfDigitsOfSubFolderNumber = 3 };
            AppOptions.CurrentSetting = current;

            var edited = AppOptions.CurrentSetting.Copy();
            // Right after Copy, each property must still equal the original's.
            Assert.All(Options, p => Assert.Equal(p.GetValue(current), p.GetValue(edited)));
            foreach (var p in Options)
            {
                p.SetValue(edited, Other(p.GetValue(edited)));
            }

            Assert.Same(current, AppOptions.CurrentSetting);
            // Other changed every value, so each must now differ; if Copy had returned the same
            // object, the edits would show through CurrentSetting and this would fail.
            Assert.All(Options, p => Assert.NotEqual(p.GetValue(edited), p.GetValue(AppOptions.CurrentSetting)));

            AppOptions.CurrentSetting = edited;
            Assert.Equal("Folderx", AppOptions.CurrentSetting.SubFolderBaseName);
            // 3 from the original plus 1 from Other.
            Assert.Equal(4, AppOptions.CurrentSetting.NumberOfDigitsOfSubFolderNumber);
        }
    }
}
