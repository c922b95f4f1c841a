/*
 * GameData gives a serializable class identity-based equality. Both Equals overloads and the ==
 * and != operators reduce to one reference check, and GetHashCode keeps the object-based hash, so
 * two distinct instances never compare equal even when their content matches. Its implicit bool
 * conversion lets a reference be tested directly as a condition. LanguageKeys holds fixed display
 * strings for race screens, leagues and event types.
 */
using System;

[Serializable]
public class GameData : IEquatable<GameData>
{
    public GameData()
    {
    }
    
    public override bool Equals(object other) 
    {
        return this == other as GameData;
    }    
    
    public bool Equals(GameData other)
    {
        return this == other;
    }
    
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    
    /// <summary>
    /// Only ReferenceEquals decides: a null against a non-null reference, or two separate objects,
    /// gives false.
    /// </summary>
    public static bool operator ==(GameData a, GameData b) 
    {
        // If both are null, or both are same instance, return true.
        if (Object.ReferenceEquals(a, b))
        {
            return true;
        }
        return false;
    }
    
    public static bool operator !=(GameData a, GameData b) 
    {
        return !(a == b);
    }
    
    /// <summary>
    /// Goes through the overloaded !=, so a null GameData converts to false and any instance to
    /// true.
    /// </summary>
    public static implicit operator bool(GameData exists) 
    {
        return exists != null;
    }
}

public static class LanguageKeys
{
    public static readonly string Race = "Race";
    public static readonly string Replay = "Replay";
    public static readonly string Bonus = "Bonus";
    public static readonly string Claimed = "Claimed";
    public static readonly string Open = "Open";
    public static string NextLeague = "Next League";
    public static string LeagueUnlocked = "League Unlocked";
    public static readonly string Owned = "Owned";
    public static string EventTypeClassic = "Classic Event";
    public static string EventTypeTimeExtension = "Time Extension";
    public static string EventTypeTimeTrial = "Time Trial";
    public static string EventDescClassic = "Finish in the top 3 to earn stars";
    public static string EventDescTimeExtension = "Travel as far as you can before the timer hits zero, use the time gates and boost pads to gain extra distance";
    public static string EventDescTimeTrial = "Master your racing line to turn in the fastest lap time";
    public static string EventOneStarClassic = "1[sup]st[/sup]";
    public static string EventTwoStarClassic = "2[sup]nd[/sup]";
    public static string EventThreeStarClassic = "3[sup]rd[/sup]";
}
