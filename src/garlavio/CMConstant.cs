/*
 * Shared string constants: feature flag names and a chain of asset folder paths, each path built
 * by appending one folder to the previous path. For example, GARLAVIO_RESOURCES_PATH resolves to
 * "Assets/CM DATA/Resources/GARLAVIO".
 */
using UnityEngine;

namespace garlavio
{
	public class CMConstant 
	{
        
        /// <summary>
        /// Static field rather than const because Application.dataPath is known only at run time;
        /// it is evaluated once, when the type is initialized.
        /// </summary>
        public static string GARLAVIO_MOBILE_ASSET = Application.dataPath + "/CM";

        public const string FLAG_ADMOB					= "ADMOB";
		public const string FLAG_UNITYAD				= "UNITYAD";
		public const string FLAG_CHARTBOOST				= "CHARTBOOST";
		public const string FLAG_VUNGLE					= "VUNGLE";
		public const string FLAG_ADMEDIATION            = "ADMEDIATION";
		public const string FLAG_PLAY_SERVICE			= "PLAY_SERVICE";
		public const string FLAG_SCENE_MANAGER			= "SCENE_MANAGER";
		public const string FLAG_INTERNET_CHECKER		= "INTERNET_CHECKER";
        public const string FLAG_GOOGLE_ANALYTIC        = "GOOGLE_ANALYTIC";

        public const string ASSETS_FOLDER = "Assets";
        public const string ASSETS_PATH = ASSETS_FOLDER;

        public const string GARLAVIO_DATA_FOLDER = "CM DATA";
        public const string GARLAVIO_DATA_PATH = ASSETS_PATH + "/" + GARLAVIO_DATA_FOLDER;

        public const string RESOURCES_FOLDER = "Resources";
        public const string RESOURCES_PATH = GARLAVIO_DATA_PATH + "/" + RESOURCES_FOLDER;

        public const string GARLAVIO_RESOURCES_FOLDER = "GARLAVIO";
        public const string GARLAVIO_RESOURCES_PATH = RESOURCES_PATH + "/" + GARLAVIO_RESOURCES_FOLDER;        

        public const string ASSET_EXTENSION = ".asset";

    }
}
