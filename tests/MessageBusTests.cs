/*
 * Checks that RunListener only queues a message and that the next Engine.Step hands it once to the
 * listeners registered at that moment. The tests cover delivery timing, messages sent before any
 * listener, duplicate and removed listeners, a listener that removes itself mid-delivery, and one
 * that throws.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MessageBusTests
{
    [Fact]
    public void QueuedMessageReachesListenerOnTheNextFrame()
    {
        World.Start();
        List<object> got = new List<object>();
        MSGCenter bus = BaseAllSceneSingleton<MSGCenter>.GetInstance();
        bus.Register("testMsg", data => got.Add(data));
        // The message is queued, not sent, so the list stays empty until a frame runs.
        bus.RunListener("testMsg", 5);
        Assert.Empty(got);
        Engine.Step();
        Assert.Equal(new object[] { 5 }, got);
        // A second frame delivers nothing more, so delivery empties the queue.
        Engine.Step();
        Assert.Single(got);
    }

    [Fact]
    public void MessageWithoutListenerIsDroppedAndRemovedListenerHearsNothing()
    {
        World.Start();
        List<object> got = new List<object>();
        MSGCenter bus = BaseAllSceneSingleton<MSGCenter>.GetInstance();
        bus.RunListener("lateMsg", 1);
        Msg.MsgDelegate listener = data => got.Add(data);
        bus.Register("lateMsg", listener);
        // The listener is registered twice, yet message 2 arrives once.
        bus.Register("lateMsg", listener);
        Engine.Step();
        // Message 1 had no listener when its frame ran, so it was dropped rather than kept for the
        // later registration.
        Assert.Empty(got);
        bus.RunListener("lateMsg", 2);
        Engine.Step();
        Assert.Equal(new object[] { 2 }, got);
        bus.Remove("lateMsg", listener);
        bus.RunListener("lateMsg", 3);
        Engine.Step();
        Assert.Single(got);
    }

    [Fact]
    public void AListenerMayLeaveItsGroupWhileItRunsAndAFailingOneRunsOnce()
    {
        World.Start();
        List<object> got = new List<object>();
        MSGCenter bus = BaseAllSceneSingleton<MSGCenter>.GetInstance();
        Msg.MsgDelegate once = null;
        once = data => { got.Add("once"); bus.Remove("groupMsg", once); };
        bus.Register("groupMsg", once);
        bus.Register("groupMsg", data => got.Add("stays"));
        bus.RunListener("groupMsg");
        Engine.Step();
        Assert.Equal(new object[] { "once", "stays" }, got);
        bus.Register("failMsg", data => { got.Add("fails"); throw new System.InvalidOperationException(); });
        bus.RunListener("failMsg");
        Engine.Step();
        // After the extra frame there is still one entry, so the throwing listener is not run
        // again.
        Engine.Step();
        Assert.Single(got, "fails");
    }
}
