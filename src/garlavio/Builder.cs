/*
 * Keeps one serialized debug flag in a ScriptableObject singleton that is created on first use,
 * reached through Infor and read or set through Debug.
 */
using UnityEngine;
using UnityEngine.UI;

namespace garlavio
{
	public class Builder : ScriptableObject
	{
		static private Builder instance;

		[SerializeField]
		private bool _debug;

		static public Builder Infor {
			get {			
				if (instance == null) {
					instance = Utility.CreateInstanceForSetting<Builder> ();
				}
				return instance;
			}
		}

		// DEBUG
		public bool Debug {
			get { 
				return _debug;
			}
			set { 
				_debug = value;
			}
		}
	}
}
