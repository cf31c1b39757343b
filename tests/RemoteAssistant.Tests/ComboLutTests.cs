using Xunit;

namespace RemoteAssistant.Tests
{
    // The drop-downs show the camera's WB and drive modes in their own order: the window reads a
    // camera value through InternalToNominal.
    public class ComboLutTests
    {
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
