/*
 * Runs queued callbacks one at a time on a single BackgroundWorker. AddBackgroudTask enqueues a
 * callback and starts the worker only when the queue goes from empty to one item. Execute reads
 * items without removing them and picks which to run by the ExecutionMode, looping while new items
 * arrive. Completed then dequeues the handled items and restarts the worker if any remain. _count
 * and _started are shared between the worker thread and the completion handler, and every access
 * is guarded by locking _tasks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Pairs a callback with the argument it is invoked with.
    /// </summary>
    internal class Task
    {
        public Task(WaitCallback handler, object parameter)
        {
            Handler = handler;
            Data = parameter;
        }

        public WaitCallback Handler { get; internal set; }
        public object Data { get; internal set; }
    }

    public class BackgroundWorkerQueue
    {
        private ExecutionMode _executionMode;

        private readonly Queue<Task> _tasks;
        private readonly BackgroundWorker _backgroundWorker;
        /// <summary>
        /// Number of queued items that the current pass covers, counted from the front of the
        /// queue.
        /// </summary>
        private int _count;
        /// <summary>
        /// How many items from the front had their handler reached, which Completed uses when a
        /// handler throws.
        /// </summary>
        private int _started;

        public BackgroundWorkerQueue(ExecutionMode executionMode)
        {
            _tasks = new Queue<Task>();
            _backgroundWorker = new BackgroundWorker();
            _executionMode = executionMode;
            _backgroundWorker.DoWork += new DoWorkEventHandler(Execute);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Completed);
        }

        ~BackgroundWorkerQueue()
        {
            _backgroundWorker.DoWork -= new DoWorkEventHandler(Execute);
            _backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(Completed);
            _tasks.Clear();
        }

        public void AddBackgroudTask(WaitCallback task, object parameter)
        {
            lock (_tasks)
            {
                _tasks.Enqueue(new Task(task, parameter));
                // Execute never dequeues, so the queue stays non-empty until Completed runs. Items
                // added during a run therefore never call RunWorkerAsync on a busy worker.
                if (_tasks.Count == 1)
                {
                    _backgroundWorker.RunWorkerAsync();
                }
            }
        }

        private void Execute(object sender, DoWorkEventArgs e)
        {
            // Start index of the next pass, so the looping modes do not rerun items from an
            // earlier pass.
            int previousCount = 0;
            do
            {
                lock (_tasks)
                {
                    _count = _tasks.Count;
                }
                Task item = null;
                switch (_executionMode)
                {
                    case ExecutionMode.OnlyLast:
                        //Run data for the only last inqueue data.
                        lock (_tasks)
                        {
                            // With three queued items, _count is 3, so only the third item runs
                            // and _started becomes 3.
                            item = _tasks.ElementAt(_count - 1);
                            _started = _count;
                        }

                        if (item != null)
                        {
                            item.Handler(item.Data);
                            item = null;
                        }
                        break;
                    case ExecutionMode.AllInOrder:
                        //Run data for all the inqueue data one by one in the same order of their 
                        //queue order.
                        for (int i = previousCount; i < _count; i++)
                        {
                            lock (_tasks)
                            {
                                item = _tasks.ElementAt(i);
                                _started = i + 1;
                            }

                            if (item != null)
                            {
                                item.Handler(item.Data);
                                item = null;
                            }
                        }
                        break;
                    case ExecutionMode.OnlyUnRelated:

                        //Skip the records with "data" tag as it will be covered by the related records
                        for (int i = previousCount; i < _count; i++)
                        {
                            lock (_tasks)
                            {
                                bool found = false;
                                // Looks only at later items within this pass. For example, with
                                // data A, B, A, index 0 is skipped, and B and the second A both
                                // run.
                                for (int j = i + 1; j < _count; j++)
                                {
                                    if (_tasks.ElementAt(i).Data.Equals(_tasks.ElementAt(j).Data))
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                //If record is not found, then run it
                                if (!found)
                                {
                                    item = _tasks.ElementAt(i);
                                    _started = i + 1;
                                }
                            }

                            // Item is left null when a later duplicate was found, so nothing runs
                            // for that index.
                            if (item != null)
                            {
                                item.Handler(item.Data);
                                item = null;
                            }
                        }
                        break;
                }
                // Recounts after the pass. Going from 3 to 5 items makes the next pass cover
                // indexes 3 and 4.
                lock (_tasks)
                {
                    previousCount = _count;
                    _count = _tasks.Count;
                }
            } while (_count > previousCount);
        }

        private void Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (_tasks)
            {
                // Removes exactly the items counted as handled. Items added after the last count
                // stay queued and restart the worker below. After a handler error, only items up to
                // the failing one are removed.
                int handled = e.Error != null ? _started : _count;
                // Dequeues from the front, matching the indexes Execute used, since Execute read
                // the items in queue order.
                for (int i = 0; i < handled; i++)
                {
                    _tasks.Dequeue();
                }
                // Resets both counters so the next worker run starts from index zero.
                _count = 0;
                _started = 0;
                // Restarts the worker for items added after Execute made its final count.
                if (_tasks.Count > 0)
                {
                    _backgroundWorker.RunWorkerAsync();
                }
            }
        }
    }
}
