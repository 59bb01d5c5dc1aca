/*
 * Animates a logo picture box by cycling five frames on a 200 ms Windows Forms timer, and shows a
 * still image when stopped. The constructor loads the large or the small set of frames.
 * LogoPictureBox must be assigned before StartRefreshImage, StopRefreshImage or SetDefaultImage,
 * because the tick handler and those methods write to it.
 */
using System;
using System.Windows.Forms;

using Image = System.Drawing.Image;

namespace Alteno.Utils
{
    /// <summary>
    /// Logo 우턴쪽에 동작하는 심볼을 컨트롤한다.
    /// </summary>
    public class LogoRefresh
    {
        const int REFRESH_LOGO_ANI_IMAGE = 1;
        Image image_logo_1;
        Image image_logo_2;
        Image image_logo_3;
        Image image_logo_4;
        Image image_logo_5;
        Image image_logo_stop;

        Timer refreshLogoTimer;
        PictureBox logoPictureBox;
        public PictureBox LogoPictureBox
        {
            get { return logoPictureBox; }
            set { logoPictureBox = value;}
        }

        int curImageNum;

        public LogoRefresh(Boolean isLargeImage)
        {
            if (isLargeImage)
            {
                image_logo_1 = Framework.ResourceManager.Instance.GetImage("logo_ani_lg_1");
                image_logo_2 = Framework.ResourceManager.Instance.GetImage("logo_ani_lg_2");
                image_logo_3 = Framework.ResourceManager.Instance.GetImage("logo_ani_lg_3");
                image_logo_4 = Framework.ResourceManager.Instance.GetImage("logo_ani_lg_4");
                image_logo_5 = Framework.ResourceManager.Instance.GetImage("logo_ani_lg_5");
                // In large mode the stop image is the same resource as the fifth frame; in small
                // mode it is logo_header.
                image_logo_stop  = Framework.ResourceManager.Instance.GetImage("logo_ani_lg_5");
            }
            else
            {
                image_logo_1 = Framework.ResourceManager.Instance.GetImage("logo_ani_1");
                image_logo_2 = Framework.ResourceManager.Instance.GetImage("logo_ani_2");
                image_logo_3 = Framework.ResourceManager.Instance.GetImage("logo_ani_3");
                image_logo_4 = Framework.ResourceManager.Instance.GetImage("logo_ani_4");
                image_logo_5 = Framework.ResourceManager.Instance.GetImage("logo_ani_5");
                image_logo_stop = Framework.ResourceManager.Instance.GetImage("logo_header");
            }
            refreshLogoTimer = new Timer();
            refreshLogoTimer.Tick += new EventHandler(RefreshLogoImage);
            refreshLogoTimer.Interval = 200;
        }

        /// <summary>
        /// curImageNum names the frame to show on this tick. Each case shows that frame and
        /// advances, wrapping from 5 back to 1; a value outside 1–5 leaves the image unchanged.
        /// </summary>
        void RefreshLogoImage(Object o, EventArgs e)
        {
            switch (curImageNum)
            {
                case 1:
                    curImageNum = 2;
                    LogoPictureBox.Image = image_logo_1;
                    break;
                case 2:
                    curImageNum = 3;
                    LogoPictureBox.Image = image_logo_2;
                    break;
                case 3:
                    curImageNum = 4;
                    LogoPictureBox.Image = image_logo_3;

                    break;
                case 4:
                    curImageNum = 5;
                    LogoPictureBox.Image = image_logo_4;
                    break;
                case 5:
                    curImageNum = 1;
                    LogoPictureBox.Image = image_logo_5;
                    break;
            }

        }

        public void StartRefreshImage()
        {
            // Starting at 5 makes the first tick show frame 5, then 1, 2, 3, 4, 5 and so on, every
            // 200 ms.
            curImageNum = 5;

            refreshLogoTimer.Enabled = true;
        }

        public void StopRefreshImage()
        {
            // Resetting to 5 here means a later Start behaves the same as the first one.
            curImageNum = 5;
            LogoPictureBox.Image = image_logo_stop;
            refreshLogoTimer.Enabled = false;
        }

        /**
         * 기본이미지를 로고에 표시함.
         */
        public void SetDefaultImage()
        {
            curImageNum = 5;
            LogoPictureBox.Image = image_logo_stop;
        }

        /**
         * 심볼 변경을 진행중인지 알려줌.
         */
        public bool IsProcessRefresh()
        {
            // Timer.Enabled serves as the running flag; only StartRefreshImage and
            // StopRefreshImage change it.
            if (refreshLogoTimer.Enabled)
                return true;
            return false;
        }
    }
}
