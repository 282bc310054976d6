/*
 * Declares a chainable promise contract. Done, Fail and Always register callbacks and return a
 * promise, so calls can be strung together. Then takes a factory for the next promise. The generic
 * form hands a value of T to its callbacks and also accepts whole batches of them.
 */
using System.Collections.Generic;


namespace Promises
{
    public interface Promise
    {
        Promise Done(System.Action callback);
        Promise Fail(System.Action callback);
        Promise Always(System.Action callback);
        Promise Then(System.Func<Promise> getNextPromise);
        Promise<T> Then<T>(System.Func<Promise<T>> getNextPromise);

        bool IsRejected { get; }
        bool IsResolved { get; }
        bool IsFulfilled { get; }
    }

    /// <summary>
    /// Every overload here returns the generic promise type, so a chain keeps its typed value from
    /// one call to the next.
    /// </summary>
    public interface Promise<T> : Promise
    {
        Promise<T> Done(System.Action<T> callback);
        Promise<T> Done(IEnumerable<System.Action<T>> callbacks);
        Promise<T> Fail(System.Action<T> callback);
        Promise<T> Fail(IEnumerable<System.Action<T>> callbacks);
        Promise<T> Always(System.Action<T> callback);
        Promise<T> Always(IEnumerable<System.Action<T>> callbacks);
    }
}
