/*
 * Extends IRetryCondition with a predicate over values of type T.
 */
using System;

namespace Hammock.Retries
{
    public interface IRetryCondition<T> : IRetryCondition
    {
        Predicate<T> RetryIf { get; }
    }
}
