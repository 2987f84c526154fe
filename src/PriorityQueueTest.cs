/*
 * At Start, inserts the same value and priority twice into a priority queue, then prints each
 * popped value until the queue is empty.
 */
using System.Collections.Generic;
using DataStructures.PriorityQueue;
using UnityEngine;

public class PriorityQueueTest : MonoBehaviour
{
   
    void Start()
    {
        PriorityQueue<int, int> queue = new PriorityQueue<int, int>(0);
        queue.Insert(1,1);
        queue.Insert(1,1);
        while(!queue.IsEmpty()) {
            print(queue.Pop());
        }
    }
}
