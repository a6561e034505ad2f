/*
 * Serializable integer grid coordinate with value equality, used as the key type of the cell
 * dictionaries; Equals, == and GetHashCode are all based on x and y.
 */
using System;
using UnityEngine;

[Serializable]
public class Index2D
{
	[SerializeField]
    public int x;
	[SerializeField]
    public int y;
	public Index2D(int x,int y)
	{
		this.x = x;
		this.y = y;
	}
	
	public override bool Equals(object o)
    {
        if (o == null)
            return false;
        // Rejects objects of other types before the casts below.
        if (o as Index2D == null)
            return false;
        if (((Index2D)o).x != x)
            return false;
        if (((Index2D)o).y != y)
            return false;
        return true;
    }
    /// <summary>
    /// This typed overload skips the type check and is chosen when the argument is statically an
    /// Index2D.
    /// </summary>
    public bool Equals(Index2D o)
    {
        if (o == null)
            return false;
        if (o.x != x)
            return false;
        if (o.y != y)
            return false;
        return true;
    }
    public static bool operator ==(Index2D a, Index2D b)
    {
        // If both are null, or both are same instance, return true.
        if (object.ReferenceEquals(a, b))
        {
            return true;
        }
        // If one is null, but not both, return false.
        if (((object)a == null) || ((object)b == null))
        {
            return false;
        }
        return a.x ==b.x &&a.y ==b.y;
    }

    public static bool operator !=(Index2D a, Index2D b)
    {
        return !(a == b);
    }
    public override int GetHashCode()
    {
        // Shifts x into the high bits: (1, 2) hashes to 65536 + 2 = 65538.
        return (x << 16) + y;
    }
    public override string ToString()
    {
        return "Index2d (x: "+x+", y: "+y+")";
    }
}
