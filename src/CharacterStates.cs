/*
 * Builds one CharacterState per enum value up front and hands out those same instances by type, so
 * transitions reuse shared objects.
 */
using System;
using System.Collections.Generic;

public class CharacterStates
{
    public enum types
    {
        stay = 0,
        moveLeft = 1,
        moveRight = 2,
        moveDown = 3,
        fightLeft = 4,
        fightRight = 5,
        fightDown = 6,
        fall = 7,
        deathFall = 8,
        deathCleaning = 9,
        deathBoy = 10,
        deathBall = 11,
        deathGhost = 12,
        deathBorder = 13,
        continueGame = 14,

        LastElement = continueGame + 1
    }


    private Dictionary<types, CharacterState> states = new Dictionary<types, CharacterState>();


    public CharacterStates()
    {
        var enumType = Enum.GetValues(typeof(types));
        // The inclusive bound covers every value GetValues returns, including LastElement, which
        // therefore also gets a state.
        for (int i = 0; i <= (int)types.LastElement; i++)
        {
            types type = (types)enumType.GetValue(i);
            states.Add(type, new CharacterState(type));
        }
    }

    public CharacterState GetState(types type)
    {
        return states[type];
    }
}
