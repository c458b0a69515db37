// Stand-in for the game-controller SDK's input reader: reads the engine's Input, where the host feeds the controller.
using UnityEngine;

public static class Moga_Input
{
	public static void RegisterMogaController()
	{
	}

	public static float GetAxis(string axisName)
	{
		return Input.GetAxis(axisName);
	}

	public static bool GetKey(KeyCode key)
	{
		return Input.GetKey(key);
	}
}
