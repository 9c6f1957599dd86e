/*
 * Declares shared enums: elementType for kinds of game element, and checkElementType, the
 * checkpoint kind that CheckElement reports.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
	public enum elementType
	{
		cleaning, boyHorizontal, boyVertical, boyDiagonal, ghost, 
		cleaningField, 
		boyHorizontalField, boyVerticalField, boyDiagonalField, ghostField,
		cell, cellCenter, cat, ball, tablet, catTutorial,
		empty
	};

	public enum checkElementType
	{
		blockStart, blockFinish, blockStartCharacter
	}
}
