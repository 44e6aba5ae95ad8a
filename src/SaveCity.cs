/*
 * A city as stored in save data: its cell x, y and the fields n and r, copied field by field.
 */
using System;

[Serializable]
public class SaveCity
{
    public int x;

    public int y;

    public string n;

    public int r;

    public SaveCity DeepCopy()
    {
        return new SaveCity()
        {
            x = this.x,
            y = this.y,
            n = this.n,
            r = this.r
        };
    }
}
