/*
 * Moves or rotates one transform over a set duration. MoveTo and RotateTo record the target and a
 * rate per second. Update then advances each active motion by a fixed 1/60 s per frame until the
 * accumulated time reaches the duration. Both motions share the transform, duration, elapsed time
 * and speed fields, so starting one while the other runs replaces those values.
 */
using UnityEngine;

public class CustomTween : UnitySingleton<CustomTween>
{
    Transform transform;
    /// <summary>
    /// The step does not use Time.deltaTime, so the real time a motion takes depends on the frame
    /// rate.
    /// </summary>
    const float timePerFrame = 1 / 60f;
    float durationTime;
    float currentTime;
    float speed;
    Vector3 dirPos;
    float dis;
    bool isMove;
    Vector3 dirRotation;
    float diffrentRatation;
    bool isRatate;
    
    void Update()
    {
        if (isMove)
        {
            moveTo();
        }
        if (isRatate)
        {
            rotateTo();
        }
    }
    public void MoveTo(Transform transform,Vector3 start,Vector3 end,float time)
    {
        this.transform = transform;
        this.durationTime = time;
        dirPos = (end - start).normalized;
        dis = Vector3.Distance(start, end);
        speed = dis / time;
        isMove = true;
    }
    void moveTo()
    {
        if(currentTime < durationTime)
        {
            currentTime += timePerFrame;
            transform.Translate(dirPos * speed * timePerFrame ,Space.World);
        }
        else
        {
            // The elapsed time is reset so that the next MoveTo or RotateTo starts counting from
            // zero.
            currentTime = 0;
            isMove = false;
        }
    }
    public void RotateTo(Transform transform, Vector3 start, Vector3 end, float time)
    {
        this.transform = transform;
        this.durationTime = time;
        dirRotation = end - start;
        diffrentRatation = end.z - start.z;
        // Only the z difference is used. For example, z 0 to 90 over 0.5 gives 180 degrees per
        // second, or 3 degrees per step.
        speed = diffrentRatation / time;
        isRatate = true;
    }
    void rotateTo()
    {
        if (currentTime < durationTime)
        {
            currentTime += timePerFrame;
            transform.Rotate(Vector3.forward * speed * timePerFrame, Space.World);
        }
        else
        {
            currentTime = 0;
            isRatate = false;
        }
    }
}
