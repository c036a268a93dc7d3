/*
 * ScriptableObject holding feature switches and app identifier strings, reached through the static
 * Instance.
 */
using UnityEngine;
	
namespace garlavio
{
    public class CMSetting : ScriptableObject 
    {

        private static CMSetting instance = null;

        public bool AdMediationActive;
        public bool SceneManagerActive;
        public bool PlayServicerActive;
        public bool InternetCheckerActive;

        public string SupportEmail = "support@studio.example";
        public string AppleId = "Enter Id here";
        public string ApplePublishId = "YOUR_APPLE_PUBLISH_ID";
        public string FacebookPageId = "YOUR_FACEBOOK_PAGE_ID";

        /// <summary>
        /// Kept as one comma-separated string, for example "1,2,3,4", rather than as a list.
        /// </summary>
        public string AskRateSteps = "1,2,3,4";
        public string GooglePublishId = string.Empty;

        public static CMSetting Instance
        {
            get
            {
                // Only the first access creates the setting through
                // Utility.CreateInstanceForSetting; later reads return the cached object for as
                // long as it does not compare equal to null.
                if (instance == null)
                {
                    instance = Utility.CreateInstanceForSetting<CMSetting>();
                }
                return instance;
            }
        }
    }
}
