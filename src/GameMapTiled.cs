/*
 * Builds a level under a child "Map" object from gzip-compressed XML stored in Resources, or
 * instantiates the resource directly when it is not a text asset. XMLParser drives putTag and
 * endTag as callbacks. A stack of open object elements lets nested objects be parented to the
 * object that encloses them, while top-level objects go under the map and are shifted by half a
 * tile. The map tag sets the width, the height and an optional ad flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

[ExecuteInEditMode()]
public class GameMapTiled : MonoBehaviour {

	GameObject map;
	int width;
	int height;
	
	UILabel debugLabel;
	
	private Stack<GameObject> objectStack = new Stack<GameObject>();
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Holds the flag as text wrapped in underscores; IsAD strips them before parsing.
	/// </summary>
	private string isAD = "_true_";
	
	public GameObject load (string path )
	{
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();
		
		TextAsset textAsset = (TextAsset)Resources.Load(path, typeof(TextAsset));
		
		if (textAsset != null)
		{
			loadXML(GZIP.decompress(textAsset.text));
		}
		else
		{
			map = (GameObject)Instantiate(Resources.Load(path));
			
			UnityEngine.Debug.LogError("This map is not XML");
		}
		
		stopwatch.Stop();
		
		
		if (debugLabel != null) {
			// The load time, including decompression and parsing, is shown only when a debug label
			// is set.
			debugLabel.text = stopwatch.ElapsedMilliseconds + " ms";
		}
	
		return map;
	}
	
	public void clear ()
	{
		if (map != null)
		{
			// Clearing the reference makes the next create build a new Map object; any map built
			// earlier is left in the scene.
			map = null;
		}
		
		objectStack.Clear();
	}
	
	
	public void loadXML (string xml)
	{
		clear();
		
		IsAD = true;
		
		
		
		XMLParser xmlParser = new XMLParser();
		xmlParser.parse(xml
			, new xmlStartTagCallBack(putTag), new xmlEndTagCallBack(endTag));
	}
	
	private void create (int width, int height)
	{
		if (map == null)
		{
			map = new GameObject("Map");
			map.transform.parent = transform;
			map.transform.localPosition = new Vector3(-13.5f, 8.5f, 0);
		}
		
		this.width = width;
		this.height = height;
	}
	
	private void putTag (string name, XMLProperty[] properties)
	{
		if (name.Equals("map"))
		{
			// Width and height must be the first two attributes. A third attribute, if present, is
			// parsed as the ad flag.
			create(int.Parse(properties[0].val), int.Parse(properties[1].val));
			
			if (3 <= properties.Length)
			{
				IsAD = Boolean.Parse(properties[2].val);
			}
		}
		else if (name.Equals("object"))
		{
			string className = properties[0].val;
			
			GameObject obj = (GameObject)Instantiate(Resources.Load("Blocks/"+className));
			obj.transform.localEulerAngles = new Vector3(0, -180, 0);
			
			// An empty stack means a top-level object, which goes under the map, so a map tag must
			// come before any object. Otherwise the object becomes a child of the innermost open
			// object.
			if (objectStack.Count <= 0)
			{
				obj.transform.parent = map.transform;
			}
			else
			{
				obj.transform.parent = objectStack.Peek().transform;
			}
			
			
			
			// Removes the clone suffix so the name matches the prefab name, which blocks save as
			// "name".
			obj.name = obj.name.Replace("(Clone)", string.Empty);
			
			(obj.GetComponent(typeof(IBlock)) as IBlock).setProperties(properties);
			
			// Undoes the +0.5 that getProperties adds on save; for example, a saved x of 3.5 loads
			// at 3.
			if (objectStack.Count <= 0)
			{
				
				Vector3 v = obj.transform.localPosition;
				
				obj.transform.localPosition = new Vector3(v.x-0.5f, v.y-0.5f, v.z);
			}
			
			// Every object is pushed, leaf objects included. The stack stays balanced only if the
			// parser sends an end callback for each object element.
			objectStack.Push(obj);
		}
		
		
	}
	
	private void endTag (string tag)
	{
		if (tag.Equals("object"))
		{
			objectStack.Pop();
		}
	}
	
	public int Width {
		get {
			return width;
		}
	}

	public int Height {
		get {
			return height;
		}
	}
	
	public bool IsAD {
		get {
			return Boolean.Parse(isAD.Replace("_", string.Empty));
		}
		
		set {
			isAD = "_"+value+"_";
		}
	}
}
