/*
 * Name and value pairs for XML attributes. The loader passes arrays of them to blocks, and blocks
 * return an XMLProperties list when saving.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * Parse된 Xml Property.
 */
public class XMLProperty
{
	public string name;
	public string val;
	
    public XMLProperty (string name, string val)
	{
        this.name = name;
		this.val = val;
	}
}

public class XMLProperties
{
    private List<XMLProperty> mProperties = new List<XMLProperty>();

    /// <summary>
    /// Copies the array's entries into the list in the same order.
    /// </summary>
    public XMLProperties(XMLProperty[] properties)
    {
        for (int i = 0 ; i < properties.Length ; i++)
             add(properties[i]);
    }

    public void add(XMLProperty property)
    {
        mProperties.Add(property);
    }

    /// <summary>
    /// Read-only access by position; an index outside the range throws, as List does.
    /// </summary>
    public XMLProperty this[int index]
    {
        get
        {
            return mProperties[index];
        }
    }

    public int Length
    {
        get
        {
            return mProperties.Count;
        }
    }
}
