/*
 * Something with a current state among a set, announcing each change.
 */
using System;

public interface IStateful<T>
{
    T CurrentState { get; }

    T[] GetStates();

    event Action<T> StateChanged;
}
