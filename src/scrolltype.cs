using UnityEngine;

#pragma warning disable 649 // value never assigned to 
#pragma warning disable 660, 661 // only implementing == and != but not Equals and GetHashCode 
#pragma warning disable 1591 // documentation

/// <summary>
/// The orientation of the frame elements in the frame
/// </summary>
public enum scrolltype
{
	/// <summary>
	/// Horizontal is 0, the default for a new field. Reordering changes saved values.
	/// </summary>
	Horizontal,
	Vertical
}
