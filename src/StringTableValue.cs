/*
 * Serializable reference to one string table entry, identified by table and name and resolved
 * lazily through StringTableManager.GetValue. The text is cached until the Table or Name setter
 * clears it; writing the public fields directly leaves the cache in place. Equality with another
 * StringTableValue or a string compares the resolved text, so two different keys holding the same
 * text compare equal, and the implicit conversion lets it stand in for a string.
 */
using UnityEngine;

[System.Serializable]
public class StringTableValue
{
	[HideInInspector][SerializeField] public string table;
	[SerializeField][HideInInspector] public string name;

    //Cache
    private string stringValue;

    public string Table
    {
        get { return table; }
        set
        {
            table = value;

            //Wipe cache
            stringValue = null;
        }
    }

    public string Name
    {
        get { return name; }
        set
        {
            name = value;
            //Wipe cache
            stringValue = null;
        }
    }

    public string Value
    {
        get
        {
            // A null result is not cached, so it is looked up again on the next read.
            if (stringValue == null)
                stringValue = StringTableManager.GetValue(table, name);
            return stringValue;
        }
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        { 
            return false;
        }

        string s = obj as string;
        // The cast to object forces a reference null check rather than a string comparison.
        if ((System.Object) s == null)
            return false;

        // Only a string argument can match; a StringTableValue passed as object gives false here.
        return this.Value == s;
    }

    public bool Equals(StringTableValue stv)
    {
        if ((object) stv == null)
            return false;

        return this.Value == stv.Value;
    }

    public bool Equals(string str)
    {
        return this.Value == str;
    }

    public override int GetHashCode()
    {
        // Hashes the key with XOR; both table and name must be non-null.
        return table.GetHashCode() ^ name.GetHashCode();
    }

	public static implicit operator string(StringTableValue stringTableValue)
	{
        // The value must be non-null; the cached text is returned when present.
        return stringTableValue.Value;
	}

    public static bool operator ==(StringTableValue a, StringTableValue b)
	{
		// Same reference, including two nulls, is equal without any lookup.
		if(object.ReferenceEquals(a,b))
			return true;

		if(System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
			return false;

        return a.Value == b.Value;
	}

    public static bool operator ==(StringTableValue a, string b)
    {
        // a must be non-null, since its Value is read directly.
        return a.Value == b;
    }

    public static bool operator ==(string a, StringTableValue b)
    {
        return a == b.Value;
    }

    public static bool operator !=(StringTableValue a, StringTableValue b)
    {
        return !(a == b);
    }

    public static bool operator !=(StringTableValue a, string b)
    {
        return !(a == b);
    }

    public static bool operator !=(string a, StringTableValue b)
    {
        return !(a == b);
    }
}
