/*
 * Exposes the version name as a static read-only string.
 */
using UnityEngine;
	
namespace garlavio
{
	public class Version 
	{
		public static readonly string Name = "1.4.30";
	}
}
