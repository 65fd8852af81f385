/*
 * A List whose indexer and RemoveAt wrap any integer index around the list, so positions past
 * either end cycle back.
 */
using System;
using System.Collections.Generic;

public class EOWrapAroundList<MyType> : List<MyType>
{
    public EOWrapAroundList(): base() {}
    
    public EOWrapAroundList(int capacity) : base(capacity){}
    
    /// <summary>
    /// With Count 5, index 7 gives 2 and -1 gives 4; on an empty list the modulo by zero throws.
    /// </summary>
    private int ResolveIndex( int index)
    {
        if( index < 0)
            return (index % this.Count + this.Count) % this.Count;
        if( index >= Count)
            return index % this.Count;
        return index;
    }
    public new MyType this[int index]
    {
        get
        {
            return base[ResolveIndex(index)];
        }
        set
        {
            base[ResolveIndex(index)] = value;
        }
    }
    public new void RemoveAt(int index)
    {
        base.RemoveAt(ResolveIndex(index));
    }

}
