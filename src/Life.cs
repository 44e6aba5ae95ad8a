/*
 * A nation's life span with copyable fields s, e, o and k; GetLength gives e minus s, GetAge gives
 * minus s.
 */
using System;

[Serializable]
public class Life
{
    public int s;
    public int e;
    public int o;
    public int k;

    public int GetLength()
    {
        return e - s;
    }

    public int GetAge()
    {
        return 0 - s;
    }

    public Life DeepCopy()
    {
        return new Life()
        {
            s = this.s,
            e = this.e,
            o = this.o,
            k = this.k
        };
    }
}
