/*
 * Caps the frame rate at 65 and draws an FPS label near the bottom-left of the screen.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{
    private void Awake()
    {
        Application.targetFrameRate = 65;
    }
	private float timeDelta = 0.5f;//刷新时间
	private float nowTime;
	private float fps;
    private int mframeCount = 0;
	private GUIStyle style;
	private Rect pos;

	void Start()
	{
		nowTime = 0;
		style = new GUIStyle();
		style.fontSize = 40;
		style.normal.textColor = new Color(255, 255, 255);
		// The label position is computed once from the screen height at start.
		pos = new Rect(20, Screen.height - 60, 150, 150);
	}

	private void OnGUI()
	{
		GUI.Label(pos, "FPS: "+fps.ToString("f2"), style);
	}

	void Update()
	{
        mframeCount++;
		nowTime +=  Time.deltaTime;
		if (nowTime>timeDelta)
		  {
            // For example, 31 frames over 0.51 s gives 60.78. The leftover 0.01 s carries into the
            // next window, but the frame count restarts at zero.
            fps = mframeCount / nowTime;
            nowTime -= timeDelta;
            mframeCount = 0;
		  }
	}
}
