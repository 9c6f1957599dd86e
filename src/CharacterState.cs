/*
 * Decides the character's next state from its current state type and an incoming event, forming a
 * state machine whose state objects are all looked up in a shared CharacterStates registry rather
 * than created here. EventHandler picks a per-state handler from the stored type; each handler
 * returns the registry state to move to, or null when the event does not apply, in which case the
 * current state is kept. Movement states enter fight states on sightings when a weapon is held,
 * and on touches they fight or die. Death states lead to continueGame on GameContinue, and
 * continueGame returns to stay on CharacterStartStay.
 */
using UnityEngine;

public class CharacterState : State
{
    /// <summary>
    /// Fixed at construction; it selects which handler EventHandler uses, so one instance behaves
    /// as exactly one state.
    /// </summary>
    private CharacterStates.types type;

    public CharacterState(CharacterStates.types currentType)
    {
        type = currentType;
    }

    public CharacterStates.types GetStateType()
    {
        return type;
    }

    /// <summary>
    /// Returns the state to switch to after eventType. The distance offset only matters for the
    /// three move states, where it chooses a fight direction. Example: a moveRight state holding a
    /// weapon that receives CharacterSeeGhost with distance (4, 1) yields fightRight. An event its
    /// handler ignores returns this.
    /// </summary>
    public virtual CharacterState EventHandler(CharacterStates states, Events.Types eventType, Vector2 distance)
    {
        // Starts as this, so a type with no case below, such as LastElement, leaves the state
        // unchanged.
        CharacterState handlingState = this;
        switch (type)
        {
            case CharacterStates.types.stay:
                handlingState = EventStayHandler(states, eventType);
                break;

            case CharacterStates.types.moveRight:
                handlingState = EventMoveRightHandler(type, states, eventType, distance);
                break;

            case CharacterStates.types.moveLeft:
                handlingState = EventMoveLeftHandler(type, states, eventType, distance);
                break;

            case CharacterStates.types.moveDown:
                handlingState = EventMoveDownHandler(type, states, eventType, distance);
                break;

            case CharacterStates.types.fightRight:
                handlingState = EventFightRightHandler(type, states, eventType, distance);
                break;

            case CharacterStates.types.fightLeft:
                handlingState = EventFightLeftHandler(type, states, eventType, distance);
                break;

            case CharacterStates.types.fightDown:
                handlingState = EventFightDownHandler(type, states, eventType, distance);
                break;

            case CharacterStates.types.fall:
                handlingState = EventFallHandler(type, states, eventType);
                break;

            case CharacterStates.types.continueGame:
                handlingState = EventContinueGameHandler(type, states, eventType);
                break;

            // All six death types share one handler, so they differ only in their type, not in how
            // they are left.
            case CharacterStates.types.deathBall:
                handlingState = EventDeathHandler(type, states, eventType);
                break;

            case CharacterStates.types.deathBorder:
                handlingState = EventDeathHandler(type, states, eventType);
                break;

            case CharacterStates.types.deathBoy:
                handlingState = EventDeathHandler(type, states, eventType);
                break;

            case CharacterStates.types.deathCleaning:
                handlingState = EventDeathHandler(type, states, eventType);
                break;

            case CharacterStates.types.deathFall:
                handlingState = EventDeathHandler(type, states, eventType);
                break;
                
            case CharacterStates.types.deathGhost:
                handlingState = EventDeathHandler(type, states, eventType);
                break;
        }
        // Handlers signal an ignored event with null; falling back to this means the caller never
        // receives null from here.
        if (handlingState != null)
        {
            return handlingState;
        }
        else
        {
            return this;
        }
    }

    /// <summary>
    /// In stay only the three SetDirectory events start movement; touches, sightings and falls are
    /// ignored until a direction is set.
    /// </summary>
    private static CharacterState EventStayHandler(CharacterStates states, Events.Types eventType)
    {
        switch (eventType)
        {
            case Events.Types.SetDirectoryRight:
                return states.GetState(CharacterStates.types.moveRight);


            case Events.Types.SetDirectoryLeft:
                return states.GetState(CharacterStates.types.moveLeft);


            case Events.Types.SetDirectoryDown:
                return states.GetState(CharacterStates.types.moveDown);


            default:
                return null;

        }
    }

    /// <summary>
    /// Used for sightings. When a weapon is held it picks a fight state from the offset; otherwise
    /// it returns the registered state for the current move type, so a sighting never kills. The
    /// vertical test comes first and wins only when |y| is strictly greater than |x|, so a tie goes
    /// to the horizontal checks.
    /// </summary>
    private static CharacterState GetFightState(CharacterStates.types stateType, CharacterStates states, Events.Types eventType, Vector2 distance)
    {
        switch (stateType)
        {
            case CharacterStates.types.moveRight:
                if (WeaponManager.HasWeapon())
                {
                    // Example: distance (1, -3) gives |-3| > |1|, so the result is fightDown
                    // whatever the horizontal sign.
                    if(Mathf.Abs(distance.y) > Mathf.Abs(distance.x))
                    { 
                        return states.GetState(CharacterStates.types.fightDown);
                    }

                    // Moving right, a fight starts only toward positive x; an offset to the left,
                    // such as (-2, 1), keeps the state moveRight.
                    if(distance.x > 0)
                    {
                        return states.GetState(CharacterStates.types.fightRight);

                    }
                    return states.GetState(CharacterStates.types.moveRight);


                }
                return states.GetState(CharacterStates.types.moveRight); 

            case CharacterStates.types.moveLeft:
                if (WeaponManager.HasWeapon())
                {
                    if (Mathf.Abs(distance.y) > Mathf.Abs(distance.x))
                    {
                        return states.GetState(CharacterStates.types.fightDown);
                    }
                    // Mirror of the right case: only a negative x starts fightLeft.
                    if (distance.x < 0)
                    {
                        return states.GetState(CharacterStates.types.fightLeft);
                    }
                    return states.GetState(CharacterStates.types.moveLeft);
                }
                return states.GetState(CharacterStates.types.moveLeft); 

            case CharacterStates.types.moveDown:
                if (WeaponManager.HasWeapon())
                {
                    if (Mathf.Abs(distance.y) > Mathf.Abs(distance.x))
                    {
                        return states.GetState(CharacterStates.types.fightDown);
                    }
                    // Moving down, either horizontal side can start a fight; a zero x, as at (0,
                    // 0), keeps the state moveDown.
                    if (distance.x < 0)
                    {
                        return states.GetState(CharacterStates.types.fightLeft);
                    }
                    if (distance.x > 0)
                    {
                        return states.GetState(CharacterStates.types.fightRight);
                    }
                    return states.GetState(CharacterStates.types.moveDown);
                }
                return states.GetState(CharacterStates.types.moveDown); 

            // Non-move types map back to their own registered state.
            default:
                return states.GetState(stateType); 

        }
    }

    /// <summary>
    /// Uses the same direction rules as GetFightState, but returns null when no weapon is held or
    /// the type is not a move type, so the touch handlers can chain ?? to a death state. Example:
    /// moveLeft touching a ghost without a weapon gives null and then deathGhost; with a weapon and
    /// distance (-3, 1) it gives fightLeft.
    /// </summary>
    private static CharacterState CheckFightState(CharacterStates.types stateType, CharacterStates states, Events.Types eventType, Vector2 distance)
    {
        switch (stateType)
        {
            case CharacterStates.types.moveRight:
                if (WeaponManager.HasWeapon())
                {
                    if (Mathf.Abs(distance.y) > Mathf.Abs(distance.x))
                    {
                        return states.GetState(CharacterStates.types.fightDown);
                    }

                    if (distance.x > 0)
                    {
                        return states.GetState(CharacterStates.types.fightRight);

                    }
                    // Holding a weapon while facing away still avoids death: the state stays
                    // moveRight instead of falling through to null.
                    return states.GetState(CharacterStates.types.moveRight);


                }
                return null;

            case CharacterStates.types.moveLeft:
                if (WeaponManager.HasWeapon())
                {
                    if (Mathf.Abs(distance.y) > Mathf.Abs(distance.x))
                    {
                        return states.GetState(CharacterStates.types.fightDown);
                    }
                    if (distance.x < 0)
                    {
                        return states.GetState(CharacterStates.types.fightLeft);

                    }
                    return states.GetState(CharacterStates.types.moveLeft);
                }
                return null;

            case CharacterStates.types.moveDown:
                if (WeaponManager.HasWeapon())
                {
                    if (Mathf.Abs(distance.y) > Mathf.Abs(distance.x))
                    {
                        return states.GetState(CharacterStates.types.fightDown);
                    }
                    if (distance.x < 0)
                    {
                        return states.GetState(CharacterStates.types.fightLeft);
                    }
                    if (distance.x > 0)
                    {
                        return states.GetState(CharacterStates.types.fightRight);
                    }
                    return states.GetState(CharacterStates.types.moveDown);
                }
                return null;

            default:
                return null;
        }
    }
    /// <summary>
    /// Transitions out of moveRight. Only a downward direction change is accepted, so
    /// SetDirectoryLeft and SetDirectoryRight fall to default and the character keeps moving right.
    /// Borders and balls kill outright, sightings may start a fight, and touches fight or kill
    /// depending on the weapon.
    /// </summary>
    private static CharacterState EventMoveRightHandler(CharacterStates.types stateType, CharacterStates states, Events.Types eventType, Vector2 distance)
    {
        switch (eventType)
        {
            case Events.Types.SetDirectoryDown:
                return states.GetState(CharacterStates.types.moveDown);


            case Events.Types.CharacterStartFall:
                return states.GetState(CharacterStates.types.fall);


            case Events.Types.CharacterTouchBorder:
                return states.GetState(CharacterStates.types.deathBorder);


            // All five sighting events go through GetFightState, which never returns null here, so
            // a sighting always yields a state.
            case Events.Types.CharacterSeeCleaning:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterSeeBoyHorizonal:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterSeeBoyVertical:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterSeeBoyDiagonal:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterSeeGhost:
                return GetFightState(stateType, states, eventType, distance);


            // Touch events try CheckFightState first; its null result, meaning no weapon, selects
            // the death state that matches the touched object.
            case Events.Types.CharacterTouchCleaning:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathCleaning);
            

            case Events.Types.CharacterTouchBoyHorizonal:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathBoy);


            case Events.Types.CharacterTouchBoyVertical:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathBoy);


            case Events.Types.CharacterTouchBoyDiagonal:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathBoy);


            case Events.Types.CharacterTouchGhost:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathGhost);


            // A ball touch skips the weapon check and always kills.
            case Events.Types.CharacterTouchBall:
                return states.GetState(CharacterStates.types.deathBall);

            default:
                return null;
        }
    }

    /// <summary>
    /// Mirror of the moveRight handler, with left in place of right.
    /// </summary>
    private static CharacterState EventMoveLeftHandler(CharacterStates.types stateType, CharacterStates states, Events.Types eventType, Vector2 distance)
    {
        switch (eventType)
        {
            case Events.Types.SetDirectoryDown:
                return states.GetState(CharacterStates.types.moveDown);


            case Events.Types.CharacterStartFall:
                return states.GetState(CharacterStates.types.fall);


            case Events.Types.CharacterTouchBorder:
                return states.GetState(CharacterStates.types.deathBorder);

            case Events.Types.CharacterSeeCleaning:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterSeeBoyHorizonal:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterSeeBoyVertical:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterSeeBoyDiagonal:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterSeeGhost:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterTouchCleaning:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathCleaning);


            case Events.Types.CharacterTouchBoyHorizonal:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathBoy);


            case Events.Types.CharacterTouchBoyVertical:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathBoy);


            case Events.Types.CharacterTouchBoyDiagonal:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathBoy);


            case Events.Types.CharacterTouchGhost:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathGhost);


            case Events.Types.CharacterTouchBall:
                return states.GetState(CharacterStates.types.deathBall);

            default:
                return null;
        }
    }

    /// <summary>
    /// From moveDown both horizontal directions can be set, while SetDirectoryDown is ignored; the
    /// remaining cases match the other move handlers.
    /// </summary>
    private static CharacterState EventMoveDownHandler(CharacterStates.types stateType, CharacterStates states, Events.Types eventType, Vector2 distance)
    {
        switch (eventType)
        {
            case Events.Types.SetDirectoryLeft:
                return states.GetState(CharacterStates.types.moveLeft);


            case Events.Types.SetDirectoryRight:
                return states.GetState(CharacterStates.types.moveRight);


            case Events.Types.CharacterStartFall:
                return states.GetState(CharacterStates.types.fall);


            case Events.Types.CharacterTouchBorder:
                return states.GetState(CharacterStates.types.deathBorder);


            case Events.Types.CharacterSeeCleaning:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterSeeBoyHorizonal:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterSeeBoyVertical:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterSeeBoyDiagonal:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterSeeGhost:
                return GetFightState(stateType, states, eventType, distance);


            case Events.Types.CharacterTouchCleaning:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathCleaning);


            case Events.Types.CharacterTouchBoyHorizonal:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathBoy);


            case Events.Types.CharacterTouchBoyVertical:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathBoy);


            case Events.Types.CharacterTouchBoyDiagonal:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathBoy);


            case Events.Types.CharacterTouchGhost:
                return CheckFightState(stateType, states, eventType, distance) ?? states.GetState(CharacterStates.types.deathGhost);


            case Events.Types.CharacterTouchBall:
                return states.GetState(CharacterStates.types.deathBall);

            default:
                return null;
        }
    }

    /// <summary>
    /// A fight state is left only through a ContinueDirectory event; every other event, touches
    /// included, is ignored while fighting.
    /// </summary>
    private static CharacterState EventFightRightHandler(CharacterStates.types stateType, CharacterStates states, Events.Types eventType, Vector2 distance)
    {
        switch (eventType)
        {
            case Events.Types.ContinueDirectoryRight:
                return states.GetState(CharacterStates.types.moveRight);

            case Events.Types.ContinueDirectoryDown:
                return states.GetState(CharacterStates.types.moveDown);

            default:
                return null;
        }
    }

    /// <summary>
    /// Left fights resume left or down movement; ContinueDirectoryRight is ignored here.
    /// </summary>
    private static CharacterState EventFightLeftHandler(CharacterStates.types stateType, CharacterStates states, Events.Types eventType, Vector2 distance)
    {
        switch (eventType)
        {
            case Events.Types.ContinueDirectoryLeft:
                return states.GetState(CharacterStates.types.moveLeft);

            case Events.Types.ContinueDirectoryDown:
                return states.GetState(CharacterStates.types.moveDown);

            default:
                return null;
        }
    }

    /// <summary>
    /// Downward fights can resume in any of the three movement directions.
    /// </summary>
    private static CharacterState EventFightDownHandler(CharacterStates.types stateType, CharacterStates states, Events.Types eventType, Vector2 distance)
    {
        switch (eventType)
        {
            case Events.Types.ContinueDirectoryLeft:
                return states.GetState(CharacterStates.types.moveLeft);

            case Events.Types.ContinueDirectoryRight:
                return states.GetState(CharacterStates.types.moveRight);

            case Events.Types.ContinueDirectoryDown:
                return states.GetState(CharacterStates.types.moveDown);

            default:
                return null;
        }
    }

    /// <summary>
    /// While falling, the only exit is becoming invisible, which turns the fall into deathFall.
    /// </summary>
    private static CharacterState EventFallHandler(CharacterStates.types stateType, CharacterStates states, Events.Types eventType)
    {
        switch (eventType)
        {
            case Events.Types.CharacterBecameInvisible:
                return states.GetState(CharacterStates.types.deathFall);

            default:
                return null;

        }
    }

    /// <summary>
    /// continueGame waits for CharacterStartStay before returning to stay, closing the cycle back
    /// to the idle state.
    /// </summary>
    private static CharacterState EventContinueGameHandler(CharacterStates.types stateType, CharacterStates states, Events.Types eventType)
    {
        switch (eventType)
        {
            case Events.Types.CharacterStartStay:
                return states.GetState(CharacterStates.types.stay);

            default:
                return null;

        }
    }

    /// <summary>
    /// Every death type resumes only on GameContinue.
    /// </summary>
    private static CharacterState EventDeathHandler(CharacterStates.types stateType, CharacterStates states, Events.Types eventType)
    {
        switch (eventType)
        {
            case Events.Types.GameContinue:
                return states.GetState(CharacterStates.types.continueGame);

            default:
                return null;
        }
    }
}
