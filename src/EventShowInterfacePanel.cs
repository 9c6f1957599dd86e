/*
 * Keeps one parameterless static event per interface panel. Publish raises only the event that
 * matches the given panel. A panel with no case, or a case with no subscribers, does nothing.
 * EventAddCat, EventAddTablet and EventFight request the Granny panel through here.
 */
using UnityEngine;

public class EventShowInterfacePanel : MonoBehaviour {

	public static event Handler handlerContinue;
	public static event Handler handlerRecord;
	public static event Handler handlerGranny;
	public static event Handler handlerDeath;
	public static event Handler handlerTutorial;
	public static event Handler handlerWait;

	public delegate void Handler();

	public static void Publish(Interface.Panels panel) {
		switch (panel) {
		case Interface.Panels.Continue:
			if (handlerContinue != null)
				handlerContinue ();
			break;
		case Interface.Panels.Record:
			if (handlerRecord != null)
				handlerRecord ();
			break;
		case Interface.Panels.Granny:
			if (handlerGranny != null)
				handlerGranny ();
			break;
		case Interface.Panels.Death:
			if (handlerDeath != null)
				handlerDeath ();
			break;
		case Interface.Panels.Tutorial:
			if (handlerTutorial != null)
				handlerTutorial ();
			break;
		case Interface.Panels.Wait:
			if (handlerWait != null)
				handlerWait ();
			break;
		}
	}
}
