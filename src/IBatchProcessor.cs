/*
 * Contract that applies an action to each list item, either with a chosen thread count or not, and
 * optionally waits for all threads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public interface IBatchProcessor<T>
{
	void Process(List<T> itemsToProcess, Action<T> action, bool waitUntilAllThreadsFinishh);
	void Process(int numberOfThreads, List<T> itemsToProcess, Action<T> action, bool waitUntilAllThreadsFinish);
}
