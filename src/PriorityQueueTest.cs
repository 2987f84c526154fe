using System.Collections.Generic;
using DataStructures.PriorityQueue;
using UnityEngine;

public class PriorityQueueTest : MonoBehaviour
{
   
    void Start()
    {
        // Pushes two entries with equal priority and value, then drains the queue, printing each
        // popped item.
        PriorityQueue<int, int> lol = new PriorityQueue<int, int>(0);
        lol.Insert(1,1);
        lol.Insert(1,1);
        while(!lol.IsEmpty()) {
            print(lol.Pop());
        }
    }
}
