/*
 * Runs one character's state machine: it holds the full set of states and the current one, which
 * starts at stay once SetStartState is called. SetStartState must run before any handler. Each
 * FSMEvent goes to the current state, which returns the next state. A change of state calls Set or
 * SetWithObject on the new state.
 */
using UnityEngine;

public class CharacterFSMManager : MonoBehaviour
{
    private CharacterStates states;

    private CharacterState currentState;

    public void SetStartState(CharacterStates allStates)
    {
        states = allStates;
        currentState = states.GetState(CharacterStates.types.stay);
    }

    public CharacterState GetCurrentState()
    {
        return currentState;
    }

    public CharacterStates GetStates()
    {
        return states;
    }

    public void EventHandler(FSMEvent currentEvent)
    {
        // The current state picks the next state from the event type; a zero vector is passed
        // because no direction applies to this kind of event.
        var newState = currentState.EventHandler(states, currentEvent.GetEventType(), Vector2.zero);
        
        if (newState != currentState)
        {
            currentState = newState;
            newState.Set();
        }
        else if (newState == states.GetState(CharacterStates.types.moveRight) 
            || newState == states.GetState(CharacterStates.types.moveLeft) || newState == states.GetState(CharacterStates.types.moveDown))
        {
            // Staying in a move state still re-runs Set, so a repeated direction event re-applies
            // the move. Any other unchanged state does nothing.
            newState.Set();
        }
    }

    public void EventHandlerWithObject(FSMEvent currentEvent, GameObject currentObject)
    {
        var newState = currentState.EventHandler(states, currentEvent.GetEventType(), Vector2.zero);

        if (newState != currentState)
        {
            currentState = newState;
            newState.SetWithObject (currentObject);
        }
        else if (newState == states.GetState(CharacterStates.types.moveRight) || newState == states.GetState(CharacterStates.types.moveLeft) || newState == states.GetState(CharacterStates.types.moveDown))
        {
            newState.SetWithObject (currentObject);
        }        
    }

    public void EventHandlerWithEnemy(FSMEvent currentEvent, GameObject enemy)
    {
        // This vector points from this character to the enemy; for example, an enemy at (5,2) and
        // a character at (3,2) give (2,0). Unlike the other handlers, this one does not re-apply
        // an unchanged state.
        Vector2 direction = (Vector2)enemy.transform.position - (Vector2)gameObject.transform.position;

        var newState = currentState.EventHandler(states, currentEvent.GetEventType(), direction);

        if (newState != currentState)
        {
            currentState = newState;
            newState.SetWithObject(enemy);
        }
    }
}
