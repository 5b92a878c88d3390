using UnityEngine;

#pragma warning disable 649 // value never assigned to 
#pragma warning disable 660, 661 // only implementing == and != but not Equals and GetHashCode 
#pragma warning disable 1591 // documentation

/// <summary>
/// The position of the next button in the horizontal axis
/// </summary>
public enum nextbuttonhorizontalalign
{
	/// <summary>
	/// Left, Center and Right are 0, 1 and 2; Unity saves the integer, so reordering changes saved
	/// settings.
	/// </summary>
	Left,
	Center,
	Right
}

/// <summary>
/// The position of the next button in the vertical axis
/// </summary>
public enum nextbuttonverticalalign
{
	Top,
	Middle,
	Bottom
}
