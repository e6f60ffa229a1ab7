using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug helper: places pooled cubes along the cat's path while it moves or jumps, and starts over
/// when it stops.
/// </summary>
public class testDrawMoveLine : MonoBehaviour
{

	public GameObject cube;
	private GameObject lineObject;
	private cat_controller c;
	private LineRenderer lr;
	private Vector3[] path;
	List<GameObject> pos = new List<GameObject>();
	int i=0;
	// Use this for initialization

	void Start ()
	{
		Debugger.Log("1");
		c = UnitySingleton<cat_controller>.Instance;
		path = new Vector3[0];

		// 100 markers; a run of more than 100 frames moving or jumping reuses them from the first.
		for (int j = 0; j < 100; j++) {

			GameObject g = Object.Instantiate(cube);
			pos.Add(g);
		}

	}
	
	// Update is called once per frame
	void Update () {
		if (c.catState == cat_controller.eState.Jumping || c.catState == cat_controller.eState.Moving)
		{
			pos[i % pos.Count].transform.position = c.catTransform.position;
			i++;
		}
		else
		{
			i = 0;
		}
	}
}
