/*
 * Routes a hide request by panel. Only the Wait panel has an event, which receives the type and
 * flag, and requests for every other panel are ignored.
 */
using UnityEngine;

public class EventHideInterfacePanel : MonoBehaviour {

	public static event Handler handlerWait;

	public delegate void Handler(string type, bool parameter);

	public static void Publish(Interface.Panels panel, string type, bool parameter) {
		switch (panel) {
		case Interface.Panels.Wait:
			if (handlerWait != null)
				handlerWait(type, parameter);
			break;
		}
	}
}
