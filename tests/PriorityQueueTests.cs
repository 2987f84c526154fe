/*
 * Checks that PriorityQueue pops sixty seeded random entries from highest priority down, and that
 * a PriorityQueueTest component logs just two lines, both "1", within a tenth of a second of game
 * time.
 */
using System.Collections.Generic;
using System.Linq;
using DataStructures.PriorityQueue;
using UnityEngine;
using Xunit;

public class PriorityQueueTests
{
    [Fact]
    public void PopsInPriorityOrder()
    {
        var random = new System.Random(7);
        var queue = new PriorityQueue<string, int>(int.MaxValue);
        var priorities = Enumerable.Range(0, 60).Select(i => random.Next(20)).ToList();
        // Naming each item by its priority makes ties give equal strings, so their pop order
        // cannot affect the comparison.
        foreach (int p in priorities) queue.Insert("p" + p, p);
        var popped = new List<string>();
        while (!queue.IsEmpty()) popped.Add(queue.Pop());
        Assert.Equal(priorities.OrderByDescending(p => p).Select(p => "p" + p), popped);
    }

    [Fact]
    public void PriorityQueueTestPrintsOneThenOne()
    {
        EngineLoop.Reset();
        var logged = new List<string>();
        EngineLoop.Logged += logged.Add;
        new GameObject("test").AddComponent<PriorityQueueTest>();
        EngineLoop.Run(0.1f);
        EngineLoop.Logged -= logged.Add;
        Assert.Equal(new[] { "1", "1" }, logged);
    }
}
