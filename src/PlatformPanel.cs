/*
 * Platform panel adding only an empty constructor to BasePlatformPanel.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
	public class PlatformPanel : BasePlatformPanel 
	{		
		public PlatformPanel()
		{
		}		
	}
}
