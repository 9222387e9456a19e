/*
 * Contracts for timed, repeating tasks that can be throttled. Options set the due time, repeat
 * count, interval and error handling, and task state records how many repeats have run and when
 * the last one was. Rate-limit rules decide whether to skip a run and may compute a new interval,
 * either by a percent of the total or by a predicate over a status value of type T.
 */
using System;

namespace Hammock.Tasks
{
    public interface IRateLimitStatus
    {
        int RemainingUses { get; }
        DateTime NextReset { get; }
    }

    /// <summary>
    /// GetRateLimitStatus supplies the T value, and RateLimitIf is a predicate over the same type.
    /// </summary>
    public interface IRateLimitingRule<T>
    {
        double? LimitToPercentOfTotal { get; }
        RateLimitType RateLimitType { get; }
        Func<T> GetRateLimitStatus { get; set; }
        Predicate<T> RateLimitIf { get; }
        bool ShouldSkipForRateLimiting();
        /// <summary>
        /// A nullable result lets a rule return no new interval at all.
        /// </summary>
        TimeSpan? CalculateNewInterval();
    }

    public interface ITaskOptions
    {
        TimeSpan DueTime { get; set; }
        int RepeatTimes { get; set; }
        TimeSpan RepeatInterval { get; set; }
        bool ContinueOnError { get; set; }
    }

    public interface ITaskOptions<T>
    {
        double? RateLimitPercent { get; set; }
        RateLimitType RateLimitType { get; }
        Predicate<T> RateLimitingPredicate { get; }
        Func<T> GetRateLimitStatus { get; }
    }

    public interface ITaskState
    {
        int RepeatCount { get; set; }
        DateTime? LastRepeat { get; set; }
    }

    public interface ITimedTask : IDisposable
    {
        Action<bool> Action { get; }
        Exception Exception { get; }
        TimeSpan DueTime { get; }
        TimeSpan Interval { get; }
        void Start();
        void Start(TimeSpan dueTime, TimeSpan interval);
        void Stop();
    }

    public interface ITimedTask<T> : ITimedTask, IDisposable
    {
        bool RateLimited { get; }
        IRateLimitingRule<T> RateLimitingRule { get; }
    }

    public enum RateLimitType
    {
        ByPercent = 0,
        ByPredicate = 1,
    }
}
