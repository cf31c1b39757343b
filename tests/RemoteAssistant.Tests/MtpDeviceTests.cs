/*
 * Exercises MtpDevice against a CameraFixture that plays the camera. Each test sets camera
 * condition values through the fixture indexer and then drives the device through IsSupported,
 * Connect, polling or its setting properties. It then checks what came back: properties the camera
 * holds, operations it received, and notification names in Notified. Connected(...) builds a
 * fixture that is already connected and takes a callback that seeds the camera state first.
 */
using System;
using System.Runtime.InteropServices;
using PortableDeviceApiLib;
using RemoteAssistant;
using RemoteAssistant.MtpDeviceUtility;
using Xunit;
using static RemoteAssistant.Tests.CameraFixture;

namespace RemoteAssistant.Tests
{
    public class MtpDeviceTests
    {
        /// <summary>
        /// Packs the values into bytes in the machine's byte order, four bytes each, so U32(1, 125)
        /// gives eight bytes holding a numerator and a denominator.
        /// </summary>
        private static byte[] U32(params uint[] values)
        {
            byte[] data = new byte[values.Length * 4];
            Buffer.BlockCopy(values, 0, data, 0, data.Length);
            return data;
        }

        [Fact]
        public void ConnectsToSupportedCameraAndReadsItsStatus()
        {
            using (CameraFixture f = new CameraFixture(Defines.MODELNO_K_3III, "1.40"))
            {
                f[ConditionIndex.EXPOSURE_MODE] = ExpMode.Av;
                string name = "";
                int level;
                // IsSupported reports the model name through the ref argument and the support
                // level through the out argument, from the device ID alone.
                Assert.True(MtpDevice.IsSupported(f.Camera.DeviceID, ref name, out level));
                Assert.Equal(CameraSupportLevel.SupportedCameraNew, level);
                Assert.Equal(Defines.MODEL_K_3III, name);

                f.Device.Model = name;
                f.Device.Connect();
                Assert.Equal(MtpResCode.Ok, f.Device.ConnectResult);
                Assert.Equal("1234567", f.Device.SerialNumber);
                Assert.Equal("1.40", f.Device.FirmVersion);
                Assert.Equal((int)ExpMode.Av, f.Device.ExposureMode);
                Assert.True(f.Camera.IsSessionOpen);
                // The first SetVelravoVendorMode request recorded during Connect carries the
                // vendor-on parameter.
                Assert.Equal(new[] { Defines.PENTAX_VENDOR_ON }, f.Received(MtpOpCode.SetVelravoVendorMode)[0].Params);

                // The polling reads the camera's new status and says so.
                f[ConditionIndex.EXPOSURE_MODE] = ExpMode.M;
                // Starts the timed polling, and WaitFor then blocks until a ConditionChanged
                // notification arrives, returning false if none does.
                f.Device.TimerInitialize();
                Assert.True(f.WaitFor("ConditionChanged"));
                Assert.Equal((int)ExpMode.M, f.Device.ExposureMode);

                f.Device.Disconnect();
                // A second Disconnect must not throw; the vendor-off request is still the second
                // recorded SetVelravoVendorMode call.
                f.Device.Disconnect();
                Assert.False(f.Camera.IsSessionOpen);
                Assert.Equal(new[] { Defines.PENTAX_VENDOR_OFF }, f.Received(MtpOpCode.SetVelravoVendorMode)[1].Params);
            }
        }

        [Fact]
        public void CardStateGivesTheSlotsTwoStateValue()
        {
            // A raw slot state of 4 becomes 1 in SD1State and 0 stays 0, while Sd1CardState keeps
            // the raw 4.
            using (CameraFixture f = Connected(c => { c[ConditionIndex.SD1_CARD_STATE] = 4; c[ConditionIndex.SD2_CARD_STATE] = 0; }))
            {
                Assert.Equal(1, f.Device.SD1State);
                Assert.Equal(0, f.Device.SD2State);
                Assert.Equal(4, f.Device.Sd1CardState);
            }
        }

        /// <summary>
        /// Cases in order: a foreign vendor ID, a Pentax vendor ID with another maker string, an
        /// unknown model number, and a known model whose firmware 1.22 is below what is supported.
        /// </summary>
        [Theory]
        [InlineData(6u, Defines.MKR_RIM, Defines.MODELNO_K_3III, "1.40", CameraSupportLevel.NotPentaxCamera)]
        [InlineData(Defines.PENTAX_VENDOR_ID, "OTHER MAKER", Defines.MODELNO_K_3III, "1.40", CameraSupportLevel.NotPentaxCamera)]
        [InlineData(Defines.PENTAX_VENDOR_ID, Defines.MKR_PTX, 12345u, "1.40", CameraSupportLevel.NotSupportedCamera)]
        [InlineData(Defines.PENTAX_VENDOR_ID, Defines.MKR_RICOH, Defines.MODELNO_645Z, "1.22", CameraSupportLevel.NotSupportedFWVersion)]
        public void RefusesWhatItDoesNotSupport(uint vendor, string maker, uint modelNo, string firmware, int expected)
        {
            using (CameraFixture f = new CameraFixture(modelNo, firmware, maker, vendor))
            {
                string name = "";
                int level;
                Assert.False(MtpDevice.IsSupported(f.Camera.DeviceID, ref name, out level));
                Assert.Equal(expected, level);
            }
        }

        [Fact]
        public void NoDeviceOrARefusingOneIsNotConnected()
        {
            string name = "";
            int level;
            // An ID with no attached device makes the portable-device layer throw rather than
            // return a level.
            Assert.ThrowsAny<COMException>(() => MtpDevice.IsSupported("usb#not-attached", ref name, out level));

            // A camera in movie mode refuses the vendor mode; ConnectResult says why.
            using (CameraFixture f = new CameraFixture())
            {
                f.Camera.Responses[MtpOpCode.SetVelravoVendorMode] = MtpResCode.NotSupportedMovieMode;
                // Connect throws, and ConnectResult still keeps the camera's non-Ok answer.
                Assert.ThrowsAny<Exception>(() => f.Device.Connect());
                Assert.Equal(0xA005, f.Device.ConnectResult);
            }

            // A camera that went away no longer answers its device information.
            using (CameraFixture f = Connected())
            {
                byte[] info;
                Assert.Equal(MtpResCode.Ok, f.Device.MtpGetDeviceInfo(out info));
                // After Detach the same request made before it no longer returns Ok.
                f.Camera.Detach();
                Assert.NotEqual(MtpResCode.Ok, f.Device.MtpGetDeviceInfo(out info));
            }
        }

        [Fact]
        public void SettingReachesTheCameraAndIsReadBackOrReportedAsFailed()
        {
            using (CameraFixture f = Connected(c =>
            {
                // Current shutter 1/125 and fastest 1/8000 seed the Tv list, and the ShutterSpeed
                // property matches as numerator 1, denominator 125.
                c[ConditionIndex.TV_CALCULATED_NUM] = 1;
                c[ConditionIndex.TV_CALCULATED_DEN] = 125;
                c[ConditionIndex.TV_CALCULATED_MAX_NUM] = 1;
                c[ConditionIndex.TV_CALCULATED_MAX_DEN] = 8000;
                c.Camera.Properties[MtpDevPropCode.ShutterSpeed] = U32(1, 125);
            }))
            {
                int index = f.Device.TvCbxItems.IndexOf("1/250");
                // Setting the index writes the chosen speed to the camera as numerator 1,
                // denominator 250.
                f.Device.TvCurrentIndex = index;
                Assert.Equal(U32(1, 250), f.Camera.Properties[MtpDevPropCode.ShutterSpeed]);

                // The camera takes it over; the next poll reads it back.
                f[ConditionIndex.TV_CALCULATED_DEN] = 250;
                // The poll reads 1/250 back and must keep the same index without raising
                // CameraSettingFailed.
                f.Device.PollCondition();
                Assert.Equal(index, f.Device.TvCurrentIndex);
                Assert.Equal("1/250", f.Device.TvText);
                Assert.DoesNotContain("CameraSettingFailed", f.Notified);

                // Any later SetDevicePropValue is refused, so the white balance write must raise
                // CameraSettingFailed.
                f.Camera.Responses[MtpOpCode.SetDevicePropValue] = MtpResCode.InvalidDevicePropValue;
                f.Device.WBMode = (int)WhiteBalanceMode.Daylight;
                Assert.Contains("CameraSettingFailed", f.Notified);
            }
        }

        /// <summary>
        /// Vivid is read and written with the same code, while Satobi and AutoSelect are read with
        /// one code and written with another.
        /// </summary>
        [Theory]
        [InlineData(ImageToneMode.Vivid, ImageToneMode.Vivid)]
        [InlineData(ImageToneMode.GetSatobi, ImageToneMode.SetSatobi)]
        [InlineData(ImageToneMode.GetAutoSelect, ImageToneMode.SetAutoSelect)]
        public void ImageToneIsWrittenWithItsSetCode(byte readCode, byte written)
        {
            using (CameraFixture f = Connected(c => c.Camera.Properties[MtpDevPropCode.ImageTone] = new byte[1]))
            {
                f.Device.CIMode = readCode;
                Assert.Equal(new[] { written }, f.Camera.Properties[MtpDevPropCode.ImageTone]);
            }
        }

        [Fact]
        public void ApertureListFollowsOpenApertureAndExposureStep()
        {
            using (CameraFixture f = Connected(c =>
            {
                // Open aperture 28/10 is F2.8 and the current value 56/10 is F5.6, which sits at
                // index 6 of the third-stop list F2.8, 3.2, 3.5, 4.0, 4.5, 5.0, 5.6.
                c[ConditionIndex.AV_OPEN_NUM] = 28;
                c[ConditionIndex.AV_OPEN_DEN] = 10;
                c[ConditionIndex.AV_CALCULATED_NUM] = 56;
                c[ConditionIndex.AV_CALCULATED_DEN] = 10;
            }))
            {
                Assert.Equal(new[] { "F2.8", "F3.2", "F3.5", "F4.0" }, f.Device.AvCbxItems.GetRange(0, 4).ToArray());
                Assert.Equal(6, f.Device.AvCurrentIndex);
                Assert.Equal("F5.6", f.Device.AvText);

                // Step value 1 rebuilds the list in half stops, F2.8, 3.3, 4.0, 4.8, 5.6, so F5.6
                // moves to index 4 and CamParamListChanged is raised.
                f[ConditionIndex.EXPOSURE_STEP] = 1;
                f.Device.PollCondition();
                Assert.Contains("CamParamListChanged", f.Notified);
                Assert.Equal(new[] { "F2.8", "F3.3", "F4.0", "F4.8" }, f.Device.AvCbxItems.GetRange(0, 4).ToArray());
                Assert.Equal(4, f.Device.AvCurrentIndex);
            }
        }
    }
}
