/*
 * Unity demo of EventBus: IMGUI buttons register this component, unregister it, or publish a
 * DemoEvent, and each logs how long the call took in milliseconds. Register lets EventBus find
 * onHandledDemoEvent by its [Subscribe] attribute and its single DemoEvent parameter, so Publish
 * then logs the message; a second Register is ignored.
 */
using UnityEngine;

public class ExampleEventBus : MonoBehaviour
{
    public class DemoEvent
    {
        public string message;
    }
    private EventBus eventBus = new EventBus();

    void OnGUI()
    {
        // --------register-=------
        if (UnityEngine.GUI.Button(new Rect(10, 70, 50, 30), "Register"))
        {
            long time = NowMilliseconds;
            eventBus.register(this);
            CLog.Log("registered in " + (NowMilliseconds - time));
        }

        // --------unregister-=------
        if (UnityEngine.GUI.Button(new Rect(10, 110, 50, 30), "Unregister"))
        {
            long time = NowMilliseconds;
            eventBus.unregister(this);
            CLog.Log("unregistered in " + (NowMilliseconds - time));
        }

        //---------push------
        if (UnityEngine.GUI.Button(new Rect(10, 150, 50, 30), "Publish"))
        {
            long time = NowMilliseconds;
            DemoEvent e = new DemoEvent();
            e.message = "Hello!";
            eventBus.publish(e);
            CLog.Log("publish in " + (NowMilliseconds - time));
        }
    }

    [Subscribe]
    public void onHandledDemoEvent(DemoEvent myEvent)
    {
        CLog.Log("I got it! " + myEvent.message);
    }

    /*
	 * get time to test load speed.
	 */
    public static long NowMilliseconds
    {
        // Ticks are 100-nanosecond units, so dividing by 10,000 ticks per millisecond truncates to
        // whole milliseconds; for example, 25,000 ticks give 2.
        get { return System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond; }
    }


}
