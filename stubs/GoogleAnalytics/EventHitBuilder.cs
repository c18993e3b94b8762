// Stand-in for Google Analytics' event hit builder, written from what src/ calls.
public class EventHitBuilder
{
    string category;
    string action;
    string label;
    long value;

    public EventHitBuilder SetEventCategory(string value)
    {
        category = value;
        return this;
    }

    public EventHitBuilder SetEventAction(string value)
    {
        action = value;
        return this;
    }

    public EventHitBuilder SetEventLabel(string value)
    {
        label = value;
        return this;
    }

    public EventHitBuilder SetEventValue(long value)
    {
        this.value = value;
        return this;
    }

    public string GetEventCategory()
    {
        return category;
    }

    public string GetEventAction()
    {
        return action;
    }

    public string GetEventLabel()
    {
        return label;
    }

    public long GetEventValue()
    {
        return value;
    }
}
