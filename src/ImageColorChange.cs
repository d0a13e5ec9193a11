/*
 * Blends the image back and forth between two colours; a speed of 0.5 makes one full round trip
 * take four seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageColorChange : Basic
{
	public Image image;

	public Color color1;

	public Color color2;

	public float colorChangeSpeed;

	public void Update()
	{
		image.color = Color.Lerp(color1, color2, Mathf.PingPong(Time.time * colorChangeSpeed, 1f));
	}
}
