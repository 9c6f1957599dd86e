/*
 * Creates one FSMEvent per Types value and returns those shared instances by type, so callers pass
 * around preallocated event objects instead of constructing new ones.
 */
using System;
using System.Collections.Generic;

public class Events
{
    public enum Types
    {
        CharacterEnterCell = 0,
        SetDirectoryRight = 1,
        SetDirectoryLeft = 2,
        SetDirectoryDown = 3,
        ContinueDirectoryRight = 4,
        ContinueDirectoryLeft = 5,
        ContinueDirectoryDown = 6,
        CharacterSeeCleaning = 7,
        CharacterSeeBoyHorizonal = 8,
        CharacterSeeBoyVertical = 9,
        CharacterSeeBoyDiagonal = 10,
        CharacterSeeGhost = 11,
        CharacterTouchCleaning = 12,
        CharacterTouchBoyHorizonal = 13,
        CharacterTouchBoyVertical = 14,
        CharacterTouchBoyDiagonal = 15,
        CharacterTouchGhost = 16,
        CharacterTouchBorder = 17,
        CharacterTouchBall = 18,
        CharacterStartFall = 19,
        CharacterBecameInvisible = 20,
        CharacterTouchTablet = 21,
        CharacterTouchCat = 22,
        CharacterStartStay = 23,
        GameContinue = 24,


        LastElement = GameContinue +1
    } 

    private Dictionary<Types, FSMEvent> events = new Dictionary<Types, FSMEvent>();

    public Events()
    {
        Array enumType = Enum.GetValues(typeof(Types));
        // The exclusive bound stops before LastElement, so only the 25 event types valued 0 to 24
        // get entries and GetEvent(LastElement) finds no key.
        for (int i = 0; i < (int)Types.LastElement; i++) 
        {
            // GetValues orders by value, and the values run from 0 to 24 without gaps, so index i
            // yields the type with value i.
            Types type = (Types)enumType.GetValue(i);
            events.Add(type, new FSMEvent(type));
        }
    }

    public FSMEvent GetEvent(Types type)
    {
        return events[type];
    }

}
