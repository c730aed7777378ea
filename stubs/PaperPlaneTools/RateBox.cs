// Stand-in for PaperPlaneTools' RateBox (the "rate this app" prompt): records that the prompt was asked for, and logs it.
using UnityEngine;

namespace PaperPlaneTools
{
    public class RateBox
    {
        static RateBox instance;

        public static RateBox Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RateBox();
                }
                return instance;
            }
        }

        /// <summary>
        /// How many times Show was called.
        /// </summary>
        public int ShowCount;

        /// <summary>
        /// How many times ForceShow was called.
        /// </summary>
        public int ForceShowCount;

        public void Show()
        {
            ShowCount++;
            Debug.Log("[RateBox] Rating prompt asked for.");
        }

        public void ForceShow()
        {
            ForceShowCount++;
            Debug.Log("[RateBox] Rating prompt forced.");
        }
    }
}
