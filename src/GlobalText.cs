/*
 * Records every started instance in a static list, then runs SpriteText's Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalText : SpriteText
{
	private static List<GlobalText> _instances = new List<GlobalText>();
    
	public override void Start()
	{
		_instances.Add (this);
		base.Start();
	}
}
