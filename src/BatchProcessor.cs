using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// runs an action on each item of a list, split across worker threads; null items are skipped
/// </summary>
public class BatchProcessor<T> : IBatchProcessor<T>
{
    /// <summary>
    /// one worker per processor
    /// </summary>
    public void Process(List<T> itemsToProcess, Action<T> action, bool waitUntilAllThreadsFinishh)
    {
        Process(Environment.ProcessorCount, itemsToProcess, action, waitUntilAllThreadsFinishh);
    }

    /// <summary>
    /// with one thread, or no more items than threads, the items are processed in order on the calling thread;
    /// otherwise the list is cut into numberOfThreads runs, each on its own thread, joined when asked
    /// </summary>
    public void Process(int numberOfThreads, List<T> itemsToProcess, Action<T> action, bool waitUntilAllThreadsFinish)
    {
        int count = itemsToProcess.Count;
        if (numberOfThreads <= 1 || count <= numberOfThreads)
        {
            ProcessRange(itemsToProcess, 0, count, action);
            return;
        }

        Thread[] threads = new Thread[numberOfThreads];
        Exception[] errors = new Exception[numberOfThreads];
        int start = 0;
        for (int i = 0; i < numberOfThreads; i++)
        {
            // the first (count % threads) runs take one item more
            int length = count / numberOfThreads + (i < count % numberOfThreads ? 1 : 0);
            int first = start;
            int index = i;
            threads[i] = new Thread(() =>
            {
                try
                {
                    ProcessRange(itemsToProcess, first, first + length, action);
                }
                catch (Exception e)
                {
                    errors[index] = e;
                    if (!waitUntilAllThreadsFinish)
                    {
                        Debug.LogError(e.ToString());
                    }
                }
            });
            threads[i].IsBackground = true;
            threads[i].Start();
            start += length;
        }

        if (waitUntilAllThreadsFinish)
        {
            for (int i = 0; i < numberOfThreads; i++)
            {
                threads[i].Join();
            }
            for (int i = 0; i < numberOfThreads; i++)
            {
                if (errors[i] != null)
                {
                    throw new AggregateException(errors[i]);
                }
            }
        }
    }

    private static void ProcessRange(List<T> items, int start, int end, Action<T> action)
    {
        for (int i = start; i < end; i++)
        {
            T item = items[i];
            if (item != null)
            {
                action(item);
            }
        }
    }
}
