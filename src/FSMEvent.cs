/// <summary>
/// Holds one Events.Types value, exposed through an overridable GetEventType.
/// </summary>
public class FSMEvent 
{
    protected Events.Types type;

    public FSMEvent(Events.Types eventType)
    {
        type = eventType;
    }

    public virtual Events.Types GetEventType()
    {
        return type;
    }
}
