/*
 * Classifies the screen as Large or Small once, in the static constructor. It computes the
 * physical diagonal in inches from DisplayMetricsAndroid and compares it with LargeInchPerimeter,
 * which is 5. ConfigureTouchController then shows and enables either the tablet or the phone
 * variant of the Walk stick and of the Jump and Action zones, and hides and disables the other.
 * ScreenSize is computed only at that first point, so changing LargeInchPerimeter later does not
 * reclassify the screen.
 */
using UnityEngine;

public static class DeviceTypeConfig
{
        /// <summary>
        /// Runs once before any member is first used, so ScreenSize is set before
        /// ConfigureTouchController reads it.
        /// </summary>
        static DeviceTypeConfig()
        {
            Init();
        }

        //Size of displays with larger perimeter are interpreted as tablets (5" assumed)
        public static float LargeInchPerimeter { get; set; }

        public enum MobileOsEnum
        {
            iOS,
            Android,
            NoHandheld,
            Unknown
        }

        public enum ScreenSizeEnum
        {
            Large,
            Small
        }

        public static ScreenSizeEnum ScreenSize { get; set; }


        private static void Init()
        {
            // Must be set before detection, which compares against it.
            LargeInchPerimeter = 5f;

            ScreenSize = DetectScreenSize(DetectMobileOsEnum());
        }

		private static MobileOsEnum DetectMobileOsEnum()
		{
			MobileOsEnum mobOs = MobileOsEnum.Unknown;
			
			// Any handheld device is classified as Android and anything else as NoHandheld, so
			// Unknown is never returned.
			if(SystemInfo.deviceType != DeviceType.Handheld)
			{
				Debug.Log("Currently used device type: " + SystemInfo.deviceType);
				mobOs = MobileOsEnum.NoHandheld;
			}
			else
			{
				Debug.Log("Devicetype Android");
				mobOs = MobileOsEnum.Android;
			}


			return mobOs;
		}


        private static ScreenSizeEnum DetectScreenSize(MobileOsEnum mobileOs)
        {
            // The comparison is strict, so a diagonal of exactly 5.0 inches counts as Small.
            return CalculateAndroidScreenSize() > LargeInchPerimeter ? ScreenSizeEnum.Large : ScreenSizeEnum.Small;
        }


        private static float CalculateAndroidScreenSize()
        {
            // Pixel count divided by dots per inch gives the physical size of each axis in inches.
            float widthInches = DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI;
            float heightInches = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;

            // Pythagoras: a 3 × 4 inch screen has a 5-inch diagonal.
            float diagonalTotalSquared = widthInches * widthInches + heightInches * heightInches;
            return Mathf.Sqrt(diagonalTotalSquared);
        }

        public static void ConfigureTouchController(ref TouchController touchController)
        {
            // Each of the three controls has one variant hidden and disabled and the other shown
            // and enabled.
            if (ScreenSize == ScreenSizeEnum.Large)
            {
                touchController.GetStick("Walk").Hide(true);
                touchController.GetStick("Walk").Disable(true);
                touchController.GetStick("Walk_Tablet").Show(true);
                touchController.GetStick("Walk_Tablet").Enable(true);


                touchController.GetZone("Jump").Hide(true);
                touchController.GetZone("Jump").Disable(true);
                touchController.GetZone("Jump_Tablet").Show(true);
                touchController.GetZone("Jump_Tablet").Enable(true);

                touchController.GetZone("Action").Hide(true);
                touchController.GetZone("Action").Disable(true);
                touchController.GetZone("Action_Tablet").Show(true);
                touchController.GetZone("Action_Tablet").Enable(true);
            }
            else
            {
                touchController.GetStick("Walk").Show(true);
                touchController.GetStick("Walk").Enable(true);
                touchController.GetStick("Walk_Tablet").Hide(true);
                touchController.GetStick("Walk_Tablet").Disable(true);

                touchController.GetZone("Jump_Tablet").Hide(true);
                touchController.GetZone("Jump_Tablet").Disable(true);
                touchController.GetZone("Jump").Show(true);
                touchController.GetZone("Jump").Enable(true);

                touchController.GetZone("Action_Tablet").Hide(true);
                touchController.GetZone("Action_Tablet").Disable(true);
                touchController.GetZone("Action").Show(true);
                touchController.GetZone("Action").Enable(true);
            }
        }
}
