using System;
using Xunit;

namespace RemoteAssistant.Tests
{
    // The drop-downs show the camera's WB, drive and custom image modes in their own order: the
    // window reads a camera value through InternalToNominal and writes a choice back through
    // NominalToInternal.
    public class ComboLutTests
    {
        public static TheoryData<int[], int[], int> Tables => new TheoryData<int[], int[], int>
        {
            { Array.ConvertAll(WBModeLUT.NominalToInternal, v => (int)v), WBModeLUT.InternalToNominal, (int)WhiteBalanceMode.MultiPattern },
            { Array.ConvertAll(DriveModeLUT.NominalToInternal, v => (int)v), DriveModeLUT.InternalToNominal, (int)NewDriveMode.RemoteControl3secMultiExp },
            { CIModeLUT.NominalToInternal, CIModeLUT.InternalToNominal, ImageToneMode.MonoSoft },
        };

        [Theory]
        [MemberData(nameof(Tables))]
        public void EveryChoiceIsWrittenAsACameraValueThatReadsBackAsTheSameChoice(int[] nominalToInternal, int[] internalToNominal, int highest)
        {
            for (int i = 0; i < nominalToInternal.Length; i++)
            {
                Assert.Equal(i, internalToNominal[nominalToInternal[i]]);
            }
            Assert.Equal(highest + 1, internalToNominal.Length);
        }

        [Fact]
        public void EveryCameraWBAndDriveModeHasAnItem()
        {
            for (uint v = 0; v <= WhiteBalanceMode.MultiPattern; v++) Assert.NotEqual(-1, WBModeLUT.InternalToNominal[v]);
            for (uint v = 0; v <= NewDriveMode.RemoteControl3secMultiExp; v++) Assert.NotEqual(-1, DriveModeLUT.InternalToNominal[v]);
        }

        [Fact]
        public void ColourTemperatureItemsAreOneRunSoTheButtonRangeCheckHoldsThem()
        {
            // MainWindow enables the colour temperature button for the items from InternalToNominal[12]
            // to InternalToNominal[14]; nothing else may sit between them.
            int first = WBModeLUT.InternalToNominal[WhiteBalanceMode.ColorTemp1];
            Assert.Equal(first + 1, WBModeLUT.InternalToNominal[WhiteBalanceMode.ColorTemp2]);
            Assert.Equal(first + 2, WBModeLUT.InternalToNominal[WhiteBalanceMode.ColorTemp3]);
        }
    }
}
