using UnityEngine;

/// <summary>
/// For a control that supports multi-touch and/or simultaneous multiple touches,
/// this delegate defines the signature of the event handler that is sent
/// once for each individual touch when multiple touches occur within the
/// same frame.
/// </summary>
/// <param name="control">The <see cref="dfControl"/> that received the touch</param>
/// <param name="touchData">The data describing the touch</param>
[dfEventCategory( "Mouse Input" )]
public delegate void ControlMultiTouchEventHandler( dfControl control, dfTouchEventArgs touchData );

/// <summary>
/// Event signature for events that identify a child control contained
/// within another control.
/// </summary>
/// <param name="container">The control that contains the child</param>
/// <param name="child">The child control</param>
[dfEventCategory( "Child Controls" )]
public delegate void ChildControlEventHandler( dfControl container, dfControl child );

/// <summary>
/// Delegate signature defining the class of event handlers that
/// perform an action based on a <see cref="dfControl"/> passed as a parameter
/// and return no values
/// </summary>
/// <param name="control">The <see cref="dfControl"/> that triggered the event</param>
[dfEventCategory( "General" )]
public delegate void ControlCallbackHandler( dfControl control );
