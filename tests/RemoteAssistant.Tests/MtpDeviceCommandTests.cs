/*
 * Drives MtpDevice against a CameraFixture camera and checks what reaches the camera and what
 * comes back. The cases cover release commands and their parameters, the live view loop started
 * and stopped through PcLiveViewMode, transfer of a captured object on a condition poll, handing a
 * saved file to an outer viewer, and the result of a composition adjustment. Each test connects
 * its own fixture, and tests that write files use a new temporary folder deleted after the fixture
 * is disposed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using PortableDeviceApiLib;
using RemoteAssistant;
using RemoteAssistant.MtpDeviceUtility;
using Xunit;
using static RemoteAssistant.Tests.CameraFixture;

namespace RemoteAssistant.Tests
{
    public class MtpDeviceCommandTests
    {
        private static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ra-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void ReleaseReachesTheCameraWithAFFirstWhenAsked()
        {
            using (CameraFixture f = Connected())
            {
                // IsReleaseWithAF is read as each release is sent: this first one goes without AF
                // and the next with it.
                f.Device.CamRelease(true);
                f.Device.IsReleaseWithAF = true;
                f.Device.CamRelease(true);
                f.Device.CamRelease(false);

                StandInOperation[] releases = f.Received(MtpOpCode.InitiateVelravoCapture);
                Assert.Equal(ReleaseBtnMode.ReleaseOnly, releases[0].Params[0]);
                Assert.Equal(ReleaseBtnMode.AF_Release, releases[1].Params[0]);
                // Only CamRelease(false) is expected to produce a TerminateVelravoCapture.
                Assert.Single(f.Received(MtpOpCode.TerminateVelravoCapture));
            }
        }

        [Fact]
        public void LiveViewDeliversFramesUntilStopped()
        {
            using (CameraFixture f = Connected())
            {
                byte[] frame = { 0xFF, 0xD8, 1, 2, 3 };
                f.Camera.LiveViewFrame = frame;
                f.Camera.Properties[MtpDevPropCode.UsbLiveViewMode] = new byte[] { 0 };

                f.Device.PcLiveViewMode = true;
                // Frames arrive from polling on another thread, so the test waits for the
                // LiveViewRefreshed notification before reading the frame.
                Assert.True(f.WaitFor("LiveViewRefreshed"));
                Assert.True(f.Device.PcLiveViewMode);
                Assert.Equal(frame, f.Device.MemStreamLVFrame.ToArray());
                // Starting live view wrote 1 to the camera's live view property.
                Assert.Equal(new byte[] { 1 }, f.Camera.Properties[MtpDevPropCode.UsbLiveViewMode]);

                f.Device.PcLiveViewMode = false;
                Assert.False(f.Device.PcLiveViewMode);
                Assert.Equal(new byte[] { 0 }, f.Camera.Properties[MtpDevPropCode.UsbLiveViewMode]);
                // After stopping, the number of frame requests must not grow over five polling
                // intervals, which shows the polling loop has ended.
                int fetched = f.Received(MtpOpCode.GetLiveViewFrameData).Length;
                Thread.Sleep(5 * Defines.LV_POLLING_INTERVAL);
                Assert.Equal(fetched, f.Received(MtpOpCode.GetLiveViewFrameData).Length);

                // A camera that refuses live view makes the start fail.
                f.Camera.Responses[MtpOpCode.SetDevicePropValue] = MtpResCode.DeviceBusy;
                Assert.ThrowsAny<Exception>(() => f.Device.PcLiveViewMode = true);
                Assert.False(f.Device.PcLiveViewMode);
            }
        }

        [Fact]
        public void CapturedImageIsSavedUnderItsNameAndAnUnwantedKindIsNot()
        {
            string folder = NewFolder();
            using (CameraFixture f = Connected())
            {
                // Byte values run 0 to 255 over and over, so a block read at a wrong offset would
                // change the saved file.
                byte[] jpeg = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
                byte[] postView = { 9, 9, 9 };
                f.Device.saveFolder = folder;
                f.Device.IsJpgSaving = true;
                f.Device.IsShowLargePostView = true;
                f.Camera.Objects[7] = new StandInObject
                {
                    Info = CameraFixture.ObjectInfo("IMGP0001.JPG", (uint)jpeg.Length),
                    Data = jpeg,
                    SubImage = postView,
                    MainImage = new byte[] { 8, 8 },
                };
                // The flag marks a waiting transfer candidate, and the handle 7 matches the key in
                // Objects.
                f[ConditionIndex.TRANS_CD_OBJ_FLAG] = 1;
                f[ConditionIndex.TRANS_CD_OBJ_HNDL] = 7;
                // Cleared so that only notifications raised by this poll are checked.
                f.ClearNotified();

                f.Device.PollCondition();
                Assert.Equal(jpeg, File.ReadAllBytes(Path.Combine(folder, "IMGP0001.JPG")));
                Assert.Equal("IMGP0001.JPG", f.Device.SaveFileName);
                Assert.Equal(postView, f.Device.MemStreamPostView.ToArray());
                string[] expected = { "TransferringFileNameNotified", "PostViewRefreshed", "LargePostViewRefreshed", "FileTransferred" };
                // The filter drops any other names, so only the order of these four is checked.
                Assert.Equal(expected, f.Notified.Where(n => expected.Contains(n)).ToArray());
                Assert.Single(f.Received(MtpOpCode.DeleteTransferCandidate));

                // A RAW file while only JPEG is wanted is left on the camera's side.
                f.Camera.Objects[8] = new StandInObject { Info = CameraFixture.ObjectInfo("IMGP0002.PEF", 4), Data = new byte[4] };
                // The flag is still 1 from the first case, so only the handle changes.
                f[ConditionIndex.TRANS_CD_OBJ_HNDL] = 8;
                f.ClearNotified();
                f.Device.PollCondition();
                Assert.False(File.Exists(Path.Combine(folder, "IMGP0002.PEF")));
                Assert.DoesNotContain("FileTransferred", f.Notified);
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void OuterViewerGetsPathNameAndRotation()
        {
            string folder = NewFolder();
            string viewer = Path.Combine(folder, "viewer.sh");
            string argsFile = Path.Combine(folder, "args.txt");
            // The script writes each argument on its own line to a temporary file and then renames
            // it, so the test never reads a half-written args file. It needs /bin/sh and chmod.
            File.WriteAllText(viewer, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"" + argsFile + ".tmp\" && mv \"" + argsFile + ".tmp\" \"" + argsFile + "\"\n");
            Process.Start("chmod", "+x \"" + viewer + "\"").WaitForExit();
            using (CameraFixture f = Connected())
            {
                f.Device.saveFolder = folder;
                f.Device.IsJpgSaving = true;
                f.Device.IsShowLargePostView = true;
                f.Device.IsOuterViewer = true;
                f.Device.OuterViewerPath = viewer;
                f.Camera.Objects[3] = new StandInObject { Info = CameraFixture.ObjectInfo("IMGP0003.JPG", 2), Data = new byte[] { 1, 2 } };
                f[ConditionIndex.TRANS_CD_OBJ_FLAG] = 1;
                f[ConditionIndex.TRANS_CD_OBJ_HNDL] = 3;
                // This condition value is expected back as the viewer's third argument, "3".
                f[ConditionIndex.CAPTURE_IMG_INFO] = 3;

                f.Device.PollCondition();
                // Waits up to 300 × 50 ms = 15 s for the viewer process to write its arguments.
                for (int i = 0; i < 300 && !File.Exists(argsFile); i++)
                {
                    Thread.Sleep(50);
                }
                Assert.Equal(new[] { Path.Combine(folder, "IMGP0003.JPG"), "IMGP0003.JPG", "3" }, File.ReadAllLines(argsFile));
                // With an outer viewer set, the large post view is not refreshed.
                Assert.DoesNotContain("LargePostViewRefreshed", f.Notified);
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CompositionAdjustmentReturnsTheCameraResponse()
        {
            using (CameraFixture f = Connected())
            {
                byte dir, amount;
                // The camera's reply (up, 3) differs from the requested amount 1, so the out
                // values are shown to come from the response, not the request.
                f.Camera.ResponseParams[MtpOpCode.SetCompositionAdjustmentOffset] = new uint[] { CmpAdjDir.up, 3 };
                Assert.Equal(MtpResCode.Ok, f.Device.CompositionAdjustment(CmpAdjDir.up, 1, out dir, out amount));
                Assert.Equal(new uint[] { CmpAdjDir.up, 1 }, f.Received(MtpOpCode.SetCompositionAdjustmentOffset)[0].Params);
                Assert.Equal(CmpAdjDir.up, dir);
                Assert.Equal(3, amount);

                // The operation is now answered ParameterReachedTheLimit without being carried
                // out, and that code is returned rather than thrown.
                f.Camera.Responses[MtpOpCode.SetCompositionAdjustmentOffset] = MtpResCode.ParameterReachedTheLimit;
                Assert.Equal(MtpResCode.ParameterReachedTheLimit, f.Device.CompositionAdjustment(CmpAdjDir.up, 1, out dir, out amount));
            }
        }
    }
}
