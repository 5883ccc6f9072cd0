using System;

/// <summary>
/// A (start, end) pair compared by value, so it can serve as a dictionary or set key.
/// </summary>
public class StateTransition<S> : IEquatable<StateTransition<S>>
{

    protected S mInitState;
    protected S mEndState;

    public StateTransition()
    {
    }

    public StateTransition(S init, S end)
    {
        this.mInitState = init;
        this.mEndState = end;
    }

    public bool Equals(StateTransition<S> other)
    {
        //check whether the compared object is null. 
        if (Object.ReferenceEquals(null, other)) return false;

        //check whether the compared object references the same data. 
        if (Object.ReferenceEquals(this, other)) return true;

        //check whether the objects fields are equal. 
        return System.Collections.Generic.EqualityComparer<S>.Default.Equals(mInitState, other.GetInitState()) && System.Collections.Generic.EqualityComparer<S>.Default.Equals(mEndState, other.GetEndState());
    }

    // calculate combined hash code
    public override int GetHashCode()
    {
        // If either state is null, the pair hashes to 0.
        if (mInitState == null || mEndState == null)
        {
            return 0;
        }

        // Order-sensitive combine: (A,B) and (B,A) usually hash differently. Overflow wraps in the
        // default unchecked context.
        int hash = 17;
        hash = hash * 23 + mInitState.GetHashCode();
        hash = hash * 23 + mEndState.GetHashCode();
        return hash;
    }

    public S GetInitState()
    {
        return mInitState;
    }

    public S GetEndState()
    {
        return mEndState;
    }

}
