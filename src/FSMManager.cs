/*
 * Dispatches FSM events centrally. Each publish method looks up the FSMEvent for an Events.Types
 * value in one shared Events instance. It then either hands the event to a given
 * CharacterFSMManager or raises one of four static events. Awake must run before any publish call,
 * because eventList is null until then.
 */
using UnityEngine;

public class FSMManager : MonoBehaviour {
    /// <summary>
    /// Static and created in Awake; every publish method depends on it.
    /// </summary>
    private static Events eventList;

    public delegate void Handler(FSMEvent currentEvent);
    public static event Handler PublishEventHandler;

    public delegate void HandlerWithObject(FSMEvent currentEvent, GameObject currentObject);
    public static event HandlerWithObject PublishEventWithObjectHandler;

    /// <summary>
    /// The float and int variants carry one extra value alongside the event to their subscribers.
    /// </summary>
    public delegate void HandlerWithFloatParameter(FSMEvent currentEvent, float parameter);
    public static event HandlerWithFloatParameter PublishEventWithFloatParameterHandler;

    public delegate void HandlerWithIntParameter(FSMEvent currentEvent, int parameter);
    public static event HandlerWithIntParameter PublishEventWithIntParameterHandler;

    void Awake() {
        eventList = new Events();
    }

    /// <summary>
    /// The character variants call the given FSM's handler directly instead of raising an event, so
    /// only that character receives the event.
    /// </summary>
    public static void PublishCharacterEvent(Events.Types type, CharacterFSMManager characterFSM) {
        FSMEvent currentEvent = eventList.GetEvent(type);
        characterFSM.EventHandler(currentEvent);
    }

    public static void PublishCharacterEventWithEnemy(Events.Types type, CharacterFSMManager characterFSM, GameObject enemy) {
        FSMEvent currentEvent = eventList.GetEvent(type);
        characterFSM.EventHandlerWithEnemy(currentEvent, enemy);
    }

    public static void PublishCharacterEventWithObject(Events.Types type, CharacterFSMManager characterFSM, GameObject currentObject) {
        FSMEvent currentEvent = eventList.GetEvent(type);
        characterFSM.EventHandlerWithObject(currentEvent, currentObject);
    }

    public static void PublishEvent(Events.Types type) {
        FSMEvent currentEvent = eventList.GetEvent(type);
        // Raising an event with no subscribers would throw a NullReferenceException, so publishing
        // with no listeners does nothing.
        if(PublishEventHandler != null) {
            PublishEventHandler(currentEvent);
        }
    }

    public static void PublishEventWithObject(Events.Types type, GameObject currentObject) {
        FSMEvent currentEvent = eventList.GetEvent(type);
        if(PublishEventWithObjectHandler != null) {
            PublishEventWithObjectHandler(currentEvent, currentObject);
        }
    }

    public static void PublishEventWithFloatParameter(Events.Types type, float parameter) {
        FSMEvent currentEvent = eventList.GetEvent(type);
        if(PublishEventWithFloatParameterHandler != null) {
            PublishEventWithFloatParameterHandler(currentEvent, parameter);
        }
    }

    public static void PublishEventWithIntParameter(Events.Types type, int parameter) {
        FSMEvent currentEvent = eventList.GetEvent(type);
        if(PublishEventWithIntParameterHandler != null) {
            PublishEventWithIntParameterHandler(currentEvent, parameter);
        }
    }
}
