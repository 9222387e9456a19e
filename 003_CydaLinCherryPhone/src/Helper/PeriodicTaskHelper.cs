/*
 * Registers, replaces and looks up a Windows Phone periodic background task by name;
 * CherryLiveTileTask holds the name the app uses. StartPeriodicAgent removes any existing task of
 * that name before adding a new one.
 */
using Microsoft.Phone.Scheduler;
using System;

namespace CydaLin.Cherry.Phone.Helper
{
    public class PeriodicTaskHelper
    {
        /// <summary>
        /// "CherryLiveTileTask"
        /// </summary>
        public static string CherryLiveTileTask = "CherryLiveTileTask";      

        public static void StartPeriodicAgent(string periodicTaskName)
        {
            // Any exception from lookup, removal or registration is swallowed, and the caller gets
            // no sign of failure.
            try
            {
                //检查是否已经存在对象
                PeriodicTask periodicTask = GetAgent(periodicTaskName);

                if (periodicTask != null)
                {
                    RemoveAgent(periodicTaskName);
                }

                // Expires 14 days after today's midnight.
                periodicTask = new PeriodicTask(periodicTaskName)
                {
                    ExpirationTime = DateTime.Today.AddDays(14),
                    Description = "联播后台更新服务"
                };

                //添加定时任务
                ScheduledActionService.Add(periodicTask);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 移除后台代理
        /// </summary>
        /// <param name="periodicTaskName"></param>
        public static void RemoveAgent(string periodicTaskName)
        {
            // Looked up first so that Remove is only called for a registered task.
            PeriodicTask periodicTask = GetAgent(periodicTaskName);
            if (periodicTask != null)
            {
                ScheduledActionService.Remove(periodicTaskName);
            }
        }

        /// <summary>
        /// 得到一个后台代理
        /// </summary>
        /// <returns></returns>
        public static PeriodicTask GetAgent(string periodicTaskName)
        {
            // Null when nothing has this name or the action found is not a PeriodicTask.
            PeriodicTask periodicTask = ScheduledActionService.Find(periodicTaskName) as PeriodicTask;
            return periodicTask;
        }
    }
}
