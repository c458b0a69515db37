using UnityEngine;

public static class LDefine
{
	public enum eLayer
	{
		kShip = 10
	}
}
