/*
 * Reads Unity touch input, appending each touch's screen position to a caller's list or returning
 * the touch count.
 */
using System.Collections.Generic;
using UnityEngine;

public class LClick
{
  public static void GetClicks (ref List<Vector3> clicks)
  {
    foreach (Touch t in Input.touches)
    {
      // The 2D position becomes a Vector3 with z at zero; existing list entries are kept, not
      // cleared.
      clicks.Add (t.position);
    }
    return;
  }

  public static int NumClicks ()
  {
    int numClicks = 0;
    numClicks = Input.touchCount;
    return numClicks;
  }
}
