/*
 * Fixed reference screen size, 1080 high by 720 wide.
 */
using UnityEngine;

public class GameVar  {
	public static float FixScreenHeight = 1080;
	public static float FixScreenWidth = 720;
	
}
