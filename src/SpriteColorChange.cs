/*
 * Pulses the sprite between two colours every physics step, using PingPong over time scaled by
 * colorChangeSpeed.
 */
using UnityEngine;
using System;
[Obsolete]
public class SpriteColorChange : Basic
{
    public SpriteRenderer sprite;
    public Color colorBright;
    public Color colorDark;
    public float colorChangeSpeed;

    public void FixedUpdate()
    {
        sprite.color = Color.Lerp(colorBright, colorDark, Mathf.PingPong(Time.time * colorChangeSpeed, 1));
    }
}
