// Stand-in for Spine's Event (a keyed event fired while an animation plays) and its EventData.
namespace Spine
{
    public class Event
    {
        public EventData Data { get; private set; }

        public Event(EventData data)
        {
            Data = data;
        }
    }

    public class EventData
    {
        public string name;

        public EventData(string name)
        {
            this.name = name;
        }
    }
}
