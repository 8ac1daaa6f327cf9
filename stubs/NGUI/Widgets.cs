// Stand-in for the NGUI toolkit's widgets and cameras: UIWidget, UILabel, UISprite,
// UISlicedSprite, UITexture, UIFont, UIGrid, UISlider, UICamera, UIDraggableCamera, UIDragCamera.
// Nothing is drawn; the host's screen command prints the active labels and sliders.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public virtual void MakePixelPerfect() { }
}

public class UIFont : MonoBehaviour { }

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public UIFont font;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UISlicedSprite : UISprite { }

public class UITexture : UIWidget
{
	public Material material;

	public Texture mainTexture
	{
		get { return material != null ? material.mainTexture : null; }
		set { if (material == null) material = new Material(); material.mainTexture = value; }
	}

	/// <summary>Sizes the widget to its texture's pixels.</summary>
	public override void MakePixelPerfect()
	{
		Texture t = mainTexture;
		if (t != null) transform.localScale = new Vector3(t.width, t.height, 1f);
	}
}

/// <summary>Lays its children out in rows of maxPerLine (0: one row), cellWidth by cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.active) continue;
			int col = maxPerLine > 0 ? i % maxPerLine : i, row = maxPerLine > 0 ? i / maxPerLine : 0;
			child.localPosition = new Vector3(col * cellWidth, -row * cellHeight, child.localPosition.z);
			i++;
		}
	}
}

/// <summary>A slider from 0 to 1; a change of its value sends functionName with the value to eventReceiver.</summary>
public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float _value = 1f;

	public float sliderValue
	{
		get { return _value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == _value) return;
			_value = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, v);
		}
	}
}

public class UICamera : Behaviour
{
	/// <summary>The object that the touch is on while its events are sent: the host sets it for each tap and press.</summary>
	public static GameObject hoveredObject;
}

/// <summary>A camera that the player drags to scroll a list; dragging works while it is enabled.</summary>
public class UIDraggableCamera : MonoBehaviour { }

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}
