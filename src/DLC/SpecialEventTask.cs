/*
 * Keeps a special-event task's cost and a cooldown between tasks. WaitNextTask starts a wait of
 * TimeBeforeNextTask minutes, UpdateWaitTask ends the wait once the current time reaches
 * EndWaitTask, and StopWaitNextTask resets the timer fields. UpdateTask refreshes only the server
 * settings, so a running wait survives an event update.
 */
using System;
using SimpleJSON;

namespace DLC
{
    public class SpecialEventTask
    {
        public double TimeBeforeNextTask;
        public int CostTask;

        public bool IsWaitNextTask;
        public DateTime StartWaitTask = DateTime.MinValue;
        public DateTime EndWaitTask = DateTime.MinValue;

        public SpecialEventTask()
        {
        }

        public SpecialEventTask(JSONNode node)
        {
            TimeBeforeNextTask = node["time_before_next_task"].AsDouble;
            CostTask = node["cost_task"].AsInt;
        }

        public void UpdateTask(SpecialEventTask task)
        {
            TimeBeforeNextTask = task.TimeBeforeNextTask;
            CostTask = task.CostTask;
        }

        public void WaitNextTask()
        {
            IsWaitNextTask = true;
            StartWaitTask = DateTime.Now;
            // The interval is in minutes, so 90 gives an hour and a half.
            EndWaitTask = DateTime.Now.AddMinutes(TimeBeforeNextTask);
        }

        public void UpdateWaitTask()
        {
            // If no wait was started, EndWaitTask is MinValue and this just clears the fields
            // again.
            if (DateTime.Now >= EndWaitTask)
            {
                StopWaitNextTask();
            }
        }

        public void StopWaitNextTask()
        {
            IsWaitNextTask = false;
            StartWaitTask = DateTime.MinValue;
            EndWaitTask = DateTime.MinValue;
        }
    }
}
