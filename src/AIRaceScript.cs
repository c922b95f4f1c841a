using System;
using System.Collections.Generic;
using ZDK;
using UnityEngine;

[System.Serializable]
public class AIRaceScript
{
    // Every AI is in a single group, the groups are set automatically.
    // Each group has a target position, that defines the position
    // where that group should usually be at.  Each AI then tries to follow
    // the target point of their group, if the group is slowed down, or gets broken
    // up, then each AI tries to close the distance.  This creates a leap-frog
    // effect with different AIs making different pace, but thier avg still around
    // their target position.  If the player is ahead they try to cathc up, if the player
    // is behind they try to stay ahead of it.

    [System.Serializable]
    public class AITargetPoint
    {
        public int lap;
        public float distance;

        public AITargetPoint(int lap, float distance)
        {
            this.lap = lap;
            this.distance = distance;
        }
    }

	public AITargetPoint  closePoint;
	public AITargetPoint  frontPoint;
	public AITargetPoint  middlePoint;
	public AITargetPoint  backPoint;
	
	public float raceProgress;

    // how ar apart the ai groups should be.
    float currentGroupSpacing = 300f;
    float currentTargetSpacing = 150f;

    public void Init(Racer player, List<Racer> racers)
    {

        closePoint = new AITargetPoint(player.CurrentLap, player.trackPointInfo.distance);
        frontPoint = closePoint;
        middlePoint = closePoint;
        backPoint = closePoint;

        // The spacing scales with the track: half its length between groups, and a quarter for the
        // targets.
        currentGroupSpacing = Track.Instance.trackLength * 0.5f;
        currentTargetSpacing = currentGroupSpacing * 0.5f;
    }

    public void Update(Racer player, AbstractEvent e)
    {
		if( !player.isPlayer) {
			Debug.LogError("Grrrr!");
		}

		Track track = Track.Instance;
		if(track == null)
			Debug.LogError("Arrgh!");

        raceProgress = e.GetRaceProgress(player);

        // a group of up to 3 AI is always around the player, the closest AI abhors it's target point in the center of the group to the player
        closePoint = new AITargetPoint(player.CurrentLap, player.trackPointInfo.distance);
        // The close point starts 0.2 of the group spacing ahead of the player and moves to 0.2
        // behind as raceProgress goes from 0 to 1.
        closePoint = OffsetTrackPoint(closePoint, currentGroupSpacing*Mathf.Lerp(0.2f, -0.2f, raceProgress));

        // back of the pack, usually up to 3-4 AIs at a time
        backPoint = OffsetTrackPoint(closePoint, currentGroupSpacing * Mathf.Lerp(0.2f, -2.2f, raceProgress));

        // middle group, usually up to 4-5 ai's in the middle
        middlePoint = OffsetTrackPoint(closePoint, currentGroupSpacing * Mathf.Lerp(0.6f, -0.6f, raceProgress));

        // front of the pack, usually up to 2-3 AIs at a time
        frontPoint = OffsetTrackPoint(closePoint, currentGroupSpacing * Mathf.Lerp(1.2f, -0.2f, raceProgress));
    }

    /// <summary>
    /// A negative distance is wrapped back onto the lap before. Distances past the track length are
    /// not wrapped, so the lap math in GetTargetNormal must absorb them. Example: on a 1000-unit
    /// track, lap 2 at -150 becomes lap 1 at 850.
    /// </summary>
    AITargetPoint OffsetTrackPoint( AITargetPoint point, float distance ) {
        var track = Track.Instance;
        if( track == null )
            return point;
        float dist = point.distance + distance;

        int lap = point.lap;
        while(dist < 0)
        {
            dist += track.trackLength;
            lap--;
        }

        return new AITargetPoint(lap, dist);
    }

    public float GetTargetNormal(Racer racer, float offset) {
        if(racer.isPlayer)
            return 0;

        Track track = Track.Instance;
        if( track == null )
            return 0;

        // Racers in any other group follow the close point.
        AITargetPoint targetPoint = closePoint;
        switch( racer.config.group ) {
            case AIGroup.Front:
                targetPoint = frontPoint;
                break;
            case AIGroup.Middle:
                targetPoint = middlePoint;
                break;
            case AIGroup.Back:
                targetPoint = backPoint;
                break;
        }

        targetPoint = OffsetTrackPoint( targetPoint, currentGroupSpacing*offset );

        int lap = targetPoint.lap;
        // This is the gap along the track from the racer to its target, with the lap difference
        // counted in track lengths.
        float dist = targetPoint.distance + (lap - racer.CurrentLap)*track.trackLength - racer.trackPointInfo.distance;

        // The gap is clamped to -0.5 to 1 group spacings, so the result lies in [-0.5, 1].
        // Positive means the target is ahead.
        dist = Mathf.Clamp( dist, -currentGroupSpacing*0.5f, currentGroupSpacing );

        return dist/currentGroupSpacing;
    }
}
