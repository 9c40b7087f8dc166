/*
 * Login panel adding only an empty constructor to BaseLoginPanel.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
	public class LoginPanel : BaseLoginPanel 
	{		
		public LoginPanel()
		{
		}		
	}

}
