/*
 * Holds the direction state that the four on-screen arrow buttons write, turns it into -1, 0 or 1
 * per axis, and passes isJump through getJump.
 */
using UnityEngine;

public class TouchControl : UnitySingleton<TouchControl>
{
    public enum e_UP_DOWN
    {
        ZERO,
        UP,
        DOWN
    }

    public enum e_Left_Right
    {
        ZERO,
        LEFT,
        RIGHT
    }

    /// <summary>
    /// Each axis field is shared by two opposite buttons, so the latest press wins and releasing
    /// either one returns it to ZERO.
    /// </summary>
    public e_UP_DOWN up_down_control;
    public e_Left_Right left_rgiht_control;

    public bool isJump;


    public int getTouchValueInHorizontal()
    {
        switch (left_rgiht_control)
        {
            case e_Left_Right.RIGHT:
                return 1;
            case e_Left_Right.LEFT:
                return -1;
            case e_Left_Right.ZERO:
                return 0;
        }
        return 0;
    }

    public int getTouchValueInVertical()
    {
        switch (up_down_control)
        {
            case e_UP_DOWN.UP:
                return 1;
            case e_UP_DOWN.DOWN:
                return -1;
            case e_UP_DOWN.ZERO:
                return 0;
        }
        return 0;
    }

    public bool getJump()
    {
        return isJump;
    }
}
