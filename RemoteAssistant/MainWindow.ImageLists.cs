/*
 * Loads pictures into the main window's image lists by creating one BitmapImage from a relative
 * path under the Images or LsImages folder for each Add call. Each list is built purely by order,
 * so an entry's position is set by how many Add calls come before it in that list. Many lists
 * repeat the same picture at several positions. Paired lists such as DriveModeImages and
 * DriveModeNewImages, or FormatImages and FormatImagesNew, hold overlapping pictures in different
 * orders. ConstructImageList only appends and clears nothing, so each call adds one more full set
 * to every list.
 */
using System;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace RemoteAssistant
{
    public partial class MainWindow : Window
    {
        #region public method

        /// <summary>
        /// Fills every list in one pass. Nothing is cleared first, so a second call would append a
        /// second copy after the first and leave each list twice as long. Every Add constructs a
        /// new BitmapImage, so a file named at two positions becomes two separate image objects
        /// that show the same picture.
        /// </summary>
        private void ConstructImageList()
        {
            // ExpModeImages gets 32 entries, positions 0 to 31. Positions 0, 1 and 2 all load the
            // program picture, so those three indices look the same. To change the picture for one
            // of them, replace its own line rather than inserting a new one, because an insert
            // would shift every later position by one.
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_PROGRAM.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_PROGRAM.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_PROGRAM.png", UriKind.Relative)));
            // Position 3 is the only green picture in this list. Tv and Av then alternate at
            // positions 4 to 7, so the Tv picture sits at 4 and 6 and the Av picture at 5 and 7.
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_GREEN.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_TV.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_AV.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_TV.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_AV.png", UriKind.Relative)));
            // Positions 8 and 9 are manual and bulb, and positions 10 to 12 repeat them after an
            // Av, so bulb also appears at 12 and manual at 11.
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MANUAL.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_BULB.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_AV.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MANUAL.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_BULB.png", UriKind.Relative)));
            // Positions 13 and 14 both load TAv and position 15 is SV. The X picture follows
            // twice, at 16 and 17.
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_TAV.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_TAV.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_SV.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_X.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_X.png", UriKind.Relative)));
            // Manual appears again at 18, and position 19 returns to the program picture, which
            // already appears at positions 0 to 2.
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MANUAL.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_PROGRAM.png", UriKind.Relative)));
            // Astro at 20 and the SCN auto picture at 21 each appear only once in this list.
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_ASTRO.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_SCNAAUTO.png", UriKind.Relative)));
            // Positions 22 to 25 repeat the P, Tv, Av, M sequence and 26 is TAv. Positions 27 to
            // 29 then repeat Av, M, TAv once more.
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_PROGRAM.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_TV.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_AV.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MANUAL.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_TAV.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_AV.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MANUAL.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_TAV.png", UriKind.Relative)));
            // The list ends with SV at both 30 and 31, making 32 entries in all. The highest index
            // this list holds is therefore 31.
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_SV.png", UriKind.Relative)));
            ExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_SV.png", UriKind.Relative)));

            // BatteryLevelImages has 7 entries. Positions 0, 1 and 2 all load the empty picture, 3
            // is low, 4 is half, 5 is full and 6 is the DC-in picture. The file name on this line
            // and the ones below is used exactly as written and must match the file on disk.
            BatteryLevelImages.Add(new BitmapImage(new Uri("Images\\BATTERY_EMPTY.png", UriKind.Relative)));
            BatteryLevelImages.Add(new BitmapImage(new Uri("Images\\BATTERY_EMPTY.png", UriKind.Relative)));
            BatteryLevelImages.Add(new BitmapImage(new Uri("Images\\BATTERY_EMPTY.png", UriKind.Relative)));
            BatteryLevelImages.Add(new BitmapImage(new Uri("Images\\BATTERY_LOW.png", UriKind.Relative)));
            BatteryLevelImages.Add(new BitmapImage(new Uri("Images\\BATTERY_HARF.png", UriKind.Relative)));
            BatteryLevelImages.Add(new BitmapImage(new Uri("Images\\BATTERY_FULL.png", UriKind.Relative)));
            BatteryLevelImages.Add(new BitmapImage(new Uri("Images\\BATTERY_DCIN.png", UriKind.Relative)));

            // GPSStatusImages has three entries in the order red (0), yellow (1), green (2).
            GPSStatusImages.Add(new BitmapImage(new Uri("Images\\GPS_RED.png", UriKind.Relative)));
            GPSStatusImages.Add(new BitmapImage(new Uri("Images\\GPS_YELLOW.png", UriKind.Relative)));
            GPSStatusImages.Add(new BitmapImage(new Uri("Images\\GPS_GREEN.png", UriKind.Relative)));

            // Each of the two-entry lists here and below puts the off or first-state picture at 0
            // and the other at 1. In ApertureKeepImages, 0 is keep-off and 1 is keep-on.
            ApertureKeepImages.Add(new BitmapImage(new Uri("Images\\KEEP_OFF.png", UriKind.Relative)));
            ApertureKeepImages.Add(new BitmapImage(new Uri("Images\\KEEP_ON.png", UriKind.Relative)));

            // AFModeImages reverses what a reader might expect from the name order: manual focus
            // is at 0 and AF at 1.
            AFModeImages.Add(new BitmapImage(new Uri("Images\\FOCUS_MF.png", UriKind.Relative)));
            AFModeImages.Add(new BitmapImage(new Uri("Images\\FOCUS_AF.png", UriKind.Relative)));

            // DriveModeImages has 9 entries, and its continuous pictures are not grouped. High is
            // at 1, low at 6 and medium at 8, with the self-timer and remote pictures at 2 to 5
            // and remote continuous at 7.
            DriveModeImages.Add(new BitmapImage(new Uri("Images\\DRIVE_SINGLE.png", UriKind.Relative)));
            DriveModeImages.Add(new BitmapImage(new Uri("Images\\DRIVE_CONTINUOUS_H.png", UriKind.Relative)));
            DriveModeImages.Add(new BitmapImage(new Uri("Images\\DRIVE_SELF_TIMER.png", UriKind.Relative)));
            DriveModeImages.Add(new BitmapImage(new Uri("Images\\DRIVE_SELF_TIMER_2SEC.png", UriKind.Relative)));
            DriveModeImages.Add(new BitmapImage(new Uri("Images\\DRIVE_REMOTE.png", UriKind.Relative)));
            DriveModeImages.Add(new BitmapImage(new Uri("Images\\DRIVE_REMOTE_3SEC.png", UriKind.Relative)));
            DriveModeImages.Add(new BitmapImage(new Uri("Images\\DRIVE_CONTINUOUS_L.png", UriKind.Relative)));
            DriveModeImages.Add(new BitmapImage(new Uri("Images\\DRIVE_REMOTE_CONTINUOUS.png", UriKind.Relative)));
            DriveModeImages.Add(new BitmapImage(new Uri("Images\\DRIVE_CONTINUOUS_M.png", UriKind.Relative)));

            // DriveModeNewImages has 23 entries and reuses many of DriveModeImages' files in a
            // different order. Single is at 0 in both lists, but continuous high is at 1 in the
            // older list and at 4 here. An index therefore only picks the right picture in the
            // list it was chosen for.
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_SINGLE.png", UriKind.Relative)));
            // Positions 1 to 3 are the auto-bracketing pictures: plain, self-timer and remote.
            // Continuous high, medium and low follow at 4, 5 and 6.
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_AUTO_BRT.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_AUTO_BRT_SELF_TIMER.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_AUTO_BRT_REMOTE.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_CONTINUOUS_H.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_CONTINUOUS_M.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_CONTINUOUS_L.png", UriKind.Relative)));
            // Self-timer, 2-second self-timer, remote, 3-second remote and remote continuous fill
            // positions 7 to 11. This is the same relative order they have at 2 to 5 and 7 in
            // DriveModeImages, but shifted.
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_SELF_TIMER.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_SELF_TIMER_2SEC.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_REMOTE.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_REMOTE_3SEC.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_REMOTE_CONTINUOUS.png", UriKind.Relative)));
            // Positions 12 to 17 hold the two M_UP pictures and then the four multi-exposure
            // pictures. The interval, multi-exposure interval and interval movie pictures take
            // positions 18 to 20.
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_M_UP.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_M_UP_REMOTE.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_MULTI_EXP.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_MULTI_EXP_CONTINUOUS.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_MULTI_EXP_SELF_TIMER.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_MULTI_EXP_REMOTE.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_INTERVAL.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_MULTI_EXP_INTERVAL.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_INTERVAL_MOVIE.png", UriKind.Relative)));
            // The last two entries are at positions 21 and 22, so 22 is the highest index in this
            // list.
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_STARSTREAM.png", UriKind.Relative)));
            DriveModeNewImages.Add(new BitmapImage(new Uri("Images\\DRIVE_SELF_TIMER_CONTINUOUS.png", UriKind.Relative)));

            // SD1Images and SD2Images each have two entries, with no card at 0 and normal at 1.
            SD1Images.Add(new BitmapImage(new Uri("Images\\SD_1_NO_CARD.png", UriKind.Relative)));
            SD1Images.Add(new BitmapImage(new Uri("Images\\SD_1_NORMAL.png", UriKind.Relative)));

            SD2Images.Add(new BitmapImage(new Uri("Images\\SD_2_NO_CARD.png", UriKind.Relative)));
            SD2Images.Add(new BitmapImage(new Uri("Images\\SD_2_NORMAL.png", UriKind.Relative)));

            // SD1ImagesNew has 5 entries: positions 0 to 2 are no card, 3 is protect and 4 is
            // normal. The normal picture is therefore at 4 here but at 1 in SD1Images.
            SD1ImagesNew.Add(new BitmapImage(new Uri("Images\\SD_1_NO_CARD.png", UriKind.Relative)));
            SD1ImagesNew.Add(new BitmapImage(new Uri("Images\\SD_1_NO_CARD.png", UriKind.Relative)));
            SD1ImagesNew.Add(new BitmapImage(new Uri("Images\\SD_1_NO_CARD.png", UriKind.Relative)));
            SD1ImagesNew.Add(new BitmapImage(new Uri("Images\\SD_1_PROTECT.png", UriKind.Relative)));
            SD1ImagesNew.Add(new BitmapImage(new Uri("Images\\SD_1_NORMAL.png", UriKind.Relative)));

            // SD2ImagesNew uses the same five-position layout as SD1ImagesNew, with the slot 2
            // pictures.
            SD2ImagesNew.Add(new BitmapImage(new Uri("Images\\SD_2_NO_CARD.png", UriKind.Relative)));
            SD2ImagesNew.Add(new BitmapImage(new Uri("Images\\SD_2_NO_CARD.png", UriKind.Relative)));
            SD2ImagesNew.Add(new BitmapImage(new Uri("Images\\SD_2_NO_CARD.png", UriKind.Relative)));
            SD2ImagesNew.Add(new BitmapImage(new Uri("Images\\SD_2_PROTECT.png", UriKind.Relative)));
            SD2ImagesNew.Add(new BitmapImage(new Uri("Images\\SD_2_NORMAL.png", UriKind.Relative)));

            // FormatImages has 6 entries in this order: JPEG (0), RAW (1), RAW plus (2), DNG (3),
            // RAW plus DNG (4) and TIFF (5).
            FormatImages.Add(new BitmapImage(new Uri("Images\\FILE_JPEG.png", UriKind.Relative)));
            FormatImages.Add(new BitmapImage(new Uri("Images\\FILE_RAW.png", UriKind.Relative)));
            FormatImages.Add(new BitmapImage(new Uri("Images\\FILE_RAW_PLUS.png", UriKind.Relative)));
            FormatImages.Add(new BitmapImage(new Uri("Images\\FILE_RAW_DNG.png", UriKind.Relative)));
            FormatImages.Add(new BitmapImage(new Uri("Images\\FILE_RAW_PLUS_DNG.png", UriKind.Relative)));
            FormatImages.Add(new BitmapImage(new Uri("Images\\FILE_TIFF.png", UriKind.Relative)));

            // FormatImagesWithDng has only 4 entries and no plain RAW or RAW plus picture. Index 1
            // here is DNG, while index 1 in FormatImages is RAW.
            FormatImagesWithDng.Add(new BitmapImage(new Uri("Images\\FILE_JPEG.png", UriKind.Relative)));
            FormatImagesWithDng.Add(new BitmapImage(new Uri("Images\\FILE_RAW_DNG.png", UriKind.Relative)));
            FormatImagesWithDng.Add(new BitmapImage(new Uri("Images\\FILE_RAW_PLUS_DNG.png", UriKind.Relative)));
            FormatImagesWithDng.Add(new BitmapImage(new Uri("Images\\FILE_TIFF.png", UriKind.Relative)));

            // FormatImagesNew holds the same six files as FormatImages but swaps the middle pair.
            // Index 2 loads DNG here and RAW plus in FormatImages, and index 3 loads RAW plus here
            // and DNG there.
            FormatImagesNew.Add(new BitmapImage(new Uri("Images\\FILE_JPEG.png", UriKind.Relative)));
            FormatImagesNew.Add(new BitmapImage(new Uri("Images\\FILE_RAW.png", UriKind.Relative)));
            FormatImagesNew.Add(new BitmapImage(new Uri("Images\\FILE_RAW_DNG.png", UriKind.Relative)));
            FormatImagesNew.Add(new BitmapImage(new Uri("Images\\FILE_RAW_PLUS.png", UriKind.Relative)));
            FormatImagesNew.Add(new BitmapImage(new Uri("Images\\FILE_RAW_PLUS_DNG.png", UriKind.Relative)));
            FormatImagesNew.Add(new BitmapImage(new Uri("Images\\FILE_TIFF.png", UriKind.Relative)));

            // ImageSizeImages has 7 entries from L at 0 down to VGA at 6, with 2M at 4 and 1M at
            // 5.
            ImageSizeImages.Add(new BitmapImage(new Uri("Images\\PIX_SIZE_L.png", UriKind.Relative)));
            ImageSizeImages.Add(new BitmapImage(new Uri("Images\\PIX_SIZE_M.png", UriKind.Relative)));
            ImageSizeImages.Add(new BitmapImage(new Uri("Images\\PIX_SIZE_S.png", UriKind.Relative)));
            ImageSizeImages.Add(new BitmapImage(new Uri("Images\\PIX_SIZE_XS.png", UriKind.Relative)));
            ImageSizeImages.Add(new BitmapImage(new Uri("Images\\PIX_SIZE_2M.png", UriKind.Relative)));
            ImageSizeImages.Add(new BitmapImage(new Uri("Images\\PIX_SIZE_1M.png", UriKind.Relative)));
            ImageSizeImages.Add(new BitmapImage(new Uri("Images\\PIX_SIZE_VGA.png", UriKind.Relative)));

            // MoviePixSizeImages has two entries, 4K at 0 and FHD at 1.
            MoviePixSizeImages.Add(new BitmapImage(new Uri("Images\\PIX_SIZE_4K.png", UriKind.Relative)));
            MoviePixSizeImages.Add(new BitmapImage(new Uri("Images\\PIX_SIZE_FHD.png", UriKind.Relative)));

            // StarImages runs in descending order, so position 0 is the three-star picture and
            // position 2 the one-star picture.
            StarImages.Add(new BitmapImage(new Uri("Images\\STAR_X3.png", UriKind.Relative)));
            StarImages.Add(new BitmapImage(new Uri("Images\\STAR_X2.png", UriKind.Relative)));
            StarImages.Add(new BitmapImage(new Uri("Images\\STAR_X1.png", UriKind.Relative)));

            // MovieFrameRateImages also runs in descending order: 60p (0), 30p (1), 24p (2).
            MovieFrameRateImages.Add(new BitmapImage(new Uri("Images\\FRAME_RATE_60P.png", UriKind.Relative)));
            MovieFrameRateImages.Add(new BitmapImage(new Uri("Images\\FRAME_RATE_30P.png", UriKind.Relative)));
            MovieFrameRateImages.Add(new BitmapImage(new Uri("Images\\FRAME_RATE_24P.png", UriKind.Relative)));

            // WBModeImages has 18 entries. The three fluorescent pictures D, N and W are at 4 to
            // 6, but the L fluorescent picture is at 15, after the manual (9 to 11) and colour
            // temperature (12 to 14) groups. CTE is at 16 and multi at 17.
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_AWB.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_DAYLIGHT.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_SHADE.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_CLOUDINESS.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_FL_D.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_FL_N.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_FL_W.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_TUNGSTEN.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_STROBE.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_MANUAL_1.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_MANUAL_2.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_MANUAL_3.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_COLOR_TEMP_1.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_COLOR_TEMP_2.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_COLOR_TEMP_3.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_FL_L.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_CTE.png", UriKind.Relative)));
            WBModeImages.Add(new BitmapImage(new Uri("Images\\WB_MULTI.png", UriKind.Relative)));

            // Position 0 is the in-progress picture and position 1 the finished picture.
            FileTransferringIndicaterImages.Add(new BitmapImage(new Uri("Images\\downloading.png", UriKind.Relative)));
            FileTransferringIndicaterImages.Add(new BitmapImage(new Uri("Images\\download_end.png", UriKind.Relative)));

            // The X guide order is neutral (0), minus (1), plus (2).
            AdjustGuideXImages.Add(new BitmapImage(new Uri("Images\\AREAADJUST_GUIDE_X_0.png", UriKind.Relative)));
            AdjustGuideXImages.Add(new BitmapImage(new Uri("Images\\AREAADJUST_GUIDE_X_MINUS.png", UriKind.Relative)));
            AdjustGuideXImages.Add(new BitmapImage(new Uri("Images\\AREAADJUST_GUIDE_X_PLUS.png", UriKind.Relative)));

            // The Y guide puts plus at 1 and minus at 2, the opposite of the X and R lists. The
            // same index therefore selects opposite signs in the Y list and the other two.
            AdjustGuideYImages.Add(new BitmapImage(new Uri("Images\\AREAADJUST_GUIDE_Y_0.png", UriKind.Relative)));
            AdjustGuideYImages.Add(new BitmapImage(new Uri("Images\\AREAADJUST_GUIDE_Y_PLUS.png", UriKind.Relative)));
            AdjustGuideYImages.Add(new BitmapImage(new Uri("Images\\AREAADJUST_GUIDE_Y_MINUS.png", UriKind.Relative)));

            // The R guide follows the X order: neutral, minus, plus.
            AdjustGuideRImages.Add(new BitmapImage(new Uri("Images\\AREAADJUST_GUIDE_R_0.png", UriKind.Relative)));
            AdjustGuideRImages.Add(new BitmapImage(new Uri("Images\\AREAADJUST_GUIDE_R_MINUS.png", UriKind.Relative)));
            AdjustGuideRImages.Add(new BitmapImage(new Uri("Images\\AREAADJUST_GUIDE_R_PLUS.png", UriKind.Relative)));

            // MovieExpModeImages has 31 entries that line up by position with the first 31 of
            // ExpModeImages. For example, 4 is Tv in both, 5 is Av and 13 is TAv. Where the still
            // list has a picture with no movie form here, such as green at 3, bulb at 9, X at 16
            // and 17, astro at 20 and SCN auto at 21, this list loads the movie P picture instead.
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_P.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_P.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_P.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_P.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_Tv.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_Av.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_Tv.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_Av.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_M.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_P.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_Av.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_M.png", UriKind.Relative)));
            // Position 12 loads Av, although the still list has bulb at 12. Position 15 is P where
            // the still list has SV.
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_Av.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_TAv.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_TAv.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_P.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_P.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_P.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_M.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_P.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_P.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_P.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_P.png", UriKind.Relative)));
            // Positions 23 to 29 follow the still list's Tv, Av, M, TAv, Av, M, TAv order exactly.
            // The closing SV at 30 also matches.
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_Tv.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_Av.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_M.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_TAv.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_Av.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_M.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_TAv.png", UriKind.Relative)));
            MovieExpModeImages.Add(new BitmapImage(new Uri("Images\\EXP_MODE_MOVIE_Sv.png", UriKind.Relative)));

            // The lists from here on load from the LsImages folder rather than Images.
            // LsAfModeImages has 7 entries, with AF at 0, manual focus at 5 and the 2.5M picture
            // last at 6.
            LsAfModeImages.Add(new BitmapImage(new Uri("LsImages\\606_FOCUS_AF.png", UriKind.Relative)));
            LsAfModeImages.Add(new BitmapImage(new Uri("LsImages\\606_FOCUS_MACRO.png", UriKind.Relative)));
            LsAfModeImages.Add(new BitmapImage(new Uri("LsImages\\606_FOCUS_1CM_MACRO.png", UriKind.Relative)));
            LsAfModeImages.Add(new BitmapImage(new Uri("LsImages\\606_FOCUS_PF.png", UriKind.Relative)));
            LsAfModeImages.Add(new BitmapImage(new Uri("LsImages\\606_FOCUS_INFINITY.png", UriKind.Relative)));
            LsAfModeImages.Add(new BitmapImage(new Uri("LsImages\\606_FOCUS_MF.png", UriKind.Relative)));
            LsAfModeImages.Add(new BitmapImage(new Uri("LsImages\\606_FOCUS_2_5M.png", UriKind.Relative)));

            // LsCIModeImages has 5 entries, positions 0 to 4.
            LsCIModeImages.Add(new BitmapImage(new Uri("LsImages\\606_IT_VI.png", UriKind.Relative)));
            LsCIModeImages.Add(new BitmapImage(new Uri("LsImages\\606_IT_STD.png", UriKind.Relative)));
            LsCIModeImages.Add(new BitmapImage(new Uri("LsImages\\606_IT_MIYABI.png", UriKind.Relative)));
            LsCIModeImages.Add(new BitmapImage(new Uri("LsImages\\606_IT_POSI.png", UriKind.Relative)));
            LsCIModeImages.Add(new BitmapImage(new Uri("LsImages\\606_IT_BW.png", UriKind.Relative)));

            // LsExpModeImages has 7 entries. The program file at its position 1 is the same file
            // LsProgModeImages loads at its position 0.
            LsExpModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_AUTO.png", UriKind.Relative)));
            LsExpModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_PROGRAM.png", UriKind.Relative)));
            LsExpModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_SCN.png", UriKind.Relative)));
            LsExpModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_U1.png", UriKind.Relative)));
            LsExpModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_U2.png", UriKind.Relative)));
            LsExpModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_MOVIE.png", UriKind.Relative)));
            LsExpModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_CALS.png", UriKind.Relative)));

            // LsProgModeImages has 42 entries, positions 0 to 41. Its program picture is at 0, and
            // the scene pictures follow from 1 to 7.
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_PROGRAM.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_PORTRAIT.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_LANDSCAPE.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_SPORT.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_NIGHT_SCENE.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_FLOWER.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_SURF_AND_SNOW.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_SUNSET.png", UriKind.Relative)));
            // BLANK occupies positions 8, 11, 12, 13, 16, 18, 20, 21, 25 and 29. Removing any of
            // these lines would shift every later picture down one position.
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\BLANK.png", UriKind.Relative)));
            // The text-mode picture appears at 9 and again at 34, so both indices show the same
            // icon.
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_TEXT_MODE.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_NIGHT_VIEW_PORTRAIT.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\BLANK.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\BLANK.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\BLANK.png", UriKind.Relative)));
            // Movie is at 14, candle light at 15 and CALS at 17, with a BLANK at 16 between them.
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MOVIE.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_CANDLE_LIGHT.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\BLANK.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_CALS.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\BLANK.png", UriKind.Relative)));
            // The high-sensitivity picture appears here at 19 and again at 31.
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_HIGH_SENS.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\BLANK.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\BLANK.png", UriKind.Relative)));
            // Pet, digital microscope and blue sky take positions 22 to 24. Positions 26 to 28
            // hold sunset portrait, the GYAKKO picture and group photo.
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_PET.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_DIGITAL_MICROSSCOPE.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_BLUE_SKY.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\BLANK.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_SUNSET_PORTRAIT.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_GYAKKO.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_GROUP_PHOTO.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\BLANK.png", UriKind.Relative)));
            // Position 30 is the watermark options picture. Positions 32 to 36 run firefighting,
            // skew correct, text mode, zoom macro and the KASUMI removal picture.
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_WATERMARK_OPTIONS.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_HIGH_SENS.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_FIREFIGHTING.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_SKEW_CORRECT_MODE.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_TEXT_MODE.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_ZOOM_MACRO.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_KASUMI_REMOVAL.png", UriKind.Relative)));
            // The last five entries are HDR (37), interval shot (38), interval movie (39),
            // high-speed movie (40) and depth (41).
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_HDR.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_INTERVAL_SHOT.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_INTERVAL_MOVIE.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_HIGH_SPEED_MOVIE.png", UriKind.Relative)));
            LsProgModeImages.Add(new BitmapImage(new Uri("LsImages\\606_EXP_MODE_DEPTH.png", UriKind.Relative)));
        }

        #endregion
    }
}
