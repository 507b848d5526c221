/*
 * Records the pins hit on each roll for one bowler in a 12 × 2 table, with frames and rolls
 * counted from 1 and -1 marking a roll not yet made. ResetToFirstFrame must run before RecordRoll.
 */
using UnityEngine;

public class Bowler
{
    private int     frameNumber;
    private string  name            = "Bowler";
    private int     rollNumber;
    private int[,]  pinsHitPerFrame = new int[12,2];

    public int GetFrameNumber()
    {
        return frameNumber;
    }

    public string GetName()
    {
        return name;
    }
    
    /// <summary>
    /// Returns a copy, so callers cannot change the stored rolls.
    /// </summary>
    public int[,] GetPinsHitPerFrame()
    {
        int[,] tmp = new int[12,2];
        for (int pinRow = 0, pinRowCount = 12; pinRow < pinRowCount; ++pinRow)
        {
            tmp[pinRow,0] = pinsHitPerFrame[pinRow,0];
            tmp[pinRow,1] = pinsHitPerFrame[pinRow,1];
        }
        return tmp;
    }

    public int GetRollNumber()
    {
        return rollNumber;
    }
    
    public void RecordRoll(int pinsHit)
    {
        if (frameNumber < 13)
        {
            pinsHitPerFrame[frameNumber - 1, rollNumber - 1] = pinsHit;

            // A first-roll 10 or any second roll ends the frame. For example, 7 then 2 in frame 3
            // fill [2,0] and [2,1] and move to frame 4, roll 1. A first-roll 10 in frame f leaves
            // [f-1,1] at -1. Once frameNumber passes 12, further rolls are ignored.
            bool endFrame = rollNumber == 1 && pinsHit == 10;
            if (endFrame || rollNumber > 1)
            {
                ++frameNumber;
                rollNumber = 1;
            }
            else
            {
                ++rollNumber;
            }
        }
    }
    
    public void ResetToFirstFrame()
    {
        frameNumber = 1;
        rollNumber  = 1;
        
        for (int pinRow = 0, pinRowCount = 12; pinRow < pinRowCount; ++pinRow)
        {
            pinsHitPerFrame[pinRow,0] = -1;
            pinsHitPerFrame[pinRow,1] = -1;
        }
    }
    
    public void SetName(string name)
    {
        this.name = name;
    }

    public void SetPinsHit(int frameIndex, int rollIndex, int pinsHit)
    {
        pinsHitPerFrame[frameIndex, rollIndex] = pinsHit;
    }
}
