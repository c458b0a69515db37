// Stand-in for the game-controller SDK's manager component: no controller is connected unless the host says so.
using UnityEngine;

public class Moga_ControllerManager : MonoBehaviour
{
	/// Set by the host to plug a controller in.
	public bool connected;
	/// Set by the host when the plugged controller is the Pro model.
	public bool pro;

	public KeyCode p1ButtonA = KeyCode.Joystick2Button0;
	public KeyCode p1ButtonB = KeyCode.Joystick2Button1;
	public KeyCode p1ButtonX = KeyCode.Joystick2Button2;
	public KeyCode p1ButtonY = KeyCode.Joystick2Button3;
	public KeyCode p1ButtonL1 = KeyCode.Joystick2Button4;
	public KeyCode p1ButtonR1 = KeyCode.Joystick2Button5;
	public KeyCode p1ButtonSelect = KeyCode.Joystick2Button6;
	public KeyCode p1ButtonStart = KeyCode.Joystick2Button7;
	public KeyCode p1ButtonDPadUp = KeyCode.Joystick2Button8;
	public KeyCode p1ButtonDPadDown = KeyCode.Joystick2Button9;
	public KeyCode p1ButtonDPadLeft = KeyCode.Joystick2Button10;
	public KeyCode p1ButtonDPadRight = KeyCode.Joystick2Button11;

	public bool isControllerConnected()
	{
		return connected;
	}

	public bool isControllerMogaPro()
	{
		return pro;
	}
}
