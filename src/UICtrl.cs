/*
 * Builds, in Awake, a map from each descendant's slash-separated path below this object to that
 * child; for example, a child "Button" under "Panel" is stored as "Panel/Button".
 */
using System.Collections.Generic;
using UnityEngine;

public class UICtrl : MonoBehaviour 
{
	public Dictionary<string,GameObject> view = new Dictionary<string,GameObject>();
	//全部物体
	void loadAllObject(GameObject root,string path)
	{
		string currentPath = null;
		foreach (Transform child in root.transform) 
		{
			currentPath = path + child.gameObject.name;
			// On a repeated path the first object is kept, and the duplicate's children are not
			// walked either.
			if(view.ContainsKey(currentPath))
			{
				Debugger.LogWarning(currentPath + " 文件路径已存在");
				continue;
			}
			view.Add(currentPath,child.gameObject);
			loadAllObject(child.gameObject,currentPath + "/");
		}
	}
	public virtual void Awake()
	{
		loadAllObject(this.gameObject,"");
	}
}
