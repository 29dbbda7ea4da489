using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A screen position read from XML.
/// </summary>
[Serializable]
public class Position
{
	/// <summary>Horizontal coordinate.</summary>
	[XmlElement("XPosition")]
	public float fXPosition;

	/// <summary>Vertical coordinate.</summary>
	[XmlElement("YPosition")]
	public float fYPosition;

	/// <summary>Returns the position as a vector.</summary>
	public Vector2 GetPosition()
	{
		// Both coordinates come straight from the XML, with no scaling or conversion into screen
		// space.
		return new Vector2(fXPosition, fYPosition);
	}

	/// <summary>Sets the position from a vector.</summary>
	public void SetPosition(Vector2 v2NewPosition)
	{
		fXPosition = v2NewPosition.x;
		fYPosition = v2NewPosition.y;
	}
}
