/*
 * Holds one shared level timer and death counter. startCountTime and finishCountTime record
 * Time.time, and returnCountTime returns the difference; for example, 12.5 and 47.0 give 34.5
 * seconds. init clears only the death count.
 */
using UnityEngine;

public class timeInEachLevel : Singleton<timeInEachLevel>
{
    private float startTime;//关卡开始时间
    private float finishedTime;//关卡结束时间
    private float totalTime;//总时间
    private int dieCount;//总死亡次数

    public void init()
    {
        dieCount = 0;
    }

    private void initTime()
    {
        startTime = 0;
        finishedTime = 0;
        totalTime = 0;
    }

    public int DieCount
    {
        get { return dieCount; }
        set { dieCount = value; }
    }

    public void startCountTime()
    {
        // Time.time is scaled game time, so periods spent at time scale 0 do not add to the total.
        startTime = Time.time;
    }

    public void finishCountTime()
    {
        finishedTime = Time.time;
    }

    public float returnCountTime()
    {
        // If finishCountTime has not been called since the last start, this uses an older finish
        // time and can be negative.
        totalTime = finishedTime - startTime;
        return totalTime;
    }
}
