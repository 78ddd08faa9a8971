// Stands in for NGUI: the widget state the scripts set and read (no drawing, no input), and EventDelegate.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public string normalSprite;
	public string pressedSprite;
	public Color defaultColor = Color.white;
}

public class UISprite : MonoBehaviour
{
	public int width = 100;
	public float fillAmount = 1f;
	public string spriteName;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
	public Shader shader;
	public float alpha = 1f;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

// A call to make: a method (no arguments) on a target behaviour, or an Action.
public class EventDelegate
{
	readonly Action call;

	public EventDelegate(Action call) { this.call = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
			?? throw new MissingMethodException(target.GetType().Name, methodName);
		call = () => { if (target != null) method.Invoke(target, null); };
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null)
				d.call();
	}
}
