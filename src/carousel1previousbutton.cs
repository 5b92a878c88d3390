using UnityEngine;

#pragma warning disable 649 // value never assigned to 
#pragma warning disable 660, 661 // only implementing == and != but not Equals and GetHashCode 
#pragma warning disable 1591 // documentation

/// <summary>
/// The position of the previous button in the horizontal axis
/// </summary>
public enum previousbuttonhorizontalalign
{
	/// <summary>
	/// Implicit values follow declaration order, so Left is 0. Unity serializes the number, so
	/// reordering alters stored button positions.
	/// </summary>
	Left,
	Center,
	Right
}

/// <summary>
/// The position of the previous button in the vertical axis
/// </summary>
public enum previousbuttonverticalalign
{
	Top,
	Middle,
	Bottom
}
