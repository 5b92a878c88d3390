using UnityEngine;

#pragma warning disable 649 // value never assigned to 
#pragma warning disable 660, 661 // only implementing == and != but not Equals and GetHashCode 
#pragma warning disable 1591 // documentation

/// <summary>
/// The horizontal position of the slides
/// </summary>
public enum slideshorizontalalign
{
	Left,
	Center,
	Right 
}
/// <summary>
/// The vertical position of the slides 
/// </summary>
public enum slidesverticalalign
{	
	/// <summary>
	/// Top, Middle and Bottom are 0, 1 and 2; Unity keeps these integers, so insert new members
	/// last.
	/// </summary>
	Top,
	Middle,
	Bottom
}
