/*
 * Drives state machines through an engine loop and checks the order their states run in, using a
 * shared trace list where each behaviour records when it starts and finishes. Triggers are set on
 * a shared TriggerManager and read by the states' checks. The loop-driven tests reset the loop
 * first, and the last test calls DoCheck directly.
 */
using System.Collections;
using System.Collections.Generic;
using StateMachineSystem;
using UnityEngine;
using Xunit;

public class StateMachineTests
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so the trace and triggers start empty every
    /// time.
    /// </summary>
    List<string> trace = new List<string>();
    TriggerManager triggers = new TriggerManager();

    /// <summary>
    /// Records the name, waits the given number of frames, then records the name plus done, so a
    /// missing done entry means the behaviour was cut off.
    /// </summary>
    IEnumerator Behaviour(string name, int frames = 0)
    {
        trace.Add(name);
        for (int i = 0; i < frames; i++) yield return null;
        trace.Add(name + " done");
    }

    static StateMachine NewMachine() => new GameObject("sm").AddComponent<StateMachine>();

    /// <summary>
    /// Sets the trigger, then runs the loop for half a second so the machine can react before the
    /// next step.
    /// </summary>
    void Fire(string trigger)
    {
        triggers.AddTrigger(trigger);
        EngineLoop.Run(0.5f);
    }

    [Fact]
    public void RunsStatesBranchesSubMachineAndOverride()
    {
        EngineLoop.Reset();
        var logged = new List<string>();
        EngineLoop.Logged += logged.Add;
        StateMachine sm = NewMachine();
        var title = new State(() => Behaviour("title"));
        var pass = new PassthroughState(() => Behaviour("pass", 3));
        // With no back trigger set, the always-true branch sends control into the sub-machine,
        // which starts at innerA.
        var branch = new BranchingState(() => StateMachine.EMPTY_STATE());
        var innerA = new State(() => Behaviour("innerA"));
        var innerB = new State(() => Behaviour("innerB"));
        var sub = new SubStateMachine(innerA, NewMachine());
        var end = new State(() => Behaviour("end"));
        var error = new PassthroughState(() => Behaviour("error"));
        title.SetNextState(() => triggers.GetTriggerOn("go"), pass);
        pass.SetNextState(branch);
        branch.AddBranch(() => triggers.GetTriggerOn("back"), title);
        branch.AddBranch(() => true, sub);
        innerA.SetNextState(() => triggers.GetTriggerOn("inner"), innerB);
        innerB.SetNextState(() => triggers.GetTriggerOn("inner"), innerA);
        sub.addBranch(() => triggers.GetTriggerOn("leave"), end);
        error.SetNextState(title);
        sm.AddOverrideState(() => triggers.GetTriggerOn("error"), error);

        sm.StartStateMachine(title);
        EngineLoop.Run(0.5f);
        Fire("go");
        Fire("inner");
        Fire("leave");
        // This inner trigger comes after leaving the sub-machine, and the expected trace has no
        // second innerA, so the inner machine no longer reacts.
        Fire("inner");
        Fire("error");
        EngineLoop.Logged -= logged.Add;

        Assert.Equal(new[] { "title", "title done", "pass", "pass done", "innerA", "innerA done", "innerB", "innerB done",
            "end", "end done", "error", "error done", "title", "title done" }, trace);
        Assert.Empty(logged);
    }

    [Fact]
    public void CheckWaitsForTheBehaviourAndAnOverrideCutsItShort()
    {
        EngineLoop.Reset();
        StateMachine sm = NewMachine();
        int asked = 0;
        var slow = new State(() => Behaviour("slow", 30));
        var next = new State(() => Behaviour("next", 300));
        var error = new State(() => Behaviour("error"));
        slow.SetNextState(() => { asked++; return true; }, next);
        sm.AddOverrideState(() => triggers.GetTriggerOn("error"), error);

        sm.StartStateMachine(slow);
        EngineLoop.Run(0.5f);
        // The check is only asked once the 30-frame behaviour ends, which has not happened after
        // half a second but has after another second.
        Assert.Equal(0, asked);
        EngineLoop.Run(1f);
        Assert.Equal(1, asked);
        Assert.Contains("next", trace);

        Fire("error");
        EngineLoop.Run(10f);
        // next never records done, because the error override takes over while its 300-frame
        // behaviour is still running.
        Assert.Equal(new[] { "slow", "slow done", "next", "error", "error done" }, trace);
    }

    [Fact]
    public void BranchesAskHighestPriorityFirstAndHonourInverseCheck()
    {
        var low = new State(null);
        var high = new State(null);
        var first = new State(null);
        var branches = new BranchingState(null);
        branches.addBranch(() => triggers.GetTriggerOn("low"), low, 0, false);
        branches.addBranch(() => triggers.GetTriggerOn("first"), first, 1, false);
        branches.addBranch(() => triggers.GetTriggerOn("high"), high, 2, false);
        branches.addBranch(() => triggers.GetTriggerOn("second"), low, 1, false);
        triggers.AddTrigger("low");
        triggers.AddTrigger("high");
        // The priority 2 branch wins, and low stays in activeTriggers because its branch gives way
        // to the higher one.
        Assert.Same(high, branches.DoCheck());
        Assert.Contains("low", triggers.activeTriggers);
        triggers.AddTrigger("second");
        triggers.AddTrigger("first");
        // first and second share priority 1, so first, added earlier, is chosen and second stays
        // set.
        Assert.Same(first, branches.DoCheck());
        Assert.Contains("second", triggers.activeTriggers);

        bool open = true;
        var inverse = new BranchingState(null);
        // With inverse check set, the branch is taken only when its condition returns false.
        inverse.addBranch(() => open, high, 0, true);
        Assert.Null(inverse.DoCheck());
        open = false;
        Assert.Same(high, inverse.DoCheck());
    }
}
