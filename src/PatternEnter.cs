/*
 * Names the entered input pattern: nothing, a left swipe or a right swipe.
 */
using System;

[Serializable]
public enum PatternEnter
{
	nothing,
	swipeLeft,
	swipeRight,
}
