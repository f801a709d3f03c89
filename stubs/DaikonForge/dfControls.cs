// Stand-in for the UI kit's controls and helpers (the df… types): a small working replacement.
using System;
using System.Collections.Generic;
using UnityEngine;

public class dfPanel : dfControl
{
}

public class dfSprite : dfControl
{
    public string SpriteName;
}

public class dfLabel : dfControl
{
    public string Text;
}

public class dfButton : dfControl
{
    public string Text;
}

public class dfProgressBar : dfControl
{
    public float Value;
}

/// <summary>A press or drag along it sets Value from the pointer's x.</summary>
public class dfScrollbar : dfControl
{
    public float Value, MaxValue = 100;

    private void OnMouseDown(dfMouseEventArgs args)
    {
        Value = Mathf.Clamp01((args.Position.x - TopLeft.x) / Width) * MaxValue;
    }

    private void OnMouseMove(dfMouseEventArgs args)
    {
        OnMouseDown(args);
    }
}

public class dfList<T> : List<T>
{
    public dfList()
    {
    }

    public dfList(IEnumerable<T> items) : base(items)
    {
    }

    public List<T> Items { get { return this; } }
}

public enum dfEasingType { Linear, SineEaseOut }

/// <summary>Eases from start to end over engine time.</summary>
public class dfAnimatedFloat
{
    private float start, end, seconds, startTime;
    public dfEasingType EasingType;

    public dfAnimatedFloat(float start, float end, float seconds)
    {
        this.start = start;
        this.end = end;
        this.seconds = seconds;
        startTime = Time.time;
    }

    public float Value
    {
        get
        {
            float t = seconds > 0 ? Mathf.Clamp01((Time.time - startTime) / seconds) : 1;
            if (EasingType == dfEasingType.SineEaseOut) t = Mathf.Sin(t * Mathf.PI / 2);
            return start + (end - start) * t;
        }
    }

    public static implicit operator float(dfAnimatedFloat value) { return value.Value; }
    public static implicit operator dfAnimatedFloat(float value) { return new dfAnimatedFloat(value, value, 0); }
}

public static class dfPivotExtensions
{
    /// <summary>From the pivot point to the centre.</summary>
    public static Vector3 TransformToCenter(this dfPivotPoint pivot, Vector2 size)
    {
        return new Vector3(size.x / 2, size.y / 2) - pivot.Offset(size);
    }

    /// <summary>From the top-left corner to the pivot point.</summary>
    internal static Vector3 Offset(this dfPivotPoint pivot, Vector2 size)
    {
        return new Vector3(size.x * ((int)pivot % 3) / 2, size.y * ((int)pivot / 3) / 2);
    }
}

public class dfEventCategoryAttribute : Attribute
{
    public dfEventCategoryAttribute(string category)
    {
    }
}
