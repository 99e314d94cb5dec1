/*
 * Hands out one shared VideoUserControl for peer-to-peer video. It is created on the first request
 * and discarded by Reset. Every access takes the same lock, so the check-and-create step and the
 * reset cannot interleave across threads.
 */
using System;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Controls;

namespace Framework
{
    internal class VideoUserControlFactory
    {
        public enum VideoUserControType
        {
            P2P = 0,
            AAC = 1
        }
        private static VideoUserControl videoControl = null;
        private static object access = new object();

        /// <summary>
        /// Resets the shared VideoUserControl object
        /// </summary>
        public static void Reset()
        {
            lock (access)
            {
                if (videoControl != null)
                {
                    // The current control is reset before it is dropped, so the next request
                    // builds a new one.
                    videoControl.Reset();
                }
                videoControl = null;
            }
        }

        public static bool GetVideoUserControl(VideoUserControlFactory.VideoUserControType type, ref VideoUserControl videoUserControl, ILanguageManager languageManager, IConfigurationDataManager configurationDataManager)
        {
            bool isNewControl = false;
            lock (access)
            {
                // Only P2P is served; for AAC the ref argument is left unchanged and false is
                // returned.
                if (type.Equals(VideoUserControType.P2P))
                {
                    if (videoControl == null)
                    {
                        videoControl = new VideoUserControl(languageManager, configurationDataManager);
                        // True tells the caller that this call created the control; later calls
                        // reuse it and return false until Reset clears it.
                        isNewControl = true;
                    }

                    videoUserControl = videoControl;
                }

            }

            return isNewControl;
        }
    }
}
