// Stand-in for the UI kit's controls and input (the df… types): a small working replacement with
// the members the project calls. Screen pixels, x right, y down; no drawing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public delegate void MouseEventHandler(dfControl control, dfMouseEventArgs mouseEvent);

public enum dfPivotPoint { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

/// <summary>
/// A control's place is its transform: transform.position is its pivot point on screen.
/// </summary>
public class dfControl : MonoBehaviour
{
    private Vector2 size;
    private dfPivotPoint pivot;
    public bool IsVisible = true, IsInteractive = true, IsEnabled = true;
    public float Opacity = 1;
    public int ZOrder;

    public event MouseEventHandler MouseDown, MouseUp, MouseMove, Click;
    public event ChildControlEventHandler ControlAdded, ControlRemoved;

    public Vector2 Size
    {
        get { return size; }
        set { Vector3 offset = pivot.Offset(size); size = value; KeepPlace(offset); }
    }

    public float Width { get { return size.x; } }
    public float Height { get { return size.y; } }

    public dfPivotPoint Pivot
    {
        get { return pivot; }
        set { Vector3 offset = pivot.Offset(size); pivot = value; KeepPlace(offset); }
    }

    /// <summary>Moves the pivot point from where the old offset put it; the control and its children stay.</summary>
    private void KeepPlace(Vector3 oldOffset)
    {
        Vector3 shift = pivot.Offset(size) - oldOffset;
        transform.localPosition = transform.localPosition + shift;
        foreach (var child in transform.children) child.localPosition = child.localPosition - shift;
    }

    /// <summary>Top-left corner on screen.</summary>
    internal Vector3 TopLeft { get { return transform.position - pivot.Offset(size); } }

    /// <summary>Top-left corner against the parent's top-left corner.</summary>
    public Vector3 RelativePosition
    {
        get { return TopLeft - (Parent ? Parent.TopLeft : Vector3.zero); }
        set { transform.position = value + pivot.Offset(size) + (Parent ? Parent.TopLeft : Vector3.zero); }
    }

    public Vector3 Position { get { return RelativePosition; } }

    public dfControl Parent
    {
        get { return transform.parent != null ? transform.parent.GetComponent<dfControl>() : null; }
    }

    /// <summary>The child controls by ZOrder.</summary>
    public dfList<dfControl> Controls
    {
        get { return new dfList<dfControl>(transform.children.Select(t => t.GetComponent<dfControl>()).Where(c => c != null).OrderBy(c => c.ZOrder)); }
    }

    public void AddControl(dfControl child)
    {
        Vector3 p = child.RelativePosition;
        child.ZOrder = transform.children.Count;
        child.transform.parent = transform;
        child.RelativePosition = p;
        if (ControlAdded != null) ControlAdded(this, child);
    }

    public dfControl Find(string controlName)
    {
        return Find<dfControl>(controlName);
    }

    public T Find<T>(string controlName) where T : dfControl
    {
        return transform.Tree().Skip(1).Select(t => t.GetComponent<T>()).FirstOrDefault(c => c != null && c.name == controlName);
    }

    /// <summary>The ray's point in this control's own top-left coordinates; false outside it.</summary>
    public bool GetHitPosition(Ray ray, out Vector2 position)
    {
        position = ray.origin - TopLeft;
        return position.x >= 0 && position.y >= 0 && position.x <= size.x && position.y <= size.y;
    }

    /// <summary>The project has no language data, so a key stands for itself.</summary>
    public string getLocalizedValue(string key)
    {
        return key;
    }

    /// <summary>Raises the event, then calls On + its name on each behaviour of this object.</summary>
    internal void Raise(string eventName, dfMouseEventArgs args)
    {
        var handler = eventName == "MouseDown" ? MouseDown : eventName == "MouseUp" ? MouseUp : eventName == "MouseMove" ? MouseMove : Click;
        if (handler != null) handler(this, args);
        gameObject.SendMessage("On" + eventName, this, args);
    }
}

/// <summary>
/// Host input: a press goes to the topmost visible, enabled, interactive control at the point;
/// moves and the release go to the pressed control, and a release over it is a click too.
/// </summary>
public static class dfInputManager
{
    private static dfControl pressed;
    private static Vector2 last;

    public static void Press(Vector2 point)
    {
        pressed = HitTest(Object.FindObjectsOfType<dfControl>().Where(c => !c.Parent), point);
        last = point;
        Send("MouseDown", point);
    }

    public static void Move(Vector2 point)
    {
        Send("MouseMove", point);
        last = point;
    }

    public static void Release(Vector2 point)
    {
        Vector2 hit;
        Send("MouseUp", point);
        if (pressed && pressed.GetHitPosition(new Ray(point, Vector3.zero), out hit)) Send("Click", point);
        pressed = null;
    }

    /// <summary>Goes up from the pressed control until a handler uses the event.</summary>
    private static void Send(string eventName, Vector2 point)
    {
        var args = new dfMouseEventArgs { Source = pressed, Position = point, MoveDelta = point - last, Ray = new Ray(point, Vector3.zero) };
        for (var c = pressed; c && !args.Used; c = c.Parent)
            c.Raise(eventName, args);
    }

    private static dfControl HitTest(IEnumerable<dfControl> controls, Vector2 point)
    {
        dfControl hit = null;
        Vector2 position;
        foreach (var c in controls.OrderBy(c => c.ZOrder).Where(c => c.IsVisible))
        {
            if (c.IsEnabled && c.IsInteractive && c.GetHitPosition(new Ray(point, Vector3.zero), out position)) hit = c;
            hit = HitTest(c.Controls, point) ?? hit;
        }
        return hit;
    }
}

public class dfMouseEventArgs
{
    public dfControl Source;
    public Vector2 Position, MoveDelta;
    public Ray Ray;
    public bool Used;

    public void Use()
    {
        Used = true;
    }
}

public class dfTouchEventArgs : dfMouseEventArgs
{
}

public class dfDragEventArgs : dfMouseEventArgs
{
}
